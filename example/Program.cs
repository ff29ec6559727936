/*
 * Drives the stub engine from standard input until input ends or the game calls Application.Quit,
 * printing a report of the scene before the first command and after every line. Run matches a
 * line's first word and word count, then turns it into simulated input, a direct call of a UI
 * handler, or a number of frames. A number that does not parse raises FormatException, which Main
 * reports like an unknown command. Key and click presses last one frame, while hold and wait run
 * frames at a fixed 50 a second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part: loads a scene, then plays one typed command a line, printing what shows after each.
/// </summary>
public static class Player
{
    public static void Main(string[] args)
    {
        Open(args.Length > 0 ? args[0] : "MainMenuScene");
        Status();
        string line;
        // The quit flag is checked before each read, so a quit command still gets its status
        // report and then ends the loop without reading another line.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            bool known;
            try { known = Run(line); }
            catch (FormatException) { known = false; }
            if (!known) Console.WriteLine("unknown command: " + line);
            Status();
        }
    }

    /// <summary>Loads a scene and plays its first frame, as the engine does before any input.</summary>
    public static void Open(string scene)
    {
        Scenes.Register();
        SceneManager.Load(scene);
        Engine.Frame();
    }

    /// <summary>Carries out one command; false when the line is none.</summary>
    public static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture keeps the decimal point a dot whatever the machine's locale, so "0.5"
        // parses the same everywhere.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w.Length > 0 ? w[0] : "")
        {
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
                Press(key);
                return true;
            case "hold" when w.Length == 3 && Enum.TryParse(w[1], out KeyCode key):
                // The duration is parsed before the key goes down, so a bad number throws while no
                // key is held yet.
                float seconds = F(2);
                Input.Press(key);
                Wait(seconds);
                Input.Release(key);
                return true;
            case "mouse" when w.Length == 3:
                Input.mousePosition = new Vector3(F(1), F(2), 0);
                return true;
            case "click" when w.Length == 1:
                Press(KeyCode.Mouse0);
                return true;
            case "look" when w.Length == 3:
                // The mouse movement is set before the press so the right button's frame sees
                // both; Input.EndFrame clears the movement afterwards.
                Input.Move(F(1), F(2));
                Press(KeyCode.Mouse1);
                return true;
            case "slider" when w.Length == 3 && w[1] == "music":
                // Both slider commands first set the Slider on the script's object and then call
                // the handler, which can then read the new value.
                return OnClick<ChangeVolumeMusique>(c => { c.GetComponent<Slider>().value = F(2); c.ChangeMusicVolume(); });
            case "slider" when w.Length == 3 && w[1] == "tower":
                return OnClick<controllerVolume>(c => { c.GetComponent<Slider>().value = F(2); c.controlVolumeTower(); });
            case "button" when w.Length == 2 && w[1] == "play":
                return OnClick<LoadScene>(c => c.SwapScene("GameScene"));
            case "button" when w.Length == 2 && w[1] == "quit":
                return OnClick<QuitGame>(c => c.QuitterPartie());
            case "wait" when w.Length == 2:
                Wait(F(1));
                return true;
            case "gizmos" when w.Length == 1:
                Engine.Send("OnDrawGizmos");
                return true;
            default:
                return false;
        }
    }

    static void Press(KeyCode key)
    {
        Input.Press(key);
        Frame();
        Input.Release(key);
    }

    /// <summary>One frame, and after a scene load the new scene's first frame too.</summary>
    static void Frame()
    {
        string scene = SceneManager.activeScene;
        Engine.Frame();
        // A scene load happens at the end of Engine.Frame, so comparing names before and after
        // tells whether one happened; the extra frame runs the new scene's Start methods and first
        // Update.
        if (SceneManager.activeScene != scene) Engine.Frame();
    }

    /// <summary>Frames at 50 a second.</summary>
    static void Wait(float seconds)
    {
        // Time moves only in whole 0.02 s frames: 1.5 seconds runs 75 frames, and zero or a
        // negative number runs none.
        for (int i = 0; i < Math.Round(seconds * 50); i++) Engine.Frame();
    }

    /// <summary>What a UI event would call on the scene's T, then the frame it happens in.</summary>
    static bool OnClick<T>(Action<T> handler) where T : Component
    {
        T target = Object.FindObjectOfType<T>();
        // No active T in the scene makes the command count as unknown, since Run returns this
        // false.
        if (target == null) return false;
        handler(target);
        Frame();
        return true;
    }

    public static void Status()
    {
        Console.WriteLine($"-- {SceneManager.activeScene} at {Time.time:F2} s");
        foreach (TextMeshProUGUI text in Object.FindObjectsOfType<TextMeshProUGUI>())
        {
            Console.WriteLine($"{text.gameObject.name}: {text.text}" + (text.alpha == 1 ? "" : $" (alpha {text.alpha:F2})"));
        }
        Image bar = Object.FindObjectOfType<HealthBarGestion>()?.GetComponent<Image>();
        if (bar != null)
        {
            // Colours are compared exactly with green, yellow and red, and any other colour is
            // printed as its components.
            string colour = bar.color.Equals(Color.green) ? "green" : bar.color.Equals(Color.yellow) ? "yellow" : bar.color.Equals(Color.red) ? "red" : bar.color.ToString();
            Console.WriteLine($"health bar: {bar.fillAmount:0.##} {colour}; defeat screen: {(GameObject.Find("DefeatScreen") != null ? "shown" : "hidden")}");
        }
        // Enemies from both enemy scripts are listed by object name; towers and projectiles are
        // only counted.
        Console.WriteLine($"enemies: [{string.Join(", ", Names<EnemyScript>().Concat(Names<ennemyMoving>()))}], towers: {Count<towerBase>()}, projectiles: {Count<projectileBehavior>()}");
        string menus = string.Join(", ", Object.FindObjectsOfType<towerMenu>().Where(m => m.isOpen()).Select(m => m.transform.position));
        if (menus != "") Console.WriteLine("menus open: " + menus);
        Move rig = Object.FindObjectOfType<Move>();
        if (rig != null) Console.WriteLine($"rig: at {rig.transform.position}, head turned {Head.Instance.GetHead().eulerAngles}");
        if (Camera.main != null) Console.WriteLine($"music volume: {Camera.main.GetComponent<AudioSource>().volume}");
    }

    static int Count<T>() => Object.FindObjectsOfType<T>().Length;

    static IEnumerable<string> Names<T>() where T : Component => Object.FindObjectsOfType<T>().Select(c => c.gameObject.name);
}
