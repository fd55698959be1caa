using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Experimental.Rendering.LWRP;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests
{
    [Fact]
    public void PlayLoadsTheLevelWithBothPlayersAndTheHud()
    {
        Play.Level();
        // One frame runs before the start positions and the HUD text are read.
        Engine.Step();

        Assert.Equal(new Vector2(0, 0), (Vector2)Play.Player(0).transform.position);
        Assert.Equal(new Vector2(2, 0), (Vector2)Play.Player(1).transform.position);
        Assert.Equal("1", Play.Text("Level Text"));
        Assert.Equal("0 / 3", Play.Text("Fails Text"));
    }

    [Fact]
    public void AxesMovePlayersAtTheirSpeedAndTurnTheirAnimation()
    {
        Play.Level();
        PlayerController diagonal = Play.Player(0), straight = Play.Player(1);
        Input.SetAxis("Horizontal_0", 1);
        Input.SetAxis("Vertical_0", 1);
        Input.SetAxis("Horizontal_1", 1);
        Engine.Run(1);

        // Both players move for one second, and each is expected to cover 2.94 units, measured
        // from its start. So a diagonal stick is expected to cover the same distance as a straight
        // one, not more.
        Assert.Equal(2.94f, straight.transform.position.x - 2, 3);
        Assert.Equal(2.94f, Vector3.Distance(diagonal.transform.position, new Vector3(0, 0, 0)), 3);
        // Played only checks that some AudioSource holds a clip with that name, not that the clip
        // is still playing.
        Assert.True(Play.Played("footstep"));

        Input.ResetInputAxes();
        Animator animator = diagonal.GetComponentInChildren<Animator>();
        // Walking left last is expected to flip the animator child with a negative x scale.
        // Walking in +y last makes the scale positive again and sets Direction to Back.
        Play.Walk(0, -0.5f, 0);
        Assert.True(animator.transform.localScale.x < 0);
        Play.Walk(0, 0, 0.5f);
        Assert.True(animator.transform.localScale.x > 0);
        Assert.Equal((float)AnimationComponent.FacingDirection.Back, animator.GetFloat("Direction"));
    }

    [Fact]
    public void CameraFollowsTheMidpointAndZoomsWithinItsLimits()
    {
        Play.Level();
        Camera camera = Object.FindObjectOfType<Camera>();
        // With the players 2 apart, the camera is expected to settle at size 4. After they move
        // apart for 3 seconds it is expected to reach 8. These are the limits the test name refers
        // to.
        Engine.Run(0.5f);
        Assert.Equal(4f, camera.orthographicSize, 3);

        Input.SetAxis("Horizontal_0", -1);
        Input.SetAxis("Horizontal_1", 1);
        Engine.Run(3);
        Assert.Equal(8f, camera.orthographicSize, 3);
        // The camera's x is expected to track the midpoint of the two players' x positions.
        Assert.Equal((Play.Player(0).transform.position.x + Play.Player(1).transform.position.x) / 2, camera.transform.position.x, 3);
    }

    [Fact]
    public void RandomEventsStartUpToTheLevelsMaximum()
    {
        GameManager gameManager = Play.Level();
        Engine.Run(1);
        // With the seed of 7, one ghost is expected to be visible within the first second.
        Assert.Equal(1, Play.Ghosts);

        Engine.Run(44);
        // After 45 seconds in all, the visible ghosts are expected to number one more than
        // GetMaxEvents(1), and no further event may start.
        Assert.Equal(1 + gameManager.Settings.GetMaxEvents(1), Play.Ghosts);
        Assert.False(gameManager.CanStartGhostEvent);
    }

    [Fact]
    public void LightSwitchTogglesTheBulbAndMayBreakIt()
    {
        GameManager gameManager = Play.Level();
        LightBulb bulb = Object.FindObjectOfType<LightBulb>().SetFields("m_BreakChance", 0f);
        Light2D light = bulb.GetComponentInChildren<Light2D>();
        SpriteRenderer switchSprite = Play.Find<SpriteRenderer>("Light Switch");
        // Walking 1.8 down brings player 0 to the light switch. The break chance was set to 0
        // above, so these first presses only toggle the light.
        Play.Walk(0, -1.8f, 0);
        Play.Press("Interact_0");
        Assert.False(light.enabled);
        Assert.Equal("switch on", switchSprite.sprite.name);
        Play.Press("Interact_0");
        Assert.True(light.enabled);
        Assert.Equal("switch off", switchSprite.sprite.name);

        // With one event allowed and a break chance of 1, the next press breaks the bulb. The
        // light stays off, a second ghost shows, and no other event may start.
        gameManager.Settings.SetFields("m_MaxEvents", new[] { 1 });
        bulb.SetFields("m_BreakChance", 1f);
        Play.Press("Interact_0");
        Assert.False(light.enabled);
        Assert.Equal("broken bulb", bulb.GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Equal(2, Play.Ghosts);
        Assert.False(gameManager.CanStartGhostEvent);
    }

    [Fact]
    public void TurningTheStickThroughEveryBandRepairsTheBulb()
    {
        // Lowering the score threshold to 2 lets this single repair raise the level to 2.
        Play.Level().Settings.SetFields("m_ScoreThreshold", new[] { 2 });
        LightBulb bulb = Object.FindObjectOfType<LightBulb>();
        PlayerController player = Play.Player(0);
        // Break starts the bulb's event directly, so this test does not depend on the random break
        // chance.
        Play.Walk(0, -3, 1.8f);
        Play.Break(bulb);
        Play.Press("Interact_0");
        Assert.True(player.StickRotationSprite.activeSelf);

        // The first sequence visits the eight compass directions and is expected only to hold the
        // player in the repair. The second adds positions at y ±0.3 beside each horizontal
        // direction, ten in all. It is expected to finish the repair: the player is enabled again,
        // the prompt is hidden and the bulb sprite is back.
        Turn((1, 0), (1, 1), (0, 1), (-1, 1), (-1, 0), (-1, -1), (0, -1), (1, -1), (1, 0));
        Assert.False(player.enabled);
        Turn((1, 0.3f), (1, 1), (0, 1), (-1, 1), (-1, 0.3f), (-1, -0.3f), (-1, -1), (0, -1), (1, -1), (1, -0.3f));
        Assert.True(player.enabled);
        Assert.False(player.StickRotationSprite.activeSelf);
        Assert.Equal("bulb", bulb.GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Equal("2", Play.Text("Level Text"));
    }

    /// <summary>
    /// Each stick position is held for 0.04 seconds of frames before the next is set, so the points
    /// are visited in the order given.
    /// </summary>
    static void Turn(params (float x, float y)[] stick)
    {
        foreach ((float x, float y) in stick)
        {
            Input.SetAxis("RotationX_0", x);
            Input.SetAxis("RotationY_0", y);
            Engine.Run(0.04f);
        }
    }

    [Fact]
    public void MashingFasterThanTheDepleteDelayRepairsTheToiletAndTheDoor()
    {
        Play.Level();
        PlayerController player = Play.Player(1);
        Play.Walk(1, 0, 2.94f);
        Play.Break(Play.Find<Toilet>("Toilet"));
        // Presses 0.6 seconds apart are expected to keep player 1 busy without finishing the
        // repair. The eight presses on consecutive frames below then finish it and open the
        // toilet.
        for (int i = 0; i < 6; i++)
        {
            Play.Press("Interact_1");
            Engine.Run(0.6f);
        }
        Assert.False(player.enabled);
        Play.Press("Interact_1", 8);
        Assert.True(player.enabled);
        Assert.True(Play.Find<SpriteRenderer>("Toilet Open").gameObject.activeSelf);

        Door door = Object.FindObjectOfType<Door>();
        BoxCollider2D collider = door.GetComponent<BoxCollider2D>();
        // This walk brings player 1 to the door, whose collider is off until Break enables it.
        // Nine presses repair the door and turn the collider off again.
        Play.Walk(1, 3, 0.01f);
        Assert.False(collider.enabled);
        Play.Break(door);
        Assert.True(collider.enabled);
        Play.Press("Interact_1", 9);
        Assert.False(collider.enabled);
        Assert.True(player.enabled);
    }

    [Fact]
    public void ARepairerFromTheDispenserDroppedOnTheBrokenCellRepairsIt()
    {
        GameManager gameManager = Play.Level();
        gameManager.Settings.SetFields("m_MaxEvents", new[] { 1 });
        Tilemap collision = Play.Find<Tilemap>("Collision");
        Engine.Step();
        FloorBreaker breaker = Object.FindObjectOfType<FloorBreaker>();
        // TakeFreeCells claims cells from BrokenTile until GetRandom fails, and returns every cell
        // it took.
        List<Vector3Int> TakeFreeCells()
        {
            var cells = new List<Vector3Int>();
            while (BrokenTile.GetRandom(out Vector3Int pos))
            {
                cells.Add(pos);
            }
            return cells;
        }
        List<Vector3Int> free = TakeFreeCells();
        // With no free cells, this Break breaks no tile and an event slot stays open. After the
        // cells are released, the second Break breaks exactly one of the cells x = 1..3 at y = -5.
        Play.Break(breaker);
        Assert.True(gameManager.CanStartGhostEvent);
        free.ForEach(BrokenTile.Release);
        Play.Break(breaker);
        // Single throws if no cell or more than one cell holds a tile, so this also checks that
        // exactly one cell broke.
        int cell = Enumerable.Range(1, 3).Single(x => collision.GetTile(new Vector3Int(x, -5, 0)) != null);

        Play.Walk(1, 2.8f, -2);
        Play.Walk(1, 0.01f, 0);
        Play.Press("Interact_1");
        FloorRepairer repairer = Object.FindObjectOfType<FloorRepairer>();
        // Dropping the repairer on the broken cell with Grab is expected to clear the tile and
        // deactivate the repairer.
        Play.Walk(1, cell - 5.5f, -2.5f);
        Play.Press("Grab_1");
        Assert.Null(collision.GetTile(new Vector3Int(cell, -5, 0)));
        Assert.False(repairer.gameObject.activeSelf);
        // The repaired cell goes back to the free supply: draining again yields as many cells as
        // before. The cells are then released so later steps can use them.
        Assert.Equal(free.Count, TakeFreeCells().Count);
        free.ForEach(BrokenTile.Release);

        Play.Walk(1, 0, 2.5f);
        Play.Walk(1, 5.5f - cell, 0);
        Play.Press("Interact_1");
        // The first press at the dispenser hands back the deactivated repairer rather than a new
        // one. Three more presses leave two repairers in the scene.
        Assert.Same(repairer, Object.FindObjectOfType<FloorRepairer>());
        Play.Press("Interact_1", 3);
        Assert.Equal(2, Object.FindObjectsOfType<FloorRepairer>().Length);

        Play.Walk(0, 6, -1.02f);
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured during player 0's two presses, so any logged exception fails
        // the test.
        Console.SetOut(log);
        Play.Press("Interact_0", 2);
        // Output is restored before the assertions, so a failing Assert does not leave Console
        // redirected.
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", log.ToString());
        // One joint per player is expected, listed with player 0's body first.
        Assert.Equal(new[] { Play.Player(0).RigidbodyComponent, Play.Player(1).RigidbodyComponent },
            Object.FindObjectsOfType<FixedJoint2D>().Select(joint => joint.connectedBody));
    }

    [Fact]
    public void GeneratorSwitchesInTheRightOrderTurnItsLightsGreen()
    {
        Play.Level();
        Engine.Step();
        // Reflection reads the generator's private m_Sequence, the order in which the switches
        // must be used.
        var order = (List<byte>)typeof(PowerGenerator).GetField("m_Sequence", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<PowerGenerator>());
        Light2D[] lights = Enumerable.Range(0, 4).Select(i => Play.Find<Light2D>("Feedback Light " + i)).ToArray();
        float at = 0;
        // Switches stand 1.5 apart from x = -9, and at holds player 0's current offset, so each
        // call walks only the difference. For example, from at = 0, Switch(2) walks -6 and sets at
        // to -6; Switch(3) then walks 1.5. The 0.01 step down makes the player face the switch.
        void Switch(int id)
        {
            Play.Walk(0, -9 + 1.5f * id - at, 0);
            at = -9 + 1.5f * id;
            Play.Walk(0, 0, -0.01f);
            Play.Press("Interact_0");
        }
        Play.Walk(0, 0, -2);

        Switch(order[0]);
        Assert.Equal(Color.yellow, lights[order[0]].color);
        // Going from order[0] straight to order[2] skips a step. All four lights are expected to
        // turn red, and 1.1 seconds later to be off.
        Switch(order[2]);
        Assert.All(lights, light => Assert.Equal(Color.red, light.color));
        Engine.Run(1.1f);
        Assert.All(lights, light => Assert.False(light.enabled));

        // The ForEach runs over a copy of m_Sequence.
        order.ToList().ForEach(id => Switch(id));
        Assert.All(lights, light => Assert.Equal(Color.green, light.color));
        // Play continues until Time.time reaches 31, the span EndGame waits for a fail, and no
        // fail is expected.
        Engine.Run(31 - Time.time);
        Assert.Equal("0 / 3", Play.Text("Fails Text"));
    }

    [Fact]
    public void PointsPastTheThresholdCarryOverIntoTheNextLevel()
    {
        // With events lasting only 1 second, one event is expected to fail during the walk and the
        // 0.2 seconds after it.
        Play.Level().Settings.SetFields("m_ScoreThreshold", new[] { 3 }, "m_ScoreThresholdFactor", 0f, "m_EventDuration", new[] { 1f });
        Play.Walk(1, 0, 2.94f);
        Engine.Run(0.2f);
        Assert.Equal("1 / 3", Play.Text("Fails Text"));

        // Three repairs of nine presses each are expected to raise the level to 3, reset the fails
        // to 0 of 5, set Popup on the Level Up animator and play the level up clip.
        for (int repairs = 0; repairs < 3; repairs++)
        {
            Play.Break(Play.Find<Toilet>("Toilet"));
            Play.Press("Interact_1", 9);
        }
        Assert.Equal("3", Play.Text("Level Text"));
        Assert.Equal("0 / 5", Play.Text("Fails Text"));
        Assert.True(Play.Find<Animator>("Level Up").GetBool("Popup"));
        Assert.True(Play.Played("level up"));
    }

    [Fact]
    public void UnrepairedEventsFailOnceAndTheThresholdEndsTheGame()
    {
        GameManager gameManager = Play.Level();
        // After 37 seconds with nothing repaired, exactly one fail is expected.
        Engine.Run(37);
        Assert.Equal("1 / 3", Play.Text("Fails Text"));

        gameManager.Settings.SetFields("m_FailThreshold", new[] { 2 });
        // With the fail threshold at 2, the next fail ends the game: the panel shows, TryAgain has
        // the focus and player 0 is disabled.
        Engine.Run(6);
        Assert.True(Play.Find<Transform>("Game Over Panel").gameObject.activeSelf);
        Assert.Equal("TryAgain", Button.selected.name);
        PlayerController player = Play.Player(0);
        Assert.False(player.enabled);

        int ghosts = Play.Ghosts;
        // After the game ends, 20 seconds of input are expected neither to move player 0 nor to
        // show another ghost.
        Input.SetAxis("Horizontal_0", 1);
        Engine.Run(20);
        Assert.Equal(0f, player.transform.position.x);
        Assert.Equal(ghosts, Play.Ghosts);
    }

    [Fact]
    public void TryAgainReloadsTheLevelMainMenuLeavesAndQuitQuits()
    {
        GameManager first = Play.Level();
        // Clicking TryAgain is expected to fail while the game is still running.
        Assert.False(Host.Click("TryAgain"));
        EndGame(first);
        // TryAgain reloads the level: a new GameManager, fails back at 0 / 3 and no buttons left
        // in the scene.
        Assert.True(Host.Click("TryAgain"));
        Engine.Step();
        Assert.NotSame(first, Object.FindObjectOfType<GameManager>());
        Assert.Equal("0 / 3", Play.Text("Fails Text"));
        Assert.Empty(Object.FindObjectsOfType<Button>());

        EndGame(Object.FindObjectOfType<GameManager>());
        Assert.True(Play.Played("game over"));
        Assert.True(Host.Click("MainMenu"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Host.Click("Quit"));
        Assert.True(Application.quitRequested);
    }

    /// <summary>
    /// A fail threshold of 1 and 31 seconds of play let the first unrepaired event fail and end the
    /// game.
    /// </summary>
    static void EndGame(GameManager gameManager)
    {
        gameManager.Settings.SetFields("m_FailThreshold", new[] { 1 });
        Engine.Run(31);
    }
}
