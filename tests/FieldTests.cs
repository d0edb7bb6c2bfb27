/*
 * Drives the game through the host's text commands, such as click, spawn, press, release and wait,
 * and checks the returned screen text along with enemy health, score, waves, saved PlayerPrefs
 * values, hero area attacks and skills. Each test begins from the HostTest constructor, which
 * empties PlayerPrefs and builds a new Host, so saved values carry over only where a test makes a
 * second Host itself.
 */
using UnityEngine;
using Xunit;

public class FieldTests : HostTest
{
    [Fact]
    public void ArrowsHurtAnEnemyAndScoreUntilItDies()
    {
        host.run("click startGame");
        host.run("spawn ElfArrow 1 -1.5");
        Enemy enemy = enemies()[0];
        // Pixel (64, 288) lies (64 − 640)/72 = −8 units left of the camera and (288 − 360)/72 = −1
        // below it, as the stub camera maps 720 pixels to 2 × 5 units.
        host.run("press 64 288");
        host.run("release");
        host.run("wait 0.5");
        // The ElfArrow starts at 4 health, as the hero attack tests show, so one arrow takes 2 and
        // adds 2 points.
        Assert.Equal(2, enemy.Heal);
        Assert.Equal(2, host.game.score);
        host.run("press 64 288");
        host.run("release");
        host.run("wait 0.5");
        Assert.Equal(0, enemy.Heal);
        Assert.DoesNotContain("enemy", host.run("wait 1"));
    }

    [Fact]
    public void ADeadEnemyTakesNoMoreDamageAndGivesNoPoints()
    {
        host.run("click startGame");
        host.run("spawn ElfArrow 1 -1.5");
        Enemy enemy = enemies()[0];
        // 4 takes the enemy from 4 to 0; the further 2 must not push it below 0.
        enemy.reduceHeal(4);
        enemy.reduceHeal(2);
        // The arrow on the bow was made while the enemy lived, so it still meets it.
        host.run("press 64 288");
        host.run("release");
        host.run("wait 0.4");
        Assert.Equal(0, enemy.Heal);
        Assert.Equal(0, host.game.score);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Arrow"));
    }

    [Fact]
    public void WavesLevelUpSaveAndSpawnTheTurnsEnemies()
    {
        host.run("click startGame");
        // After 3.1 seconds the first wave levels up to LEVEL 1, changes the sky, saves turn 1 and
        // has spawned one enemy.
        string screen = host.run("wait 3.1");
        Assert.Contains("[level up] LEVEL 1", screen);
        Assert.Contains("sky: sky 2", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("turn"));
        Assert.Single(enemies());
        Assert.DoesNotContain("[level up]", host.run("wait 2"));
        host.run("wait 6");
        Assert.Equal(4, enemies().Length);
        Assert.Equal(2, host.game.turn);
        // hazardCount is four times the turn here, as are the 1 and 4 and the 4 and 16 in the save
        // test.
        Assert.Equal(8, host.game.hazardCount);
        // Burn with 100 damage clears every enemy, after which the next level up brings a
        // BlueFairy and saves turn 2.
        host.run("click StartAttackAllEnemy Burn 100 false");
        screen = host.run("wait 3");
        Assert.Contains("[level up] LEVEL 2", screen);
        Assert.Contains("enemy BlueFairy(Clone)", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("turn"));
    }

    [Fact]
    public void AnEnemyPassingTheBowEndsTheGame()
    {
        host.run("click startGame");
        // Even with a hero set, an enemy spawned at x −4 ends the game within 1.5 seconds, and the
        // end clears Army.
        host.game.Army = "SilveKnightArmy";
        host.run("spawn ElfArrow -4 -1.5");
        Assert.Contains("[game over]", host.run("wait 1.5"));
        Assert.Equal(bowAndArrow.GameStates.over, host.game.gameState);
        Assert.Equal("", host.game.Army);
    }

