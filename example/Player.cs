// The engine player's part, not the engine: it loads the first scene, runs the frame loop of the
// stand-in engine (stubs/) and takes the player's input as typed lines, one frame after each line.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps no state of its own: the engine is static, and the constructor calls Engine.Reset before
/// registering the scenes and loading Scenes.First by name.
/// </summary>
public sealed class Player
{
    public Player()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Load(Scenes.First);
    }

    public static void Main()
    {
        var player = new Player();
        string line;
        // Reads until input ends or a command returns false, such as quit or the engine stopping.
        while ((line = Console.ReadLine()) != null && player.Do(line)) { }
    }

    /// <summary>Carries out one typed line; false once the player stops.</summary>
    public bool Do(string line)
    {
        string[] w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "wait":
                // Seconds times 60, rounded: wait 0.5 runs 30 steps, stopping early if the game
                // quits, and returns without the extra step at the end.
                for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0 && Engine.running; i--)
                    Engine.Step();
                return Engine.running;
            case "quit":
                return false;
            case "click": Click(w[1]); break;
            // Press and release each send only one half of a click, so an object can be held down
            // across other commands.
            case "press": Clickable(w[1])?.SendMessage("OnMouseDown"); break;
            case "release": Clickable(w[1])?.SendMessage("OnMouseUp"); break;
            case "mouse": Engine.MoveMouse(new Vector2(Number(w[1]), Number(w[2]))); break;
            case "tap":
                Engine.MoveMouse(new Vector2(Number(w[1]), Number(w[2])));
                Engine.MouseDown();
                break;
            case "touch": Engine.Touch(Find(w[1]), Find(w[2])); break;
            case "leave": Engine.Leave(Find(w[1]), Find(w[2])); break;
            case "key": Engine.KeyDown(Enum.Parse<KeyCode>(w[1])); break;
            case "type":
                TMP_InputField field = Find(w[1])?.GetComponent<TMP_InputField>();
                if (field) field.text = w.Length > 2 ? w[2] : "";
                break;
            case "look": Look(); break;
            case null: break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
        // Every other command, including an unknown one, is followed by exactly one frame.
        Engine.Step();
        return Engine.running;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>The first object of that name now shown.</summary>
    public static GameObject Find(string name) => Engine.SceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    /// <summary>
    /// Skips same-named objects that ClickOn cannot act on, so a shown label does not hide a
    /// clickable object of the same name.
    /// </summary>
    static GameObject Clickable(string name) =>
        Engine.SceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && ClickOn(o) != null);

    /// <summary>What a click on the object does: its button, its toggle, else a press and release where it has a collider.</summary>
    static Action ClickOn(GameObject go)
    {
        // Order decides: an enabled, interactable Button wins over a Toggle or collider on the
        // same object, while a disabled or non-interactable one falls through to them.
        if (go.GetComponent<Button>() is Button b && b.enabled && b.interactable)
            return b.onClick.Invoke;
        if (go.GetComponent<Toggle>() is Toggle t && t.enabled)
            return () => t.isOn = !t.isOn;
        if (go.GetComponent<Collider2D>() is Collider2D c && c.enabled)
            return () =>
            {
                go.SendMessage("OnMouseDown");
                go.SendMessage("OnMouseUp");
            };
        return null;
    }

    static void Click(string name)
    {
        GameObject go = Clickable(name);
        if (go)
            ClickOn(go)();
        else
            Console.WriteLine("nothing to click: " + name);
    }

    static void Look()
    {
        foreach (GameObject root in Engine.SceneObjects.Where(o => o.transform.parent == null && o.activeInHierarchy))
            Show(root.transform, "");
    }

    static void Show(Transform t, string indent)
    {
        string shown = indent + t.name;
        if (t.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) shown += " \"" + text.text + "\"";
        if (t.GetComponent<TMP_InputField>() is TMP_InputField field) shown += " [" + field.text + "]";
        // Only partial fills print, with two decimals: fillAmount 0.5 shows fill 0.50, while a
        // full image shows nothing.
        if (t.GetComponent<Image>() is Image image && image.fillAmount < 1) shown += $" fill {image.fillAmount:0.00}";
        if (t.GetComponent<Toggle>() is Toggle toggle) shown += toggle.isOn ? " on" : " off";
        if (t.GetComponent<Button>() is Button button && !(button.enabled && button.interactable)) shown += " (off)";
        Console.WriteLine(shown);
        // A child that is itself inactive is skipped with all its descendants.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf)
                Show(t.GetChild(i), indent + "  ");
    }
}
