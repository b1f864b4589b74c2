/*
 * Static helpers that build a Player at the menu or in the game and run text steps through
 * Player.Do, plus lookups of scene objects by name. Output swaps Console.Out for a StringWriter
 * and restores it in finally, even if a step throws. WaitForRanger reads the ranger's x and walk
 * flag and steps 0.5 s at a time until enough time remains.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;

/// <summary>Drives the player as a user types, from a fresh start.</summary>
static class Play
{
    public static Player Menu()
    {
        var player = new Player();
        player.Do("wait 2.1");
        return player;
    }

    public static Player Game()
    {
        Player player = Menu();
        player.Run("click start", "click play", "wait 1.1");
        return player;
    }

    public static void Run(this Player player, params string[] lines)
    {
        foreach (string line in lines)
            player.Do(line);
    }

    /// <summary>What the lines print.</summary>
    public static string Output(this Player player, params string[] lines)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            player.Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Find(string name) => Player.Find(name);

    /// <summary>
    /// Relies on Unity's GameObject-to-bool conversion: true only when found and not destroyed.
    /// </summary>
    public static bool Shown(string name) => Find(name);

    public static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    /// <summary>Waits until the park ranger walks on for at least that many seconds before he stops.</summary>
    public static void WaitForRanger(this Player player, float seconds)
    {
        while (true)
        {
            float x = Find("ranger").transform.position.x;
            bool walking = Find("rangerbody").GetComponent<Animator>().GetBool("walk");
            // Not walking counts as 0. Left of zero the time is -x/0.9, so x -9 gives 10;
            // otherwise it is (12.5-x)/0.9 + 14.2, so x 3.5 gives 24.2.
            float left = !walking ? 0 : x < 0 ? -x / 0.9f : (12.5f - x) / 0.9f + 14.2f;
            if (left >= seconds) return;
            player.Do("wait 0.5");
        }
    }
}
