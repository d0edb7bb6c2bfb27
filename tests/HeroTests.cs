/*
 * Covers the reward-video path to a hero: asking for one shows a loading panel and then the hero
 * screen, and a watched video puts the hero into Army for one run. No network or a skipped video
 * shows an error popup and leaves Army empty.
 */
using UnityEngine;
using Xunit;

public class HeroTests : HostTest
{
    [Fact]
    public void AWatchedRewardVideoGivesTheHeroForTheTurn()
    {
        host.game.getHeroArmy();
        GameObject loading = host.game.getHero.GetComponent<MenuGetArmy>().loading;
        Assert.True(loading.activeSelf);
        Assert.Contains("[hero]", host.run("wait 0.02"));
        Assert.False(loading.activeSelf);
        Assert.Equal("google", host.game.typeAds);
        string screen = host.run("click clicButtonGet");
        Assert.Contains("[popup] You received the HERO SilveKnightArmy for this run | (hero image)", screen);
        Assert.Equal("SilveKnightArmy", host.game.Army);
    }

    [Fact]
    public void AHeroPlaysOneRun()
    {
        // With canGetHero set first, StartGetHero hands over the hero, as the next run's screen
        // shows.
        host.game.canGetHero = true;
        host.run("click StartGetHero");
        host.run("click showMenu");
        string screen = host.run("click startGame");
        Assert.Contains("Hero : Silve Knight", screen);
        Assert.DoesNotContain("(hero button", screen);
        Assert.Contains("hero SilveKnightArmy at (-3.50, -1.50)", screen);
        host.run("click gotoEndGame");
        host.run("click checkHighScore");
        // Once that run has ended and the score has been checked, the next run starts without the
        // hero.
        screen = host.run("click startGame");
        Assert.Contains("Hero : No", screen);
        Assert.DoesNotContain("hero SilveKnightArmy", screen);
    }

    [Fact]
    public void NoNetworkOrASkippedVideoShowsTheErrorAndNoHero()
    {
        host.run("network off");
        host.run("click getHeroArmy");
        // With the network off, the loading panel is not shown.
        Assert.False(host.game.getHero.GetComponent<MenuGetArmy>().loading.activeSelf);
        Assert.Contains("[popup] Please check network connection for collection!", host.run("click clicButtonGet"));
        host.run("network on");
        Assert.Contains("[popup] You need watch full video to receive the HERO", host.run("click HandleShowResult Skipped"));
        Assert.Equal("", host.game.Army);
    }
}