    [Fact]
    public void ANewBestOpensTheHighScoreAndIsStoredElseTheMenu()
    {
        host.run("click startGame");
        host.run("click setPoints 7");
        host.run("click gotoEndGame");
        // The emptied PlayerPrefs hold a best of 0, so 7 is a new best and opens the high score
        // panel.
        Assert.Contains("[highscore] Actual Hiscore: 0 points | Your Score: 7 points | New high score!", host.run("click checkHighScore"));
        Assert.Contains("[menu]", host.run("click hideHighScore"));
        Assert.Equal(7, PlayerPrefs.GetInt("Score"));
        Assert.Equal(0, host.game.score);
        host.run("click startGame");
        // 3 is below the stored 7, so checkHighScore goes straight to the menu and the stored
        // value stays.
        host.run("click setPoints 3");
        host.run("click gotoEndGame");
        string screen = host.run("click checkHighScore");
        Assert.Contains("[menu]", screen);
        Assert.DoesNotContain("[highscore]", screen);
        Assert.Equal(7, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void ANewStartResumesTheSavedWaveAndResetLevelRewinds()
    {
        host.game.turn = 4;
        host.game.hazardCount = 16;
        host.run("click saveLevel");
        // PlayerPrefs are not emptied here, so the fresh Host reloads the saved turn and hazard
        // count.
        host = new Host();
        Assert.Equal(4, host.game.turn);
        Assert.Equal(16, host.game.hazardCount);
        host.run("click resetLevel");
        host = new Host();
        Assert.Equal(1, host.game.turn);
        Assert.Equal(4, host.game.hazardCount);
    }

    [Fact]
    public void AHeroAreaAttackShakesThePlaysTheEffectThenHurtsEveryEnemy()
    {
        host.run("click startGame");
        host.run("spawn ElfArrow 3 -1.5");
        host.run("spawn BlueFairy 6 -1.5");
        string screen = host.run("click StartAttackAllEnemy Electric 1 true");
        Assert.Contains("camera shaking", screen);
        Enemy[] all = enemies();
        Assert.All(all, e => Assert.True(e.transform.GetChild(4).GetComponent<ParticleSystem>().isPlaying));
        // Right after the click, health is still 4 and 7; the 1 damage lands within 0.4 seconds.
        Assert.Equal(new[] { 4, 7 }, new[] { all[0].Heal, all[1].Heal });
        host.run("wait 0.4");
        Assert.Equal(new[] { 3, 6 }, new[] { all[0].Heal, all[1].Heal });
        Assert.DoesNotContain("camera shaking", host.run("wait 0.3"));

        // An enemy destroyed during the wait does not stop the others' damage.
        all[0].reduceHeal(3);
        host.run("wait 0.7");
        host.run("click StartAttackAllEnemy Electric 1 true");
        host.run("click StartAttackAllEnemy Burn 1 false");
        host.run("wait 0.4");
        Assert.Null(GameObject.Find("ElfArrow(Clone)"));
        // Both attacks of 1 reach the fairy, taking it from 6 to 4, although the other enemy is
        // gone.
        Assert.Equal(4, all[1].Heal);
    }

    [Fact]
    public void AHeroAttackNeedsAnEnemyLeftOf3_5AndAnyOtherTheSky()
    {
        // Without startGame and with the only enemy at x 5, right of 3.5, the hero attack neither
        // shakes the camera nor hurts, while the non-hero Burn still takes 4 to 3.
        host.run("spawn ElfArrow 5 -1.5");
        Assert.DoesNotContain("camera shaking", host.run("click StartAttackAllEnemy Electric 1 true"));
        host.run("wait 0.5");
        Assert.Equal(4, enemies()[0].Heal);
        host.run("click StartAttackAllEnemy Burn 1 false");
        host.run("wait 0.5");
        Assert.Equal(3, enemies()[0].Heal);
    }

    [Fact]
    public void ASkillHomesOnAnEnemyHitsItAndFadesOrFadesAfter10Seconds()
    {
        // No enemy left of x 2: it stays, then fades after 10 s.
        host.run("spawn ElfArrow 5 -1.5");
        host.run("spawn skill 3 3");
        Assert.Contains("skill at (3.00, 3.00) alpha 1.00", host.run("wait 9.9"));
        Assert.DoesNotContain("skill", host.run("wait 2.2"));

        host.run("spawn ElfArrow 0 -1.5");
        host.run("spawn skill 0 3");
        host.run("wait 1");
        // Two ElfArrows exist now, at x 5 and x 0; the one at 0 was hit by the skill for 3, from 4
        // to 1.
        Enemy target = System.Array.Find(enemies(), e => e.transform.position.x == 0);
        Assert.Equal(1, target.Heal);
        Assert.True(GameObject.Find("flash").GetComponent<ParticleSystem>().isPlaying);
        Assert.DoesNotContain("skill", host.run("wait 2.5"));
    }
}
