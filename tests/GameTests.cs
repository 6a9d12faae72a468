/*
 * Plays the game end to end: each test drives the scene Program.Start builds through
 * Program.Execute commands, then reads positions, component state and console output. The
 * constructor gives every test a fresh run, seeding Random with 1 so random draws repeat, routing
 * Console into a StringWriter and starting the program. Said returns and clears what was written
 * since its last call, so a test can check each phase's output apart. As the expected positions
 * show, move takes a character, an x and y direction and seconds, and a character covers 3 units
 * per second on each axis.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// Each test plays the scene as the start builds it, with the start's commands and the stand-in's frames.
public class GameTests
{
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Read through Program each time, since a reset puts a new scene there.
    /// </summary>
    private GameScene scene => Program.scene;

    public GameTests()
    {
        // a fresh run of the game: the generators' static lists start empty
        LocationLevelGeneration.spawnedList.Clear();
        LevelGeneration.spawnedList.Clear();
        UnityEngine.Random.InitState(1);
        Console.SetOut(output);
        Program.Start();
    }

    private void Play(params string[] commands)
    {
        foreach (var command in commands)
            Program.Execute(command);
    }

    private string Said()
    {
        var said = output.ToString();
        output.GetStringBuilder().Clear();
        return said;
    }

    private static void AssertAt(float x, float y, Component component)
    {
        // Compared to 2 decimals, as positions are sums of 0.02 s float steps.
        Assert.Equal(x, component.transform.position.x, 2);
        Assert.Equal(y, component.transform.position.y, 2);
    }

    private static void AssertApart(float distance, GameObject[] objects)
    {
        foreach (var a in objects)
            foreach (var b in objects.Where(b => b != a))
                Assert.True(Vector3.Distance(a.transform.position, b.transform.position) >= distance);
    }

    private static void AssertWithin(float range, GameObject gameObject)
    {
        Assert.InRange(gameObject.transform.position.x, -range, range);
        Assert.InRange(gameObject.transform.position.y, -range, range);
    }

    [Fact]
    public void MoveWalksAtSpeedAndAnimates()
    {
        var player = scene.players[0];
        var animator = player.GetComponent<Animator>();
        // After wait 4 the world has generated and play has begun; 1 s along +x then takes Player1
        // from (1, 1) to (4, 1), and the stopped walk keeps 1 as the last x input.
        Play("wait 4", "move 1 1 0 1");
        AssertAt(4, 1, player);
        Assert.False(animator.GetBool("IsWalking"));
        Assert.Equal(1, animator.GetFloat("LastInputX"));
        Assert.Equal(0, animator.GetFloat("InputX"));

        player.OnMove(new InputAction.CallbackContext(InputActionPhase.Performed, new Vector2(0, 1)));
        Assert.True(animator.GetBool("IsWalking"));
        Assert.Equal(1, animator.GetFloat("InputY"));
    }

    [Fact]
    public void MoveStopsAtTheMapBounds()
    {
        // From (1, 1) a 1 s move along (-1, -1) would reach (-2, -2) and stops at (0, 0); 5 s
        // along (1, 1) would reach (15, 15) and stops at (10, 10).
        Play("wait 4", "move 1 -1 -1 1");
        AssertAt(0, 0, scene.players[0]);
        Play("move 1 1 1 5");
        AssertAt(10, 10, scene.players[0]);
    }

    [Fact]
    public void WorldPlacesLocationsApartThenTheirHousesOverFrames()
    {
        Assert.Empty(LevelGeneration.spawnedList);
        Play("wait 4");
        Assert.Contains("World's locations are generated", Said());
        Assert.InRange(scene.world.progress, 0.99f, 1);

        var locations = LocationLevelGeneration.spawnedList.Distinct().ToArray();
        Assert.Contains(locations, location => location.name == "Grove(Clone)");
        AssertApart(5, locations);
        var houses = LevelGeneration.spawnedList.ToArray();
        Assert.NotEmpty(houses);
        foreach (var house in houses)
        {
            AssertWithin(12, house);
            // Each house stays within 10 of its location, the falloff distance GameScene.Location
            // gives.
            Assert.True(Vector3.Distance(house.transform.position, house.transform.parent.position) <= 10);
            Assert.All(locations, location => Assert.True(Vector3.Distance(house.transform.position, location.transform.position) >= 2));
        }
        foreach (var location in locations.Except(scene.world.prespawnedObjects))
            AssertWithin(12, location);
    }

    [Fact]
    public void WorldThatCannotPlaceALocationLogsAnErrorAndStartsAgain()
    {
        Play("wait 4");
        // Everything the first run placed, minus the prespawned meadow, kept to check later that
        // it is all destroyed.
        var placed = LocationLevelGeneration.spawnedList.Concat(LevelGeneration.spawnedList).Except(scene.world.prespawnedObjects).ToArray();
        // Raised to 100, the spacing can no longer be met, so the regeneration logs the error.
        scene.world.threshold = 100;
        Play("toggle world", "wait 2.2");
        Assert.Contains("Error: Unable to place all of the locations", Said());
        // == null holds for destroyed objects, so every earlier placement is gone.
        Assert.All(placed, item => Assert.True(item == null));

        scene.world.threshold = 5;
        Play("wait 4");
        var said = Said();
        Assert.Contains("Spawn Objects for Farm(Clone)", said);
        Assert.Contains("World's locations are generated", said);
        Assert.Equal(4, LocationLevelGeneration.spawnedList.Count(location => location.transform.parent == scene.world.transform));
        Assert.All(LocationLevelGeneration.spawnedList.Concat(LevelGeneration.spawnedList), item => Assert.True(item));
    }

    [Fact]
    public void ShrineThatCannotPlaceItsLocationStartsAgainWithoutTheWorldsLocations()
    {
        // Index 2 is the shrine; only its own Grove placement is made impossible, while the
        // world's locations still go in.
        scene.world.objectsToSpawn[2].GetComponent<LocationLevelGeneration>().threshold = 100;
        Play("wait 4");
        Assert.Contains("Error: Unable to place all of the locations", Said());
        Assert.Equal(4, LocationLevelGeneration.spawnedList.Count(location => location.transform.parent == scene.world.transform));
    }

    [Fact]
    public void VillagePlacesHousesAndAHamletPlacesItsOwn()
    {
        Play("wait 4", "toggle village", "wait 1");
        var said = Said();
        Assert.Contains("Village's houses are generated", said);
        var houses = LevelGeneration.spawnedList.Where(house => house.transform.parent == scene.village.transform).ToArray();
        Assert.InRange(houses.Length, 1, 5);
        Assert.Contains("Spawned Objects are " + houses.Length, said);
        Assert.Contains(LevelGeneration.spawnedList, house => house.transform.parent.name == "Hamlet(Clone)");
        Assert.All(houses, house => Assert.True(Vector3.Distance(house.transform.position, scene.village.transform.position) >= 3));
        AssertApart(2, LevelGeneration.spawnedList.ToArray());
    }

    [Fact]
    public void GameStartsWhenTheWorldIsGenerated()
    {
        // Before the world is done a move still happens: 1 s along (1, 1) takes Player1 from (1,
        // 1) to (4, 4).
        Play("wait 1", "move 1 1 1 1");
        AssertAt(4, 4, scene.players[0]);
        Play("wait 3");
        // Once the world's generation ends, Player1 is back at (1, 1) and the mushroom has left
        // (9, 9).
        AssertAt(1, 1, scene.players[0]);
        Assert.NotEqual(new Vector3(9, 9, 0), scene.scatter.targets[0].position);
    }

    [Fact]
    public void ReachHoversTheClosestActiveInteractable()
    {
        // 1.6 s puts Player1 at x = 5.8: the Apple is 0.8 away and the Altar 1.2, both inside
        // reach (1.3 and 1.5), and only the nearer Apple is hovered.
        Play("wait 4", "move 1 1 0 1.6");
        var said = Said();
        Assert.Contains("Axe is out of reach", said);
        Assert.True(said.IndexOf("Apple is in reach") > said.IndexOf("Axe is out of reach"));
        Assert.DoesNotContain("Altar is in reach", said);

        // At x = 6.1 the Altar, 0.9 away, is nearer than the Apple at 1.1, so the hover moves to
        // it.
        Play("move 1 1 0 0.1");
        said = Said();
        Assert.Contains("Apple is out of reach", said);
        Assert.Contains("Altar is in reach", said);
    }

    [Fact]
    public void PickUpTakesTheItemToTheHoldSpot()
    {
        var axe = scene.items[0];
        // 0.4 s puts Player1 at (2.2, 1), 0.8 from the Axe; held, the axe sits at the hold spot
        // 0.6 above and follows the character 3 units up.
        Play("wait 4", "move 1 1 0 0.4", "interact 1");
        Assert.Same(axe, scene.players[0].GetComponent<Inventory>().itemHolding);
        AssertAt(2.2f, 1.6f, axe);
        Assert.False(axe.GetComponent<Interactable>().active);
        Play("move 1 0 1 1");
        AssertAt(2.2f, 4.6f, axe);
    }

    [Fact]
    public void PickUpIsRefusedForAnotherCharactersItemAndWhileHolding()
    {
        var inventory = scene.players[0].GetComponent<Inventory>();
        // Up to (1, 4), then right to (2.2, 4) beside Player2's Torch, which Player1 may not take.
        Play("wait 4", "move 1 0 1 1", "move 1 1 0 0.4", "interact 1");
        Assert.True(inventory.IsEmpty());
        AssertAt(3, 4, scene.items[2]);

        // Down again to take the Axe, then 1 s right to (5.2, 1) by the Apple: the second interact
        // is refused while the Axe is held.
        Play("move 1 0 -1 1", "interact 1", "move 1 1 0 1", "interact 1");
        Assert.Same(scene.items[0], inventory.itemHolding);
        AssertAt(5, 1, scene.items[1]);
        Assert.True(scene.items[1].GetComponent<Interactable>().active);
    }

    [Fact]
    public void PutDownWithNothingInReachLeavesTheItemAtTheCharacter()
    {
        var axe = scene.items[0];
        // 0.5 s up puts the character at (2.2, 2.5) with nothing in reach, so the axe is put down
        // there and unparented, not left at the hold spot.
        Play("wait 4", "move 1 1 0 0.4", "interact 1", "move 1 0 1 0.5", "interact 1");
        Assert.False(scene.players[0].GetComponent<Inventory>().IsHoldingSomething());
        AssertAt(2.2f, 2.5f, axe);
        Assert.Null(axe.transform.parent);
        Play("interact 1");
        Assert.Same(axe, scene.players[0].GetComponent<Inventory>().itemHolding);
    }

    [Fact]
    public void OfferingConsumesTheAcceptedType()
    {
        // 1.4 s reaches x = 5.2, 0.2 from the Apple; 0.5 s more reaches 6.7, 0.3 from the Altar.
        Play("wait 4", "move 1 1 0 1.4", "interact 1");
        Assert.Same(scene.items[1], scene.players[0].GetComponent<Inventory>().itemHolding);
        Play("move 1 1 0 0.5", "interact 1");
        Assert.True(scene.items[1] == null);
        Assert.True(scene.players[0].GetComponent<Inventory>().IsEmpty());
        Assert.Contains("The offering is accepted", Said());
    }

    [Fact]
    public void OfferingOfAnotherTypeStaysHeld()
    {
        Play("wait 4", "move 1 1 0 0.4", "interact 1", "move 1 1 0 1.5", "interact 1");
        Assert.Same(scene.items[0], scene.players[0].GetComponent<Inventory>().itemHolding);
        Assert.DoesNotContain("The offering is accepted", Said());
    }

    [Fact]
    public void QuestKeeperTakesTheHandedItemAndLeavesARefusedOneHeld()
    {
        // Axe in hand, Player1 goes up to (2.2, 4) and right to (6.7, 4), 0.3 from the keeper at
        // (7, 4).
        Play("wait 4", "move 1 1 0 0.4", "interact 1", "move 1 0 1 1", "move 1 1 0 1.5", "interact 1");
        Assert.Equal(new[] { "Axe", null, null }, scene.quest.insertedItems);
        Assert.True(scene.items[0] == null);
        Assert.True(scene.players[0].GetComponent<Inventory>().IsEmpty());

        // Down to (6.7, 1), left to (5.2, 1) for the Apple, back up and right to the keeper, who
        // refuses it.
        Play("move 1 0 -1 1", "move 1 -1 0 0.5", "interact 1", "move 1 0 1 1", "move 1 1 0 0.5", "interact 1");
        Assert.Same(scene.items[1], scene.players[0].GetComponent<Inventory>().itemHolding);
    }

    [Fact]
    public void QuestRefusesOtherAndRepeatedItemsAndEndsWhenAllAreIn()
    {
        // Called directly, with no character: the Apple is not wanted and the second Axe is a
        // repeat.
        scene.quest.TryInsertItem("Apple");
        scene.quest.TryInsertItem("Axe");
        scene.quest.TryInsertItem("Axe");
        Assert.Contains("Item 'Apple' sem nepatří. Odmítnuto.", output.ToString());
        Assert.Contains("Item 'Axe' už byl odevzdán.", output.ToString());
        scene.quest.TryInsertItem("Torch");
        Assert.DoesNotContain("All quest items are delivered", output.ToString());
        scene.quest.TryInsertItem("Key");
        Assert.Equal(new[] { "Axe", "Torch", "Key" }, scene.quest.insertedItems);
        Assert.Contains("All quest items are delivered", output.ToString());
    }

    [Fact]
    public void TimerCountsDownAndEndsTheGameOnce()
    {
        Assert.Equal("04:59", scene.timerText.text);
        // wait 301 runs past the 300 GameScene gives remainingTime; the end message is still
        // written only once.
        Play("wait 301");
        Assert.Equal("00:00", scene.timerText.text);
        Assert.Equal(Color.blue, scene.timerText.color);
        Assert.Single(Said().Split('\n'), line => line.Contains("Time is up: game over"));
    }

    [Fact]
    public void AnimalRunsFromTheCharacterOnly()
    {
        var animator = scene.animal.GetComponent<Animator>();
        // Player2 ends at (4, 7), 1 from the deer and well inside its trigger, yet the deer does
        // not run.
        Play("wait 4", "move 2 1 1 1");
        Assert.False(animator.GetBool("IsRunning"));

        // Player1 goes up to (1, 7) and right to (2.5, 7), 1.8 from the deer, within the 1.9 at
        // which its trigger meets the body.
        Play("move 1 0 1 2", "move 1 1 0 0.5");
        Assert.True(animator.GetBool("IsRunning"));
        Assert.True(scene.animal.GetComponent<SpriteRenderer>().flipX);
        Play("wait 2");
        Assert.False(animator.GetBool("IsRunning"));
        Assert.Equal(5, Vector3.Distance(scene.animal.transform.position, new Vector3(4, 8, 0)), 1);
    }

    [Fact]
    public void ScarecrowIsHitByThePlayerOnly()
    {
        var animator = scene.scarecrow.GetComponent<Animator>();
        // Player1 climbs to (1, 7.9), 0.1 from the scarecrow, without a hit; Player2 climbs from
        // (1, 4) to the same spot and hits it.
        Play("wait 4", "move 1 0 1 2.3");
        Assert.False(animator.GetBool("Hit"));
        Play("move 2 0 1 1.3");
        Assert.True(animator.GetBool("Hit"));
    }

    [Fact]
    public void ScatterMovesEveryTargetWithinRangeOrWarns()
    {
        scene.scatter.targets = scene.items.Select(item => item.transform).ToArray();
        scene.scatter.MoveTargetsToRandomPositions();
        Assert.All(scene.items, item => AssertWithin(10, item.gameObject));
        Assert.All(scene.items, item => Assert.True(item.transform.position.x >= 0 && item.transform.position.y >= 0));

        scene.scatter.targets = new Transform[0];
        scene.scatter.MoveTargetsToRandomPositions();
        Assert.Contains("Warning: No targets assigned!", Said());
    }

    [Fact]
    public void ResetLoadsTheSceneAgainFresh()
    {
        Play("wait 4");
        var old = scene;
        Play("click reset");
        Assert.Contains("GameReset", Said());
        Assert.NotSame(old, scene);
        Assert.True(old.players[0] == null);
        Play("wait 4");
        Assert.Contains("World's locations are generated", Said());
        Assert.All(LocationLevelGeneration.spawnedList.Concat(LevelGeneration.spawnedList), item => Assert.True(item));
    }

    [Fact]
    public void QuitEndsTheProgramAndAMistypedCommandIsAnswered()
    {
        // The move after quit is never carried out, so Player1 stays at (1, 1).
        Console.SetIn(new StringReader("bogus\nclick quit\nmove 1 1 0 1\n"));
        Program.Main();
        var said = Said();
        Assert.Contains("Unknown command: bogus", said);
        Assert.Contains("Game is exiting", said);
        AssertAt(1, 1, scene.players[0]);
    }

    [Fact]
    public void TestButtonPrints()
    {
        Play("click test");
        Assert.Contains("ButtonClicked!", Said());
    }
}
