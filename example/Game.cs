// The host's part of the game, done in Unity by its player and the scene files: builds each scene's
// objects in code with the real components, registers blank placeholder art and the zombie
// prefabs, and feeds taps, keys and time from standard input.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public const string Splash = "Splash";

    static readonly AudioClip Tap = new AudioClip { name = "Tap" }, Purchase = new AudioClip { name = "Purchase" };

    /// <summary>
    /// Registers the scenes and assets, loads the splash scene and gives the app focus.
    /// </summary>
    public static void Launch()
    {
        Sheet("Sprites/Players", 23);
        Sheet("Sprites/ZombieBeltsSurvivors", 10);
        Sheet("Sprites/UI", 3);
        for (int i = 1; i <= 6; i++)
        {
            // A tap on a zombie counts for its lane, so it has a Buttons too.
            GameObject zombie = Button("Zombie" + i).gameObject;
            Body(zombie).Zombie = true;
            Host.AddAsset("Prefabs/Zombie" + i, zombie);
        }
        Host.AddScene(Splash, () =>
        {
            Make("GameManager").AddComponent<GameManager>().ZombieSFX = new AudioClip { name = "ZombieSFX" };
            GameObject splash = Make("Splash");
            splash.AddComponent<Image>();
            splash.AddComponent<Preloader>();
        });
        Host.AddScene("Main Menu", () =>
        {
            Make("Camera").AddComponent<AudioSource>();
            Make("CurrText").AddComponent<TextMeshProUGUI>();
            foreach (string name in new[] { "PlayButton", "InfoButton", "SettingsButton", "MoreGamesButton", "FacebookButton", "TwitterButton", "Left", "Right" })
            {
                Button(name);
            }
            Button("BuyButton").gameObject.AddComponent<TextMeshProUGUI>();
            Button("PlayerDisplay").gameObject.AddComponent<Image>();
            GameObject menu = Make("LootMenu");
            Button("LootButton").OpenMenus = menu;
            Button("OpenButton", menu);
            Button("LootButtonClose", menu).OpenMenus = menu;
            Button("SpacemanBig", menu).gameObject.AddComponent<Image>();
            for (int i = 1; i <= 10; i++)
            {
                Buttons tile = Button(i.ToString(), menu);
                tile.Char = true;
                tile.gameObject.AddComponent<Image>();
            }
            menu.SetActive(false);
        });
        Host.AddScene("Level", () =>
        {
            Make("Camera").AddComponent<AudioSource>();
            Make("ScoreText").AddComponent<TextMeshProUGUI>();
            Make("Mechanics").AddComponent<Mechanics>();
            // Left of the zombies' path, on the middle lane.
            Body(Make("Player")).transform.position = new Vector3(-1, 0.075f, 10);
            Button("Top");
            Button("Mid");
            Button("Bottom");
            Make("Canvas").AddComponent<CanvasTouch>();
        });
        Host.AddScene("Stats", () =>
        {
            Make("Camera").AddComponent<AudioSource>();
            Make("InfoText").AddComponent<TextMeshProUGUI>();
            Button("BackButton");
        });
        Host.AddScene("Settings", () =>
        {
            Make("Camera").AddComponent<AudioSource>();
            Button("MusicButton").gameObject.AddComponent<Image>();
            Button("SFXButton").gameObject.AddComponent<Image>();
            Button("DeleteButton");
            Button("PolicyButton");
            Button("BackButton");
        });
        Host.Start(Splash);
        Host.Focus();
    }

    public static void Main()
    {
        Launch();
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            string argument = words.Length > 1 ? words[1] : "";
            switch (words.FirstOrDefault())
            {
                case "tap":
                    GameObject target = GameObject.Find(argument);
                    if (target)
                    {
                        Host.Tap(target);
                    }
                    else
                    {
                        Console.WriteLine("no " + argument);
                    }
                    break;
                case "key" when Enum.TryParse(argument, out KeyCode key):
                    Host.ReleaseKey(key);
                    break;
                case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    Host.Wait(seconds);
                    break;
                case "show":
                    Show();
                    break;
                case "pause":
                    Host.Pause();
                    break;
                case "focus":
                    Host.Focus();
                    break;
                case null:
                    break;
                default:
                    Console.WriteLine("unknown: " + line);
                    break;
            }
        }
        Host.Quit();
    }

    /// <summary>
    /// Prints the scene, then each active object: name, x, y, and its text, sprite and alpha.
    /// </summary>
    static void Show()
    {
        Console.WriteLine(SceneManager.GetActiveScene().name);
        foreach (GameObject shown in Host.Objects.Where(o => o.activeInHierarchy))
        {
            string line = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", shown.name, shown.transform.position.x, shown.transform.position.y);
            TextMeshProUGUI text = shown.GetComponent<TextMeshProUGUI>();
            if (text)
            {
                line += " \"" + text.text + "\"";
            }
            Image image = shown.GetComponent<Image>();
            if (image)
            {
                line += string.Format(CultureInfo.InvariantCulture, " {0} {1}", image.sprite ? image.sprite.name : "-", image.color.a);
            }
            Console.WriteLine(line);
        }
    }

    static GameObject Make(string name)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(0, 0, 10);
        return made;
    }

    /// <summary>
    /// A Buttons with both clips and the Inspector flag of its name, where there is one.
    /// </summary>
    static Buttons Button(string name, GameObject parent = null)
    {
        Buttons buttons = Make(name).AddComponent<Buttons>();
        buttons.transform.parent = parent?.transform;
        buttons.Tap = Tap;
        buttons.Purchase = Purchase;
        typeof(Buttons).GetField(name)?.SetValue(buttons, true);
        return buttons;
    }

    /// <summary>
    /// The player's or a zombie's Player, animated, drawn and boxed so that lanes 1.25 apart don't
    /// touch.
    /// </summary>
    static Player Body(GameObject body)
    {
        Player player = body.AddComponent<Player>();
        player.Anims = body.AddComponent<Animator>();
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1);
        return player;
    }

    static void Sheet(string path, int count)
    {
        string sheet = path.Split('/').Last();
        Host.AddAsset(path, Enumerable.Range(0, count).Select(i => new Sprite { name = sheet + "_" + i }).ToArray());
    }
}
