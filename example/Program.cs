/*
 * Reads console lines and turns each one into a call on the built scene: held movement input, an
 * interact press, a button click, or a flipped world or village toggle. After each command it
 * prints a status snapshot. The static constructor hooks sceneLoaded, so every LoadScene call,
 * including ones made by game code, replaces scene. It also hooks quitting, so Application.Quit
 * stops the read loop once the current command's status is printed. Start must run before Execute
 * or Status, because scene is only set by a load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

// The start: loads the game's scene on the Unity stand-in, then delivers typed commands as the
// Input System, the UI and the inspector would, running the frames each one takes.
public static class Program
{
    public const string Usage = "commands: move <1|2> <x> <y> <seconds> | interact <1|2> | click <reset|quit|test> | wait <seconds> | toggle <world|village>";
    public static GameScene scene;
    public static bool quit;

    static Program()
    {
        // Each load builds a new GameScene, so earlier references to players or buttons go stale
        // after a reload.
        SceneManager.sceneLoaded += (loaded, mode) => scene = GameScene.Build();
        Application.quitting += () => quit = true;
    }

    public static void Main()
    {
        Start();
        Console.WriteLine(Usage);
        Console.WriteLine(Status());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
            Console.WriteLine(Status());
        }
    }

    // Unity loads the first scene and runs a frame before any input.
    public static void Start()
    {
        quit = false;
        SceneManager.LoadScene(0);
        Engine.RunFrame();
    }

    public static void Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // A blank line leaves words empty, so this throws IndexOutOfRangeException and is
            // reported as an unknown command.
            switch (words[0])
            {
                case "move":
                    // The player number is 1-based, so "move 1 ..." selects element 0; a
                    // non-numeric argument throws FormatException before any input is sent.
                    var movement = scene.players[int.Parse(words[1]) - 1];
                    var direction = new Vector2(Number(words[2]), Number(words[3]));
                    float seconds = Number(words[4]);
                    movement.OnMove(new InputAction.CallbackContext(InputActionPhase.Performed, direction));
                    // The direction stays pressed for the whole span, then a Canceled zero vector
                    // releases it so the player stops. Move and wait return early because they
                    // already ran their frames.
                    Frames(seconds);
                    movement.OnMove(new InputAction.CallbackContext(InputActionPhase.Canceled, new Vector2(0, 0)));
                    return;
                case "wait":
                    Frames(Number(words[1]));
                    return;
                case "interact":
                    // Only a Performed phase is sent; no release follows.
                    scene.players[int.Parse(words[1]) - 1].GetComponent<Interactor>().Interact(new InputAction.CallbackContext(InputActionPhase.Performed));
                    break;
                case "click":
                    scene.buttons[words[1]].onClick.Invoke();
                    break;
                case "toggle" when words[1] == "world":
                    scene.world.toggle = !scene.world.toggle;
                    break;
                case "toggle" when words[1] == "village":
                    scene.village.toggle = !scene.village.toggle;
                    break;
                default:
                    // An unknown verb or a toggle target other than world or village lands here.
                    throw new FormatException();
            }
            Engine.RunFrame();
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
        {
            Console.WriteLine("Unknown command: " + line + " (" + Usage + ")");
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same in every locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static void Frames(float seconds)
    {
        // The frame count is seconds divided by deltaTime, rounded half to even. If deltaTime were
        // 0.02, then 1 second gives 50 frames, but 0.01 seconds gives 0.5, which rounds to 0
        // frames.
        for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
            Engine.RunFrame();
    }

    // What a player sees: the timer, the world, the quest, where everyone stands, what they hold, the animations.
    public static string Status()
    {
        // Prespawned world objects are left out, so only generated locations count. The Where
        // filter uses Unity's bool test to drop destroyed objects before counting.
        var locations = LocationLevelGeneration.spawnedList.Except(scene.world.prespawnedObjects);
        var lines = new List<string>
        {
            "timer " + scene.timerText.text + " | locations " + locations.Where(o => o).Distinct().Count()
                + " | houses " + LevelGeneration.spawnedList.Count(o => o)
                + " | quest " + string.Join(",", scene.quest.insertedItems.Select(item => item ?? "-")),
        };
        foreach (var player in scene.players)
        {
            var holding = player.GetComponent<Inventory>().itemHolding;
            lines.Add(player.name + " at " + (Vector2)player.transform.position + " holds " + (holding ? holding.name : "nothing"));
        }
        // Destroyed items are filtered out, but scatter targets are appended unfiltered.
        var things = scene.items.Where(item => item).Select(item => item.transform).Concat(scene.scatter.targets);
        lines.Add("items: " + string.Join(", ", things.Select(thing => thing.name + " " + (Vector2)thing.position)));
        lines.Add(scene.animal.name + " at " + (Vector2)scene.animal.transform.position
            + " running " + scene.animal.GetComponent<Animator>().GetBool("IsRunning")
            + " flipX " + scene.animal.GetComponent<SpriteRenderer>().flipX
            + " | Scarecrow hit " + scene.scarecrow.GetComponent<Animator>().GetBool("Hit"));
        return string.Join(Environment.NewLine, lines);
    }
}
