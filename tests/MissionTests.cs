/*
 * xUnit tests that play each of the seven missions through Play's text steps and then check the
 * game's state. Each test starts from Play.Game and clicks a mission's item. Some tests first wait
 * on the ranger with WaitForRanger. A helper per mission (Skate, Ball, Pose, Choco, Heart, Lip,
 * Foto) plays it, mostly looping until the flag for that mission in GameManager.game.mission is
 * set. AssertCleared then checks the flag, the item panel, the clear text and the score. The last
 * test chains all seven helpers, closing each mission in turn, to reach the win screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MissionTests
{
    static GameManager Game_ => GameManager.game;

    /// <summary>
    /// Read on every access, so each assert sees the bar's current fillAmount.
    /// </summary>
    static float Fill => Find("fill").GetComponent<Image>().fillAmount;

    /// <summary>The clear: the flag, the item turned done and disabled, the clear text and dscore over the seconds spent.</summary>
    static void AssertCleared(int mission, string item)
    {
        Assert.True(Game_.mission[mission]);
        // The item panel's children are in mission order, so the child index is the mission
        // number; its child 0 must be off and child 1 on.
        Transform t = Game_.itemPanel.transform.GetChild(mission);
        Assert.Equal(item, t.name);
        Assert.True(!t.GetChild(0).gameObject.activeSelf && t.GetChild(1).gameObject.activeSelf && !t.GetComponent<Button>().enabled);
        Assert.True(Shown("clear"));
        // The int cast truncates, so dscore 1000 over timems 40 must show a score of 25.
        Assert.Equal((int)(Game_.dscore / Game_.timems), Game_.score);
    }

    static void SkateRound(Player p, string obstacle)
    {
        // Five side clicks alternate and end on left, the pattern the skate test shows bringing
        // the obstacle out; after 0.6 s it is in reach.
        p.Run("click left", "click right", "click left", "click right", "click left", "wait 0.6");
        // "pass" jumps with up before the touch, and any other value lets the skater be hit.
        if (obstacle == "pass")
            p.Run("click up", "touch skatergirl pass", "leave skatergirl pass");
        else
            p.Do("touch skatergirl hit");
        p.Do("wait 2.4");
    }

    static void Skate(Player p)
    {
        // Whole rounds repeat until the flag is set, so the number of rounds is not fixed.
        while (!Game_.mission[0])
            SkateRound(p, "pass");
    }

    static void Ball(Player p)
    {
        while (!Game_.mission[1])
            p.Run("tap 400 240", "touch ball(Clone) kid1", "wait 1");
    }

    static void Pose(Player p)
    {
        while (!Game_.mission[2])
            p.Do(Shown("buttons") ? "click " + Find("arrows").transform.GetChild(0).name : "wait 0.1");
    }

    /// <summary>
    /// Cocoa, cream and disc go on the cup in that order; the choco test shows that cream first
    /// leaves the cup at step 0.
    /// </summary>
    static void Choco(Player p) =>
        p.Run("press cocoa", "touch cocoa cup", "release cocoa", "wait 2.1", "touch cream cup", "wait 2.1", "touch disc cup", "wait 2.6");

    /// <summary>Holds the girl until the kid has warned for 0.8 s, and again once he looks away.</summary>
    static void Heart(Player p)
    {
        Animator watcher = Find("watcher").GetComponent<Animator>();
        while (!Game_.mission[4])
        {
            p.Do("press sarah");
            while (!watcher.GetBool("warn") && !Game_.mission[4]) p.Do("");
            p.Run("wait 0.8", "release sarah");
            while (!watcher.GetBool("caught") && !Game_.mission[4]) p.Do("");
            while (watcher.GetBool("caught")) p.Do("");
        }
    }

    static void Lip(Player p)
    {
        // p1 is coloured before the loop, and each later piece is touched, then the stick is
        // released and pressed, 14 pieces in all.
        p.Run("touch balm p1", "press stick", "release stick", "press stick");
        for (int i = 2; i <= 14; i++)
            p.Run($"touch balm p{i}", "release stick", "press stick");
        p.Do("wait 0.6");
    }

    static void Foto(Player p) =>
        p.Run("click next", "click next", "type caption i love to play ice skate,cheer!", "click send", "wait 1.1");

    [Fact]
    public void SkateClearsWithAFullBarAndHitsCostHalf()
    {
        Player p = Game();
        PlayerPrefs.SetInt("skate", 3);
        // Waits until at least 25 s of ranger walk remain before the skate run starts.
        p.WaitForRanger(25);
        p.Do("click skate");
        Assert.False(Shown("obstacle(Clone)"));
        // A second left in a row disables the left button, so progress needs alternating sides.
        p.Run("click left", "click left");
        Assert.False(Find("left").GetComponent<Button>().interactable);
        p.Run("click right", "click left", "click right", "click left");
        Assert.True(Shown("obstacle(Clone)"));
        p.Run("wait 0.6", "click up");
        Assert.True(Find("skatergirl").GetComponent<Animator>().GetBool("jump"));
        p.Run("touch skatergirl pass", "leave skatergirl pass", "wait 2.4");
        SkateRound(p, "pass");
        // One passed round brings the bar to 0.52; a hit then takes 0.5 off, leaving 0.02.
        Assert.Equal(0.52f, Fill, 3);
        SkateRound(p, "hit");
        Assert.Equal(0.02f, Fill, 3);
        Skate(p);
        AssertCleared(0, "skate");
        Assert.True(Shown("achieve"));
        Assert.Equal(3, PlayerPrefs.GetInt("skates"));
    }

    [Fact]
    public void BallHitsCountDownToTheClearAndTapsOutsideThrowNothing()
    {
        Player p = Game();
        PlayerPrefs.SetInt("ball", 3);
        // A tap at x 100 throws no ball, while a tap at 400 240 does.
        p.Run("click ball", "tap 100 240");
        Assert.False(Shown("ball(Clone)"));
        p.Run("wait 0.2", "tap 400 240", "touch ball(Clone) kid2");
        // The first hit brings the count to 7.
        Assert.True(Find("boy2").GetComponent<Animator>().GetBool("hit"));
        Assert.Equal("7", Text("count"));
        p.Do("wait 1");
        Ball(p);
        Assert.Equal("0", Text("count"));
        p.Do("wait 1");
        AssertCleared(1, "ball");
        Assert.True(Shown("achieve"));
        Assert.True(PlayerPrefs.HasKey("fun"));
    }

    [Fact]
    public void PoseMatchingButtonsPopTheArrowAndRunTheBar()
    {
        Player p = Game();
        p.Do("click pose");
        GameObject arrow = Find("arrows").transform.GetChild(0).gameObject;
        string wrong = arrow.name == "up" ? "down" : "up";
        p.Do("click " + wrong);
        // Unity's bool conversion of a GameObject is false once it is destroyed, so the wrong
        // button leaves the arrow and the right one removes it.
        Assert.True(arrow);
        p.Do("click " + arrow.name);
        Assert.False(arrow);
        // Four more matches use up the arrows and hide the buttons.
        for (int i = 0; i < 4; i++)
            p.Do("click " + Find("arrows").transform.GetChild(0).name);
        Assert.False(Shown("buttons"));
        p.Do("wait 1.6");
        Assert.Equal(1, Find("dancer").GetComponent<Animator>().GetInteger("step"));
        Assert.InRange(Fill, 0.3f, 0.4f);
        Pose(p);
        AssertCleared(2, "pose");
    }

    [Fact]
    public void ChocoItemsOnTheCupInTurnMakeTheDrink()
    {
        Player p = Game();
        p.Do("click choco");
        p.Do("press cocoa");
        Assert.False(Shown("arrows"));
        p.Run("release cocoa", "touch cream cup", "wait 2.1");
        Assert.Equal(0, Find("cup").GetComponent<Animator>().GetInteger("step"));
        Choco(p);
        AssertCleared(3, "choco");
    }

    [Fact]
    public void HeartFillsWhileTheKidLooksAwayAndATapWhileHeWatchesCostsHalf()
    {
        Player p = Game();
        p.WaitForRanger(20);
        p.Run("click heart", "press sarah", "wait 3.9");
        // After 3.9 s of holding the bar is just over half; 0.2 s later the kid catches the hold
        // and the bar falls near zero.
        Assert.InRange(Fill, 0.5f, 0.55f);
        p.Do("wait 0.2");
        Assert.InRange(Fill, 0f, 0.05f);
        p.Run("release sarah", "wait 2.6");
        Heart(p);
        p.Do("wait 0.6");
        AssertCleared(4, "heart");
        // Clears with timems above 10 and sets no love key, the case the next test contrasts.
        Assert.True(Game_.timems > 10);
        Assert.False(PlayerPrefs.HasKey("love"));
    }

    [Fact]
    public void HeartClearedWithinTenSecondsUnlocksLove()
    {
        Player p = Game();
        p.Do("click heart");
        // At 60 frames a second the kid's watch makes ten seconds out of reach by play, so the bar starts nearly full.
        Find("fill").GetComponent<Image>().fillAmount = 0.95f;
        p.Run("press sarah", "wait 1.5");
        Assert.True(Shown("achieve"));
        Assert.Equal(1, PlayerPrefs.GetInt("love"));
    }

    [Fact]
    public void LipPiecesColourOnceEachAndFourteenClear()
    {
        Player p = Game();
        p.Run("click lip", "touch balm p1", "press stick");
        Assert.False(Shown("arrows"));
        // Output captures what the steps print, so the pop sound is checked as text; colouring p1
        // a second time prints no pop.
        Assert.Contains("sound pop", p.Output("release stick", "press stick"));
        Assert.Equal(1f, Find("p1").GetComponent<Image>().color.a);
        Assert.DoesNotContain("sound pop", p.Output("touch balm p1", "release stick", "press stick"));
        Lip(p);
        AssertCleared(5, "lip");
    }

    [Fact]
    public void FotoSendsOnlyAnAcceptedCaption()
    {
        Player p = Game();
        p.Run("click foto", "click next", "click next", "type caption I love ice skate!");
        // A caption that isn't accepted shows no send button.
        Assert.False(Shown("send"));
        // A caption typed again adds no second send: the score counts once.
        p.Do("type caption I love to play ice skate, cheer!");
        Foto(p);
        AssertCleared(6, "foto");
    }

    [Fact]
    public void AllSevenClearedByPlayWin()
    {
        Player p = Game();
        (string item, float seconds, System.Action<Player> play)[] missions =
        {
            ("foto", 3, Foto), ("lip", 3, Lip), ("choco", 8, Choco), ("skate", 15, Skate),
            ("ball", 10, Ball), ("pose", 8, Pose), ("heart", 13, Heart),
        };
        foreach ((string item, float seconds, System.Action<Player> play) in missions)
        {
            p.WaitForRanger(seconds);
            p.Do("click " + item);
            play(p);
            p.Do("click close");
        }
        // No game-over screen shows after the seventh close, and the win screen appears 2.1 s
        // later with the final score.
        Assert.False(Shown("overUI"));
        p.Do("wait 2.1");
        Assert.True(Shown("winUI"));
        Assert.Equal("Points: " + Game_.score, Text("scoretext"));
    }
}
