/*
 * Builds the whole playable scene in code and returns a GameScene whose public fields point at the
 * parts the tests and host act on. Build makes each object through the small helpers below, which
 * place it, give it circle colliders, add its scripts, set their fields and hook their
 * UnityEvents, often to a listener that only writes a log line. The house, the hamlet and the
 * location generators are switched off as prefabs, so the engine leaves them alone until they are
 * cloned. Start of play is chained through events: the end of the world's generation calls both
 * characters' StartGame, and each character's onGameStart moves the scatter targets.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// What the game's scene holds, built in code: the objects, the fields set in the inspector and
// the events wired there. Prefabs are inactive objects, as assets stay outside the running scene.
public class GameScene
{
    public PlyerMovement[] players;
    public Pickable[] items;
    public Offerng altar;
    public QuestItemContainer quest;
    public AnimalInteractor animal;
    public AnimationPlay scarecrow;
    public Timer timer;
    public TextMeshProUGUI timerText;
    public LocationLevelGeneration world;
    public LevelGeneration village;
    public RandomPosition scatter;
    public Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    public static GameScene Build()
    {
        var scene = new GameScene();
        // The two characters get different tags, so a script that checks the tag answers only one
        // of them: in the tests the deer flees Player1 and the scarecrow is hit only by Player2.
        var one = Player("Player1", 1, 1, "Character", CharacterType.Player1);
        var two = Player("Player2", 1, 4, "Player", CharacterType.Player2);
        scene.players = new[] { one, two };
        scene.items = new[]
        {
            Item("Axe", 3, 1, CharacterType.Player1, OfferingType.Tool),
            Item("Apple", 5, 1, CharacterType.Player1, OfferingType.Food),
            Item("Torch", 3, 4, CharacterType.Player2, OfferingType.Tool),
            Item("Key", 5, 4, CharacterType.Player2, OfferingType.Tool),
        };

        var altar = Make("Altar", 7, 1);
        scene.altar = altar.AddComponent<Offerng>();
        scene.altar.acceptingType = OfferingType.Food;
        Log(scene.altar.onSuccessfulOffering, "The offering is accepted");
        // Of the four items only the Apple is Food, the altar's accepting type, and the tests see
        // only it consumed.
        Interactable(altar, 0.5f).onInteraction.AddListener(scene.altar.Interact);

        var keeper = Make("QuestKeeper", 7, 4);
        scene.quest = keeper.AddComponent<QuestItemContainer>();
        scene.quest.requiredItems.AddRange(new[] { "Axe", "Torch", "Key" });
        Log(scene.quest.OnAllItemsInserted, "All quest items are delivered");
        var handing = keeper.AddComponent<PlayerInteraction>();
        handing.questContainer = scene.quest;
        // Interactable hands over the interacting object, while OnInteract wants a Collider2D; on
        // a character from Player, GetComponent finds the 0.4 body, the first collider added.
        Interactable(keeper, 0.5f).onInteraction.AddListener(interactor => handing.OnInteract(interactor.GetComponent<Collider2D>()));

        var deer = Make("Deer", 4, 8);
        scene.animal = deer.AddComponent<AnimalInteractor>();
        scene.animal.movementCollider = Body(deer, 0.3f, false);
        // The wide trigger meets a character's 0.4 body once their centres are under 1.9 apart,
        // and its 1-radius reach trigger under 2.5.
        scene.animal.detectionCollider = Body(deer, 1.5f, true);
        deer.AddComponent<Rigidbody2D>();
        deer.AddComponent<Animator>();
        deer.AddComponent<SpriteRenderer>();

        var scarecrow = Make("Scarecrow", 1, 8);
        Body(scarecrow, 0.5f, false);
        scarecrow.AddComponent<Animator>();
        scene.scarecrow = scarecrow.AddComponent<AnimationPlay>();

        var timer = Make("Timer", 0, 0);
        scene.timerText = timer.AddComponent<TextMeshProUGUI>();
        scene.timer = timer.AddComponent<Timer>();
        // Both fields are private, so Set writes them by name; a name GetField cannot find gives
        // null, and SetValue on it throws.
        Set(scene.timer, "timerText", scene.timerText);
        Set(scene.timer, "remainingTime", 300f);
        Log(scene.timer.konec, "Time is up: game over");

        var house = new GameObject("House");
        house.SetActive(false);
        // The hamlet is itself a generator of 2 houses, kept inactive as a prefab, so the
        // village's spawns draw on a plain house and a hamlet that places houses of its own.
        var hamlet = Houses("Hamlet", 0, new[] { house }, 2);
        hamlet.gameObject.SetActive(false);
        scene.village = Houses("Village", 0, new[] { house, hamlet.gameObject }, 5);

        var shrine = Locations("Shrine", Location("Grove", house));
        // The shrine, a location generator with Grove as its one location, is nested as the
        // world's third location, index 2, beside Farm and Forest.
        scene.world = Locations("World", Location("Farm", house), Location("Forest", house), shrine.gameObject);
        scene.world.gameObject.SetActive(true);
        scene.world.prespawnedObjects.Add(Make("Meadow", 5, 5));
        scene.world.prespawnedObjects[0].transform.parent = scene.world.transform;
        scene.world.onGenerationEnd.AddListener(one.StartGame);
        scene.world.onGenerationEnd.AddListener(two.StartGame);
        scene.world.toggle = true;

        scene.scatter = Make("Scatter", 0, 0).AddComponent<RandomPosition>();
        scene.scatter.xRange = new Vector2(0, 10);
        scene.scatter.yRange = new Vector2(0, 10);
        scene.scatter.targets = new[] { Make("Mushroom", 9, 9).transform };
        // Hooked by both characters, so the scatter runs once for each character's onGameStart.
        one.onGameStart.AddListener(scene.scatter.MoveTargetsToRandomPositions);
        two.onGameStart.AddListener(scene.scatter.MoveTargetsToRandomPositions);

        var reset = Make("ResetButton", 0, 0);
        scene.buttons["reset"] = Button(reset, reset.AddComponent<RessetGame>().ResetLevel);
        var quit = Make("QuitButton", 0, 0);
        scene.buttons["quit"] = Button(quit, quit.AddComponent<QuitingGame>().QuitGame);
        var test = Make("TestButton", 0, 0);
        scene.buttons["test"] = Button(test, test.AddComponent<ButtonTest>().ButtonClicked);
        return scene;
    }

    // A character: a body, a trigger for its reach, and a hold spot above it.
    private static PlyerMovement Player(string name, float x, float y, string tag, CharacterType type)
    {
        var player = Make(name, x, y);
        player.tag = tag;
        Body(player, 0.4f, false);
        // The 1-radius trigger is the reach: with an item's 0.3 circle it overlaps while centres
        // are under 1.3 apart.
        Body(player, 1f, true);
        player.AddComponent<Animator>();
        player.AddComponent<Character>().AllowedCharacterItemType = type;
        var holdSpot = Make("HoldSpot", x, y + 0.6f);
        // Made at world (x, y + 0.6) and then parented; the parent setter keeps world position, so
        // the hold spot rides 0.6 above: a character at (2.2, 1) holds at (2.2, 1.6).
        holdSpot.transform.parent = player.transform;
        player.AddComponent<Inventory>().holdSpot = holdSpot.transform;
        player.AddComponent<Interactor>();
        var movement = player.AddComponent<PlyerMovement>();
        // 3 units a second on each axis: one second along +x takes Player1 from (1, 1) to (4, 1).
        movement.speed = 3;
        return movement;
    }

    private static Pickable Item(string name, float x, float y, CharacterType characterType, OfferingType type)
    {
        var item = Make(name, x, y);
        item.AddComponent<Item>().characterType = characterType;
        var pickable = item.AddComponent<Pickable>();
        pickable.type = type;
        Interactable(item, 0.3f).onInteraction.AddListener(pickable.TryPickup);
        return pickable;
    }

    private static Interactable Interactable(GameObject gameObject, float radius)
    {
        Body(gameObject, radius, false);
        var interactable = gameObject.AddComponent<Interactable>();
        Log(interactable.onHoverStart, gameObject.name + " is in reach");
        Log(interactable.onHoverEnd, gameObject.name + " is out of reach");
        return interactable;
    }

    // A location prefab whose houses stand within 10 of it.
    private static GameObject Location(string name, GameObject house)
    {
        var location = Houses(name, 10, new[] { house }, 4).gameObject;
        location.SetActive(false);
        return location;
    }

    private static LevelGeneration Houses(string name, float falloffDistance, GameObject[] houses, int spawnCount)
    {
        var generator = new GameObject(name).AddComponent<LevelGeneration>();
        generator.objectsToSpawn = houses;
        generator.spawnCount = spawnCount;
        generator.range = 12;
        // Falloff is on only for a positive distance: 10 for each location, off for the village
        // and hamlet, which pass 0.
        generator.falloff = falloffDistance > 0;
        generator.falloffDistance = falloffDistance;
        Log(generator.onGenerationEnd, name + "'s houses are generated");
        return generator;
    }

    // Inactive, as a prefab; the world's object is set active by the caller.
    private static LocationLevelGeneration Locations(string name, params GameObject[] locations)
    {
        var generator = new GameObject(name).AddComponent<LocationLevelGeneration>();
        // Switched off before any frame, so RunFrame, which only reaches active objects, never
        // wakes it as a prefab; Clone wakes the copy.
        generator.gameObject.SetActive(false);
        generator.objectsToSpawn = locations;
        generator.range = 12;
        generator.threshold = 5;
        Log(generator.onGenerationEnd, name + "'s locations are generated");
        return generator;
    }

    private static Button Button(GameObject gameObject, UnityAction onClick)
    {
        var button = gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    private static GameObject Make(string name, float x, float y)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    private static CircleCollider2D Body(GameObject gameObject, float radius, bool trigger)
    {
        var collider = gameObject.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return collider;
    }

    private static void Log(UnityEvent unityEvent, string message) => unityEvent.AddListener(() => Debug.Log(message));

    // A private [SerializeField] field, as the inspector sets it.
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
