/*
 * Plays rounds of the game through Play's Player, feeding it text commands for clicks, key presses
 * and waits, then checks the scene by object name, shown state, UI text, animator flags and saved
 * PlayerPrefs. All tests but one start from Game(); NoAdsBoughtMeansNoInterstitial builds its own
 * Player and stores the setting before entering the game. Timed checks often bracket a moment from
 * both sides, such as 1.9 seconds and then 0.2 more, so that an event is pinned between two
 * instants.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void SoundToggleMutesEverySoundAndShowsTheStateAgain()
    {
        Player player = Game();
        player.Do("click mute");
        // While muted, pausing and resuming must print no sound line at all.
        Assert.DoesNotContain("sound", player.Output("click pause", "click resume"));
        // Leaving to the menu and playing again must bring back a game scene whose mute toggle
        // still reads on; one more click brings the sounds back.
        player.Run("click exit", "click leave", "wait 1.1", "click start", "click play", "wait 1.1");
        Assert.True(Find("mute").GetComponent<Toggle>().isOn);
        player.Do("click mute");
        Assert.Contains("sound click", player.Output("click pause"));
    }

    [Fact]
    public void PauseStopsTheClockAndClosingTheGuideRestartsIt()
    {
        Player player = Game();
        player.Run("wait 1.1", "click pause");
        Assert.True(Shown("pauseUI"));
        string clock = Text("clock");
        player.Do("wait 2");
        // Two seconds of waiting while paused must leave the clock text unchanged.
        Assert.Equal(clock, Text("clock"));
        player.Do("click resume");
        Assert.False(Shown("pauseUI"));
        Assert.True(GameManager.game.timetick);

        player.Run("click pause", "click resume", "click pause", "click guide");
        // The guide comes from a prefab copy, which the stub's Instantiate names with a "(Clone)"
        // suffix; closing it must also restart the clock.
        Assert.True(Shown("guideUI(Clone)"));
        player.Do("click closeguide");
        Assert.False(Shown("guideUI(Clone)"));
        Assert.True(GameManager.game.timetick);
    }

    [Fact]
    public void ClockCountsDownAndTheGameIsOverAtZero()
    {
        Player player = Game();
        player.Do("wait 5.5");
        // 5.5 seconds in, the clock reads 02:55; 176 more bring it to 00:00, and the game-over
        // texts show after a further 4.1 seconds.
        Assert.Equal("02:55", Text("clock"));
        player.Do("wait 176");
        Assert.Equal("00:00", Text("clock"));
        player.Do("wait 4.1");
        Assert.Equal("Sarah can't complete all missions on time!", Text("overtext"));
        Assert.Equal("You scored: 0", Text("scoretext"));
        Assert.Equal("Best Score: 0", Text("besttext"));
        Assert.Contains("/details?id=com.calvilio.fashionstylist", player.Output("click more"));
        Assert.Contains("/details?id=com.ellelor.iceskateslacking", player.Output("click rate"));
    }

    [Fact]
    public void RangerCatchesHerWithAMissionOpen()
    {
        Player player = Game();
        // While paused the ranger neither walks nor catches her.
        player.Run("click foto", "click pause", "wait 14", "click resume");
        Assert.False(Shown("angry"));
        // The 14 paused seconds do not count, so the warning comes within 13 seconds of resuming
        // and the catch one second later.
        string warned = player.Output("wait 13");
        Assert.Contains("sound warn", warned);
        player.Do("wait 1");
        Assert.True(Shown("angry"));
        // Being caught leaves canvas2 with no children and sets caught on both animators; four
        // seconds later the game is over with an interstitial ad.
        Assert.Equal(0, GameManager.game.canvas2.transform.childCount);
        Assert.True(Find("girl").GetComponent<Animator>().GetBool("caught"));
        Assert.True(Find("boy").GetComponent<Animator>().GetBool("caught"));
        string over = player.Output("wait 4");
        Assert.Equal("Sarah has been caught by the park ranger!", Text("overtext"));
        Assert.Contains("interstitial ad shown", over);
        player.Do("wait 10");
        Assert.False(Shown("coffee"));
    }

    [Fact]
    public void NoAdsBoughtMeansNoInterstitial()
    {
        var player = new Player();
        PlayerPrefs.SetInt("noads", 1);
        player.Run("wait 2.1", "click start", "click play", "wait 1.1", "click foto");
        // With noads stored, 20 seconds after opening a mission reach game over without any
        // interstitial line.
        Assert.DoesNotContain("interstitial", player.Output("wait 20"));
        Assert.True(Shown("overUI"));
    }

    [Fact]
    public void RangerWithNoMissionOpenStandsThenWalksOnAndComesRound()
    {
        Player player = Game();
        // With no mission open, the ranger stands still between the 14 and 18 second marks, has
        // moved right by 19 and is past x = -10 by 33.5, with no game over.
        player.Do("wait 14");
        float x = Find("ranger").transform.position.x;
        player.Do("wait 4");
        Assert.Equal(x, Find("ranger").transform.position.x);
        player.Do("wait 1");
        Assert.True(Find("ranger").transform.position.x > x);
        player.Do("wait 14.5");
        Assert.True(Find("ranger").transform.position.x < -10);
        Assert.False(Shown("overUI"));
    }

    [Fact]
    public void BestScoreIsKeptWhenLowerAndReplacedWhenHigher()
    {
        Player player = Game();
        PlayerPrefs.SetInt("best", 100);
        GameManager.game.score = 40;
        // A score of 40 against a best of 100, with half a second of game time left, must show the
        // stored best of 100 on the game-over panel 6 seconds later.
        GameManager.game.gametime = 0.5f;
        player.Do("wait 6");
        Assert.Equal("Best Score: 100", Text("besttext"));

        player = Game();
        PlayerPrefs.SetInt("best", 100);
        GameManager.game.score = 150;
        for (int i = 0; i < 7; i++)
            GameManager.game.mission[i] = true;
        // This round is won, with 150 over 100, so the win panel's "Best Points" wording shows and
        // the new best is saved; the lost round above says "Best Score".
        player.Run("click foto", "click close", "wait 2.1");
        Assert.Equal("Best Points: 150", Text("besttext"));
        Assert.Equal(150, PlayerPrefs.GetInt("best"));
    }

    [Fact]
    public void AllSevenFlagsAndAClosedMissionWinAndStopTheRanger()
    {
        Player player = Game();
        GameManager.game.score = 70;
        for (int i = 0; i < 7; i++)
            GameManager.game.mission[i] = true;
        // All seven flags set and a mission closed unlock the complete key at once; the win panel
        // appears between 1.9 and 2.1 seconds later, and the ranger then stays put and never
        // warns.
        player.Run("click heart", "click close");
        Assert.True(PlayerPrefs.HasKey("complete"));
        player.Do("wait 1.9");
        Assert.False(Shown("winUI"));
        player.Do("wait 0.2");
        Assert.StartsWith("Sarah had a wonderful time", Text("wintext"));
        Assert.Equal("Points: 70", Text("scoretext"));
        Assert.Equal("Best Points: 70", Text("besttext"));
        float x = Find("ranger").transform.position.x;
        Assert.DoesNotContain("sound warn", player.Output("wait 20"));
        Assert.Equal(x, Find("ranger").transform.position.x);
    }

    [Fact]
    public void GirlCyclesHerPosesWithTheCoffeeWhileDrinking()
    {
        Player player = Game();
        Animator girl = Find("girl").GetComponent<Animator>();
        var poses = new HashSet<string>();
        bool coffee = false;
        // Over 3600 empty commands at most one pose flag is on at a time, the pose is drink
        // whenever the coffee was shown on the previous pass and still is, and at least two poses
        // turn up.
        for (int frame = 0; frame < 60 * 60; frame++)
        {
            player.Do("");
            string[] now = new[] { "love", "fone", "skate", "drink", "slide" }.Where(girl.GetBool).ToArray();
            Assert.True(now.Length <= 1);
            poses.UnionWith(now);
            // The animator takes the pose on the frame after the coffee shows.
            if (coffee && Shown("coffee"))
                Assert.Equal(new[] { "drink" }, now);
            coffee = Shown("coffee");
        }
        Assert.True(poses.Count >= 2);
    }
}
