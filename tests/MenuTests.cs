/*
 * Drives the splash and menu scenes through Play's Player with clicks, key presses and waits,
 * checking scene names, shown panels, UI texts and PlayerPrefs, and the handover into the game
 * scene and back out of it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void SplashOpensTheMenuAfterTwoSeconds()
    {
        var player = new Player();
        // The splash must give way to MenuScene between 1.9 and 2.1 seconds.
        player.Do("wait 1.9");
        Assert.Equal(Scenes.First, Engine.scene);
        player.Do("wait 0.2");
        Assert.Equal("MenuScene", Engine.scene);
    }

    [Fact]
    public void StartPanelOpensAndClosesAndPlayOpensTheGame()
    {
        Player player = Menu();
        player.Do("click start");
        Assert.True(Shown("startUI") && !Shown("start") && !Shown("achievements") && !Shown("settings"));
        player.Do("click closestart");
        Assert.True(!Shown("startUI") && Shown("start") && Shown("achievements") && Shown("settings"));

        player.Do("click start");
        Assert.Contains("sound start", player.Output("click play"));
        // The game scene loads between 0.9 and 1.0 seconds after play, and its clock starts
        // ticking between 0.9 and 1.1 seconds after that.
        player.Do("wait 0.9");
        Assert.Equal("MenuScene", Engine.scene);
        player.Do("wait 0.1");
        Assert.Equal("GameScene", Engine.scene);
        player.Do("wait 0.9");
        Assert.False(GameManager.game.timetick);
        player.Do("wait 0.2");
        Assert.True(GameManager.game.timetick);
    }

    [Fact]
    public void AchievementsShowUnlockedOnlyWhereTheirKeyExists()
    {
        Player player = Menu();
        // One key is stored as an int and one as a string, so the unlock check must accept a key
        // of either type.
        PlayerPrefs.SetInt("love", 1);
        PlayerPrefs.SetString("complete", "complete");
        player.Do("click achievements");
        foreach (string name in new[] { "love", "skates", "complete", "fun" })
        {
            Transform item = Find(name).transform;
            bool unlocked = name == "love" || name == "complete";
            // A locked item shows its child 0 / child 2 object, and an unlocked one has a child 3
            // image whose green channel is full.
            Assert.Equal(!unlocked, item.GetChild(0).GetChild(2).gameObject.activeSelf);
            Assert.Equal(unlocked, item.GetChild(3).GetComponent<Image>().color.g == 1f);
        }
    }

    [Fact]
    public void SettingsShowThePriceAndTheStoreAnswersUnpaid()
    {
        Player player = Menu();
        player.Do("click settings");
        Assert.Equal("$0.99", Text("price"));
        // The purchase fails here, so no noads key is stored and the promoads instance stays
        // alive.
        Assert.Contains("OnPurchaseFailed", player.Output("click removeads"));
        Assert.False(PlayerPrefs.HasKey("noads"));
        Assert.True(promoads.Instance);
        Assert.Contains("Not supported on this platform", player.Output("click restore"));
    }

    [Fact]
    public void ExitDialogOpensAndClosesAndQuitsOrLeaves()
    {
        Player player = Menu();
        player.Do("key Escape");
        Assert.True(Shown("exitUI"));
        player.Do("click stay");
        Assert.False(Shown("exitUI"));
        player.Do("click exit");
        Assert.False(player.Do("click quit"));

        player = Game();
        player.Do("key Escape");
        Assert.True(Shown("exitUI"));
        // After a second Escape and opening a mission, a further Escape must leave the exit dialog
        // closed.
        player.Run("key Escape", "click foto", "key Escape");
        Assert.False(Shown("exitUI"));
        player.Run("click close", "click exit", "click leave", "wait 0.9");
        Assert.Equal("GameScene", Engine.scene);
        // Leaving returns to MenuScene between 0.9 and 1.1 seconds.
        player.Do("wait 0.2");
        Assert.Equal("MenuScene", Engine.scene);
    }

    [Fact]
    public void SnowScrolls()
    {
        Player player = Menu();
        float before = Find("snow").GetComponent<RawImage>().uvRect.y;
        player.Do("wait 1");
        // The snow's texture offset must climb by more than 0.05 in one second.
        Assert.True(Find("snow").GetComponent<RawImage>().uvRect.y > before + 0.05f);
    }
}
