// The console host: it plays Unity's part for the game's scripts. It builds the menu and game
// scenes that the Unity editor would hold, presses their buttons on typed commands, one a line,
// and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each is set by its scene builder; after a scene switch the old one still points at a
    /// destroyed component, which Unity-style == reports as null, so the other scene's buttons drop
    /// off the screen.
    /// </summary>
    static Menu menu;
    static GameManager game;

    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent, such as continue_text under a
    /// hidden game_over_panel, counts as not shown.
    /// </summary>
    static bool Shows(GameObject o) => o != null && o.activeInHierarchy;
    /// <summary>
    /// True while either panel is up, which is when replay and exit can be pressed.
    /// </summary>
    static bool OnPanel => Shows(game?.game_over_panel) || Shows(game?.pause_panel);

    // Each button: whether it is on screen, and what pressing it does.
    static readonly Dictionary<string, (Func<bool> shown, Action press)> buttons = new Dictionary<string, (Func<bool>, Action)>
    {
        // Words match exactly and case matters; tap needs both game.panel and game.panel_bg
        // hidden, while pause only needs panel_bg hidden.
        ["play"] = (() => menu != null, () => menu.play()),
        ["login"] = (() => menu != null, () => PlayGamesServices.instance.login()),
        ["leaderboard"] = (() => menu != null, () => PlayGamesServices.instance.ShowLeaderboardsUI()),
        ["achievements"] = (() => menu != null, () => PlayGamesServices.instance.ShowAchievements()),
        ["tap"] = (() => game != null && !Shows(game.panel) && !Shows(game.panel_bg), () => game.try_score()),
        ["pause"] = (() => game != null && !Shows(game.panel_bg), () => game.open_pause_panel()),
        ["resume"] = (() => Shows(game?.pause_panel), () => game.close_pause_panel()),
        ["continue"] = (() => Shows(game?.game_over_panel), () => game.try_again()),
        ["replay"] = (() => OnPanel, () => game.replay()),
        ["exit"] = (() => OnPanel, () => game.exit()),
    };

    public static void Main()
    {
        // The menu must be on screen before the first command; the loop ends when input ends and
        // ReadLine gives null.
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    // Registers the scenes with the engine and loads the menu.
    public static void Start()
    {
        // Scenes go in before LoadScene, which looks a builder up by name; the frame that follows
        // lets the new behaviours' Start run before the first screen is printed.
        Engine.AddScene("menu", BuildMenu);
        Engine.AddScene("game", BuildGame);
        SceneManager.LoadScene("menu");
        Engine.Frame();
        PrintScreen();
    }

    // `wait S` lets S seconds of game time pass; any other word presses that button for one frame.
    public static void Command(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm; wait 0.5 passes 30 frames, while
        // a bare wait or wait abc matches neither branch and is reported as unknown.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Engine.Pass(seconds);
        }
        else if (words.Length == 1 && buttons.TryGetValue(words[0], out var button))
        {
            if (!button.shown())
            {
                Console.WriteLine($"{words[0]}: not on screen");
                return;
            }
            button.press();
            // One frame after the press lets Start, Update and due coroutine steps react before
            // the screen is printed.
            Engine.Frame();
        }
        else
        {
            // Like a refused button, an unknown command prints no screen and lets no frame pass.
            Console.WriteLine($"unknown command: {line}");
            return;
        }
        PrintScreen();
    }

    static void PrintScreen()
    {
        Console.WriteLine("--- screen");
        foreach (string line in Engine.Screen()) Console.WriteLine(line);
    }

    static void BuildMenu()
    {
        var services = new GameObject("Services");
        services.AddComponent<PlayGamesServices>();
        services.AddComponent<AdManager>();
        menu = new GameObject("Menu").AddComponent<Menu>();
        menu.score_text = Text("score_text", "", null);
    }

    static void BuildGame()
    {
        game = new GameObject("Game").AddComponent<GameManager>();
        game.bg_image = Ui("bg", null).GetComponent<Image>();
        // Dividing by 255 puts each channel in 0..1: 135, 58, 97 and 255 give about 0.53, 0.23,
        // 0.38 and 1.
        game.bg_image.color = new Color(135, 58, 97, 255) / 255f; // the first of the game's bg_colors
        game.shadow_object = new GameObject("shadow", typeof(SpriteRenderer));
        game.player_object = new GameObject("player", typeof(SpriteRenderer));
        game.player_effect_object = new GameObject("player_effect", typeof(SpriteRenderer));
        game.player_effect_object.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        game.score_text = Text("score_text", "0", null);
        game.panel = Panel("panel");
        game.pause_panel = Panel("pause_panel");
        game.game_over_panel = Panel("game_over_panel");
        // Parented to game_over_panel, the continue text and image show only while that panel is
        // active.
        game.continue_text = Text("continue_text", "CONTINUE", game.game_over_panel.transform);
        game.continue_img = Ui("continue_img", game.game_over_panel.transform).GetComponent<Image>();
        game.continue_img.sprite = new Sprite { name = "continue" };
        game.panel_bg = Ui("panel_bg", null);
        game.panel_bg.SetActive(false);
        game.panel_bg.GetComponent<Image>().color = new Color(0, 0, 0, 0);
    }

    static GameObject Ui(string name, Transform parent)
    {
        // Naming RectTransform keeps the constructor from adding a plain Transform, so transform
        // returns this RectTransform; a null parent makes a root object.
        var o = new GameObject(name, typeof(RectTransform), typeof(Image));
        o.transform.parent = parent;
        return o;
    }

    // A panel starts inactive at scale 0.
    static GameObject Panel(string name)
    {
        var o = Ui(name, null);
        o.SetActive(false);
        o.transform.localScale = new Vector3(0, 0, 0);
        return o;
    }

    static TextMeshProUGUI Text(string name, string text, Transform parent)
    {
        var t = new GameObject(name, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        t.text = text;
        t.transform.parent = parent;
        return t;
    }
}
