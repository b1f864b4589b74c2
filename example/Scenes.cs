// The engine player's part, not the engine: the game's three scenes built as code, with just the
// objects, components, children and blank art that the scripts look up, their fields set and their
// buttons wired as the scenes' inspector would.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Name of the scene the Player loads first; Register maps it to a scene of one splash object.
    /// </summary>
    public const string First = "LoadScene";

    public static void Register()
    {
        Engine.RegisterScene(First, () => new GameObject("splash").AddComponent<LoadSc>());
        Engine.RegisterScene("MenuScene", Menu);
        Engine.RegisterScene("GameScene", Game);
    }

    static void Menu()
    {
        var sd = new GameObject("sound").AddComponent<sound>();
        sd.soundAudio = sd.gameObject.AddComponent<AudioSource>();
        // Each public AudioClip field of sound gets a blank clip named after the field minus its
        // last two characters, so a field abcd would get a clip named ab.
        foreach (var f in typeof(sound).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(sd, new AudioClip { name = f.Name[..^2] });
        new GameObject("promoads").AddComponent<promoads>().AdmobInterstitialID = "interstitial-id";
        // The stub's Initialize copies a product's price at the time it runs, so a price set after
        // initialization is not seen by that product.
        UnityPurchasing.SetPrice(Purchaser.NOADS, "$0.99");

        GameObject canvas = new GameObject("Canvas");
        Obj("snow", canvas).AddComponent<RawImage>().gameObject.AddComponent<SnowScroller>();
        var menu = canvas.AddComponent<MenuSc>();
        menu.purchase = new GameObject("purchaser").AddComponent<Purchaser>();
        // start and closestart call ShowCloseStartUI with false and true, as achievements and
        // closeachive do with ShowCloseAchiveUI; settings and closesettings share ShowSettingUI,
        // and exit and stay share ShowCloseExitUI.
        menu.startBtn = Btn(canvas, "start", () => menu.ShowCloseStartUI(false)).gameObject;
        menu.achiveBtn = Btn(canvas, "achievements", () => menu.ShowCloseAchiveUI(false)).gameObject;
        menu.moreBtn = Btn(canvas, "settings", menu.ShowSettingUI).gameObject;
        Btn(canvas, "exit", menu.ShowCloseExitUI);

        // The four menu panels start inactive, so look and click see none of their buttons until a
        // menu method shows them.
        menu.startUI = Obj("startUI", canvas, false);
        Btn(menu.startUI, "play", menu.StartGame);
        Btn(menu.startUI, "closestart", () => menu.ShowCloseStartUI(true));

        menu.achiveUI = Obj("achiveUI", canvas, false);
        Btn(menu.achiveUI, "closeachive", () => menu.ShowCloseAchiveUI(true));
        GameObject list = Obj("list", menu.achiveUI);
        foreach (string name in new[] { "love", "skates", "complete", "fun" })
        {
            // Each achievement item is badge (frame, picture, lock), then title, goal and a grey
            // tick, in that child order.
            GameObject item = Obj(name, list);
            GameObject badge = Obj("badge", item);
            Img(badge, "frame");
            Img(badge, "picture");
            Img(badge, "lock");
            Text(item, "title", name);
            Text(item, "goal");
            Img(item, "tick").color = new Color(0.5f, 0.5f, 0.5f);
        }

        menu.setUI = Obj("setUI", canvas, false);
        menu.adprice = Text(menu.setUI, "price");
        Btn(menu.setUI, "removeads", menu.purchase.RemoveAds);
        Btn(menu.setUI, "restore", menu.purchase.RestorePurchases);
        Btn(menu.setUI, "closesettings", menu.ShowSettingUI);

        menu.exitUI = Obj("exitUI", canvas, false);
        Btn(menu.exitUI, "quit", menu.QuitGame);
        Btn(menu.exitUI, "stay", menu.ShowCloseExitUI);
    }

    static void Game()
    {
        GameObject canvas = new GameObject("Canvas");
        var gm = canvas.AddComponent<GameManager>();
        gm.dscore = 1000;
        // 180 seconds matches the 03:00 the clock text starts with.
        gm.gametime = 180;
        gm.scoreText = Text(canvas, "score", "0");

        gm.itemPanel = Obj("itemPanel", canvas);
        UnityAction[] shows = { gm.ShowSkateUI, gm.ShowBallUI, gm.ShowPoseUI, gm.ShowChocoUI, gm.ShowHeartUI, gm.ShowLipUI, gm.ShowFotoUI };
        string[] names = { "skate", "ball", "pose", "choco", "heart", "lip", "foto" };
        // shows and names are parallel: entry i wires button names[i] to shows[i], with its locked
        // image shown and done hidden.
        for (int i = 0; i < shows.Length; i++)
        {
            Button item = Btn(gm.itemPanel, names[i], shows[i]);
            Img(item.gameObject, "locked");
            Img(item.gameObject, "done", false);
        }
        gm.canvas2 = Obj("canvas2", canvas);
        // canvas2 is moved to (400, 240, 0) and is handed to the timer below as clock.canvas2.
        gm.canvas2.transform.position = new Vector3(400, 240, 0);
        Missions(gm);

        // Pause and resume call the same PauseGame, and exit and stay the same ExitGame.
        Btn(canvas, "pause", gm.PauseGame);
        gm.pauseUI = Obj("pauseUI", canvas, false);
        Btn(gm.pauseUI, "resume", gm.PauseGame);
        Btn(canvas, "exit", gm.ExitGame);
        gm.exitUI = Obj("exitUI", canvas, false);
        Btn(gm.exitUI, "leave", gm.QuitPlay);
        Btn(gm.exitUI, "stay", gm.ExitGame);
        // A Toggle rather than a Button, so the player's click flips isOn and look prints on or
        // off.
        gm.soundBtn = Obj("mute", canvas).AddComponent<Toggle>();

        var clock = Obj("timer", canvas).AddComponent<timecount>();
        Img(clock.gameObject, "clockicon");
        Text(clock.gameObject, "clock", "03:00");
        clock.canvas2 = gm.canvas2;
        clock.guide = Engine.Prefab("guideUI");
        GameObject page = Obj("page", clock.guide);
        Img(page, "picture");
        Text(page, "title", "How to play");
        Text(page, "howto", "Clear all seven chores before time runs out, and keep them closed while the park ranger stands.");
        // No listener is wired to closeguide here.
        Btn(page, "closeguide");
        Btn(canvas, "guide", clock.ShowGuide);

        gm.overUI = Obj("overUI", canvas, false);
        gm.overText = Text(gm.overUI, "overtext");
        gm.ovscoreText = Text(gm.overUI, "scoretext");
        gm.bestovText = Text(gm.overUI, "besttext");
        gm.winUI = Obj("winUI", canvas, false);
        gm.winText = Text(gm.winUI, "wintext");
        gm.winscoreText = Text(gm.winUI, "scoretext");
        gm.bestwinscoreText = Text(gm.winUI, "besttext");
        // The over and win panels get the same three buttons, added after their texts.
        foreach (GameObject panel in new[] { gm.overUI, gm.winUI })
        {
            Btn(panel, "menu", gm.QuitPlay);
            Btn(panel, "more", gm.MoreGame);
            Btn(panel, "rate", gm.RateGame);
        }

        // The girl and the boy are separate roots, outside the canvas; the coffee image starts
        // hidden.
        GameObject girl = new GameObject("girl");
        gm.GirlAni = girl.AddComponent<girlAni>();
        gm.GirlAni.anim = girl.AddComponent<Animator>();
        gm.GirlAni.coffee = Img(girl, "coffee", false).gameObject;
        gm.GirlAni.boyAnim = new GameObject("boy").AddComponent<Animator>();

        var ranger = new GameObject("ranger").AddComponent<BossController>();
        ranger.transform.position = new Vector3(-12.5f, 0.46f, 3.56f);
        Obj("rangerbody", ranger.gameObject).AddComponent<Animator>();
        ranger.signal = Obj("signal", ranger.gameObject).AddComponent<Animator>().gameObject;
        ranger.angryObs = Img(ranger.gameObject, "angry", false).gameObject;
    }

    static partial void Missions(GameManager gm);

    /// <summary>
    /// Parents first, then sets active; an object created inactive is unseen by the Player's Find,
    /// Clickable and Look until activated.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static Button Btn(GameObject parent, string name, UnityAction onClick = null, bool active = true)
    {
        var button = Obj(name, parent, active).AddComponent<Button>();
        // With no listener the button still counts as clickable; a click then invokes an empty
        // onClick.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static TextMeshProUGUI Text(GameObject parent, string name, string text = "", bool active = true)
    {
        var label = Obj(name, parent, active).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Image Img(GameObject parent, string name, bool active = true)
    {
        var image = Obj(name, parent, active).AddComponent<Image>();
        // Every image gets a blank sprite named after its object, such as hint for an Img named
        // hint.
        image.sprite = new Sprite { name = name };
        return image;
    }
}
