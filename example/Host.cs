// The game's start, in Unity's place: builds the scenes in code, runs frames, passes on a player's input.
using System;
using System.Linq;
using System.Numerics;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Set through Application.quitting, which the static constructor hooks; Main stops reading
    /// input once it is true, and nothing resets it for the rest of the process.
    /// </summary>
    public static bool quit;

    static Host() => Application.quitting += () => quit = true;

    public static void Main()
    {
        Open();
        // Reads until input ends or the game quits. Blank lines are skipped because Play indexes
        // words[0] and would throw on an empty split.
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            if (line.Trim() != "")
            {
                Console.WriteLine(Play(line));
            }
        }
    }

    public static void Open()
    {
        // Index 0 builds the menu and index 1 the game; Play's drive check relies on the game
        // being build index 1.
        SceneManager.scenes = new() { ("MainMenu", Menu), ("Game", Game) };
        SceneManager.LoadScene(0);
        // One 0.1 s step runs Start on the freshly built objects before any input is played.
        Engine.Step(0.1f);
    }

    // Plays a line of input; returns what the screen shows.
    public static string Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait")
        {
            // The step count is rounded: "wait 3.7" gives 3.7 / 0.1 ≈ 36.9999, which rounds to 37
            // steps, and "wait 0" gives none, so the screen is only read.
            for (int i = 0; i < Math.Round(float.Parse(words[1]) / 0.1); i++)
            {
                Engine.Step(0.1f);
            }
            return Shown();
        }
        if (words[0] == "drive")
        {
            // Drive takes effect only in the game scene while the controller is shown; elsewhere
            // the line just steps one frame. Setting the slider value fires onValueChanged, which
            // Game wired to the bus speed.
            if (SceneManager.GetActiveScene().buildIndex == 1 && GameManager.Instance.controller.activeSelf)
            {
                GameManager.Instance.accelaration.value = float.Parse(words[1]);
            }
        }
        else
        {
            // Any other line is a message name, sent to every object with an optional integer, as
            // in "LevelSelection 3"; a non-integer second word makes int.Parse throw. The scene
            // list is copied first because a handler that loads a scene or makes objects changes
            // it mid-walk.
            var value = words.Length > 1 ? (object)int.Parse(words[1]) : null;
            GameObject.scene.ToList().ForEach(o => o.SendMessage(words[0], value));
        }
        // Each played line gets one 0.1 s step, so its effects (new Starts, triggers, Updates)
        // show before the screen is read.
        Engine.Step(0.1f);
        return Shown();
    }

    static string Shown()
    {
        // The bus exists only in the game scene; there the result starts like "bus z 12.0 speed
        // 10; ".
        var bus = GameObject.scene.Find(o => o.name == "Bus");
        // Only active direct children of a Canvas count, in creation order; nested objects and the
        // canvas itself are left out.
        var shown = GameObject.scene.Where(o => o.activeInHierarchy && o.transform.parent?.gameObject.name == "Canvas");
        return (bus == null ? "" : $"bus z {bus.transform.position.Z:0.0} speed {bus.GetComponent<SplineController>().Speed}; ")
            + "shown: " + string.Join(" ", shown.Select(o => o.name));
    }

    static GameObject Make(string name, GameObject parent, bool shown = true)
    {
        var made = new GameObject(name, parent);
        made.SetActive(shown);
        return made;
    }

    static void Menu()
    {
        var canvas = new GameObject("Canvas");
        var menu = new GameObject("MainMenu").AddComponent<MainMenuScripts>();
        menu.SoundOnBtn = Make("SoundOn", canvas);
        menu.SoundOffBtn = Make("SoundOff", canvas);
        menu.LevelSelectionMenu = Make("LevelSelection", canvas, false);
        menu.LevelButton = Enumerable.Range(0, 9).Select(i => Make("Level" + i, canvas)).ToArray();
        menu.LevelLock = Enumerable.Range(0, 9).Select(i => Make("Lock" + i, canvas)).ToArray();
        menu.loadingObj = Make("Loading", canvas, false);
        menu.Loadingstatus = menu.loadingObj.AddComponent<Image>();
    }

    static void Game()
    {
        // The bus collider has radius 1, so it touches a zone when their centres are nearer than 1
        // plus the zone's radius.
        var bus = new GameObject("Bus") { tag = "Finish" };
        var player = bus.AddComponent<PlayerEnter>();
        player.sc = bus.AddComponent<SplineController>();
        bus.AddComponent<Collider>().radius = 1;
        // The door camera starts disabled under the main one; Camera.main finds the main camera
        // only while it and the bus are active and it is enabled.
        var camera = new GameObject("MainCamera", bus) { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        new GameObject("DoorCamera", camera).AddComponent<Camera>().enabled = false;
        var canvas = new GameObject("Canvas");
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.horn = bus.AddComponent<AudioSource>();
        game.slowDownText = Make("SlowDown", canvas, false);
        game.slowDownText1 = Make("SlowDownWater", canvas, false);
        game.pickButton = Make("DoorOpen", canvas, false);
        game.doorClose = Make("DoorClose", canvas, false);
        game.controller = Make("Controller", canvas);
        game.accelaration = game.controller.AddComponent<Slider>();
        // The slider stub keeps no value, so its only effect is this handler setting the bus
        // speed.
        game.accelaration.onValueChanged += value => player.sc.Speed = value;
        game.GameOverMenu = Make("GameOver", canvas, false);
        game.LevelCompleteMenu = Make("LevelComplete", canvas, false);
        // The nine levels are built hidden and share one bus, and their passengers all target its
        // transform.
        game.lm = Enumerable.Range(0, 9).Select(i => Level(bus.transform)).ToArray();
    }

    // A warning, a stop with three passengers, then a hidden part: a warning and the end.
    static LevelManager Level(Transform bus)
    {
        // The bus starts at the origin facing +Z, and the zones sit on that line: PickUp at z 10
        // with radius 2 is touched while the bus's z is between 7 and 13.
        var road = Make("Road", null, false);
        Zone("PickUp", road, 10, 2);
        Zone("Pick", road, 60, 3);
        // The passengers stand at x 6, so their 0.5-radius colliders reach neither the bus line (6
        // > 1.5) nor the Pick zone (6 > 3.5) until they move.
        foreach (var z in new[] { 58f, 60f, 62f })
        {
            var passenger = new GameObject("Passenger", road);
            passenger.transform.position = new Vector3(6, 0, z);
            passenger.AddComponent<Animator>();
            passenger.AddComponent<Collider>().radius = 0.5f;
            passenger.AddComponent<EnemyScripts>().target = bus;
        }
        // The second stop's zones hang under a hidden parent, so they take part in no contacts
        // until that object is activated.
        var secondStop = Make("SecondStop", road, false);
        Zone("water", secondStop, 70, 2);
        Zone("Respawn", secondStop, 120, 3);
        return new LevelManager { mainObject = road, secondStop = new[] { secondStop } };
    }

    static void Zone(string tag, GameObject road, float z, float radius)
    {
        // Each zone gets its tag as its name and sits at x 0 on the bus's path.
        var zone = new GameObject(tag, road) { tag = tag };
        zone.transform.position = new Vector3(0, 0, z);
        zone.AddComponent<Collider>().radius = radius;
    }
}
