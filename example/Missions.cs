// The engine player's part, not the engine: the seven mission panels and the prefabs their scripts
// instantiate, built as code in the order the scripts look their children up.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each block builds one panel through Panel, keeps it in its GameManager field and adds the
    /// mission's objects under the play area in the order the scripts look them up by child index,
    /// so moving any Obj, Img, Btn or Bar call shifts those indices.
    /// </summary>
    static partial void Missions(GameManager gm)
    {
        gm.skateUI = Panel<skatesc>("skateUI", out GameObject play, out skatesc skate);
        GameObject track = Obj("track", play);
        Obj("runbg", track).AddComponent<RawImage>();
        Img(track, "rink");
        // The girl sits two levels below track, inside a skater holder, and carries the Animator,
        // collider and trigger script herself rather than the holder.
        GameObject girl = Obj("skatergirl", Obj("skater", track));
        girl.AddComponent<Animator>();
        girl.AddComponent<BoxCollider2D>();
        girl.AddComponent<SkaterGirlTrigger>();
        // Added after track, so the progress bar is child 1 of play; its returned fill is not kept
        // for this mission.
        Bar(play);
        GameObject buttons = Obj("buttons", play);
        // Starts non-interactable, so a click command finds nothing to click on it and look lists
        // it as (off) until something enables it.
        Btn(buttons, "up").interactable = false;
        Btn(buttons, "left");
        Btn(buttons, "right");
        skate.obtacle = Engine.Prefab("obstacle");
        skate.obtacle.AddComponent<Image>();
        // Inside the obstacle, pass is child 0 and hit child 1, each with its own collider.
        Obj("pass", skate.obtacle).AddComponent<BoxCollider2D>();
        Img(skate.obtacle, "hit").gameObject.AddComponent<BoxCollider2D>();
        skate.ObtacleImgs = new[] { new Sprite { name = "snowman" }, new Sprite { name = "bench" } };
        // The achievement text lands as the panel's fifth child, after Panel's four.
        Achievement(gm.skateUI);

        gm.ballUI = Panel<ballsc>("ballUI", out play, out ballsc ball);
        GameObject park = Obj("park", play);
        // Makes boy1 to boy3, each holding the kid script while its collider sits on a child named
        // kid1 to kid3.
        for (int i = 1; i <= 3; i++)
        {
            GameObject boy = Obj("boy" + i, park);
            boy.AddComponent<Animator>();
            boy.AddComponent<kid>();
            Obj("kid" + i, boy).AddComponent<BoxCollider2D>();
        }
        GameObject counter = Obj("counter", play);
        Img(counter, "ballicon");
        Text(counter, "count", "8");
        ball.ball = Engine.Prefab("ball");
        ball.ball.AddComponent<Image>();
        ball.ball.AddComponent<BoxCollider2D>();
        ball.ball.AddComponent<tapball>();
        Achievement(gm.ballUI);

        gm.poseUI = Panel<posesc>("poseUI", out play, out posesc pose);
        GameObject stage = Obj("stage", play);
        Img(stage, "floor");
        Obj("dancer", stage).AddComponent<Animator>();
        Obj("arrows", stage);
        Image fill = Bar(play);
        // Child 1 of play is the progress bar only because stage was added first; its Animator
        // sets fill.fillAmount to played/4.4, so 2.2 seconds of play at speed 1 give 0.5 and 4.4
        // seconds a full bar.
        Animator barAnim = play.transform.GetChild(1).GetComponent<Animator>();
        barAnim.fills = fill;
        barAnim.fillSeconds = 4.4f;
        // These buttons hang from the panel itself, not from play, so they come after frame, clear
        // and close; this panel gets no achievement text.
        buttons = Obj("buttons", gm.poseUI);
        foreach (string direction in new[] { "up", "down", "left", "right" })
            Btn(buttons, direction);
        pose.fallArrow = Engine.Prefab("arrow");
        pose.fallArrow.AddComponent<Image>();

        gm.chocoUI = Panel<chocosc>("chocoUI", out play, out chocosc choco);
        choco.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "pour" };
        GameObject table = Obj("table", play);
        Img(table, "tablecloth");
        // Only cocoa starts with an enabled collider; disc and cream keep theirs off, so until it
        // is switched on a click command cannot reach them.
        GameObject disc = Item(table, "disc", false);
        Img(disc, "rim");
        Img(disc, "label");
        Img(disc, "topping");
        Item(table, "cream", false);
        Item(table, "cocoa", true);
        Img(table, "cup").gameObject.AddComponent<Animator>().gameObject.AddComponent<BoxCollider2D>();
        Text(play, "recipe", "Drag cocoa, cream and marshmallows to the cup");
        Img(Obj("arrows", play), "hint");

        gm.heartUI = Panel<heartsc>("heartUI", out play, out _);
        GameObject bench = Obj("bench", play);
        Img(bench, "bg");
        Img(bench, "tree");
        Img(bench, "watcher").gameObject.AddComponent<Animator>();
        GameObject sarah = Img(bench, "sarah").gameObject;
        sarah.AddComponent<Animator>();
        sarah.AddComponent<BoxCollider2D>();
        sarah.AddComponent<tapgirl>();
        Img(bench, "tim").gameObject.AddComponent<Animator>();
        Bar(play);
        Achievement(gm.heartUI);

        gm.lipUI = Panel<lipsc>("lipUI", out play, out lipsc lip);
        Img(play, "face");
        GameObject mouth = Obj("mouth", play);
        for (int i = 1; i <= 14; i++)
        {
            Image piece = Img(mouth, "p" + i);
            // Alpha 0 makes every piece invisible at first while its collider is already enabled.
            piece.color = new Color(1, 0.2f, 0.4f, 0);
            piece.gameObject.AddComponent<BoxCollider2D>();
        }
        GameObject stick = Img(play, "stick").gameObject;
        stick.AddComponent<BoxCollider2D>();
        stick.AddComponent<stick>();
        GameObject balm = Obj("balm", stick);
        balm.AddComponent<BoxCollider2D>();
        balm.AddComponent<LipTrigger>();
        Img(Obj("arrows", play), "hint");
        lip.lipef = Engine.Prefab("sparkle");
        lip.lipef.AddComponent<Image>();

        gm.fotoUI = Panel<fotosc>("fotoUI", out play, out _);
        GameObject phone = Obj("phone", play);
        Img(phone, "bg");
        GameObject step1 = Obj("step1", phone);
        Img(step1, "photo");
        Text(step1, "text", "Take a photo of the rink");
        Btn(step1, "next");
        // Only step1 starts shown; step2 and step3 start inactive, and inside step3 the send
        // button and the uploaded text start hidden as well.
        GameObject step2 = Obj("step2", phone, false);
        Btn(step2, "next");
        Img(step2, "filters");
        GameObject step3 = Obj("step3", phone, false);
        Img(step3, "photo");
        Text(step3, "hint", "Write a caption: I love to play ice skate, cheer!");
        Obj("caption", step3).AddComponent<TMP_InputField>();
        Btn(step3, "send", null, false);
        Text(step3, "uploaded", "Uploaded!", false);
        Img(step3, "arrow3");
    }

    /// <summary>A mission panel: 0 the play area, 1 its frame, 2 the clear text, 3 the close button.</summary>
    static GameObject Panel<T>(string name, out GameObject play, out T script) where T : MonoBehaviour, new()
    {
        GameObject panel = Engine.Prefab(name);
        script = panel.AddComponent<T>();
        play = Obj("play", panel);
        Img(panel, "frame");
        Text(panel, "clear", "Clear!", false);
        Btn(panel, "close").gameObject.AddComponent<Animator>();
        return panel;
    }

    static void Achievement(GameObject panel) => Text(panel, "achieve", "Achievement unlocked!", false);

    /// <summary>A progress bar whose fill sits three levels down, empty.</summary>
    static Image Bar(GameObject play)
    {
        GameObject bar = Obj("progress", play);
        bar.AddComponent<Animator>();
        Image fill = Img(Obj("mask", Obj("frame", bar)), "fill");
        // Starting at 0 also makes look print the fill, since it lists any image whose fillAmount
        // is below 1.
        fill.fillAmount = 0;
        return fill;
    }

    static GameObject Item(GameObject table, string name, bool unlocked)
    {
        GameObject item = Img(table, name).gameObject;
        // The collider's enabled flag is the lock: a locked item still gets DraggableItem, but the
        // player's click skips it because ClickOn needs an enabled collider.
        item.AddComponent<BoxCollider2D>().enabled = unlocked;
        item.AddComponent<DraggableItem>();
        return item;
    }
}
