/*
 * Checks the screens and the input through the host: the starting menu with a saved turn, the
 * instructions, the game canvas, aiming and shooting with the mouse, Escape, and the share and fan
 * page actions. Each test reads the screen text that host.run or host.screen returns, and one also
 * captures console output.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ScreenTests : HostTest
{
    [Fact]
    public void StartShowsTheMenuWithAnArrowOnTheBowAndResumesTheSavedTurn()
    {
        PlayerPrefs.SetInt("turn", 3);
        // The turn is saved before this second Host is made, so the new Host resumes from turn 3.
        host = new Host();
        string screen = host.screen();
        // Of the bracketed panel lines, exactly one may appear, and its tag must be [menu].
        Assert.Equal(new[] { "[menu]" }, screen.Split('\n').Where(l => l.StartsWith("[")).Select(l => l.Split(' ')[0]));
        Assert.Same(host.game.transform, GameObject.Find("arrow").transform.parent);
        // Point 1 of the bow string, the middle reported while aiming below, starts at y −0.06.
        Assert.Equal(-0.06f, host.game.bowString.GetComponent<LineRenderer>().GetPosition(1).y);
        Assert.True(FB.IsInitialized && Advertisement.isInitialized);
        Assert.Equal(3, host.game.arrows);
        host.run("click startGame");
        Assert.Contains("[level up] LEVEL 3", host.run("wait 3.1"));
    }

    [Fact]
    public void InstructionsOpenAndGoBackToTheMenu()
    {
        string screen = host.run("click showInstructions");
        Assert.Contains("[instructions]", screen);
        Assert.DoesNotContain("[menu]", screen);
        screen = host.run("click hideInstructions");
        Assert.Contains("[menu]", screen);
        Assert.DoesNotContain("[instructions]", screen);
    }

    [Fact]
    public void PlayShowsTheGameCanvasWithLevelScoreAndHeroButton()
    {
        string screen = host.run("click startGame");
        Assert.Contains("[game] LEVEL : 1 | Score: 0 | Hero : No | (hero button", screen);
        Assert.Contains("[banner ad]", screen);
        Assert.Equal(bowAndArrow.GameStates.game, host.game.gameState);
        Assert.Contains("Score: 3", host.run("click setPoints 3"));
    }

    [Fact]
    public void HoldingAimsAndPullsReleasingShootsAndANewArrowComes()
    {
        host.run("click startGame");
        GameObject arrow = GameObject.Find("arrow");
        // Held 3 units behind and 1 below the bow: angle atan(1/3), full pull.
        Assert.Contains("angle 18.4, string middle (-1.44, -0.06)", host.run("press 64 216"));
        // Full pull draws the arrow back to local x −0.3.
        Assert.Equal(-0.3f, arrow.transform.localPosition.x, 3);
        host.run("release");
        Vector3 velocity = arrow.GetComponent<Rigidbody>().velocity;
        // Released at 18.4 degrees, the arrow moves at 25 units per second: 25·cos 18.4° = 23.72
        // and 25·sin 18.4° = 7.91.
        Assert.Equal(23.72f, velocity.x, 2);
        Assert.Equal(7.91f, velocity.y, 2);
        Assert.Contains("on the bow", host.run("wait 0.5"));
    }

    [Fact]
    public void EscapeLeavesTheGameThenQuitsFromTheMenu()
    {
        host.run("click startGame");
        host.run("spawn ElfArrow 3 -1.5");
        // Escape during a game returns to the menu and removes the enemies; a second Escape on the
        // menu quits.
        string screen = host.run("key Escape");
        Assert.Contains("[menu]", screen);
        Assert.DoesNotContain("enemy", screen);
        Assert.False(Engine.quit);
        host.run("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ShareAndFanPage()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured, and the finally block restores it so that later tests print
        // normally.
        Console.SetOut(output);
        try
        {
            host.run("click setPoints 5");
            host.run("click shareFacebook");
            host.run("click goFanpage");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("level 1 và 5 point", output.ToString());
        Assert.Contains("open URL: https://www.facebook.com/examplestudiogame/", output.ToString());
    }
}
