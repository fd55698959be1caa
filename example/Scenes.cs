// The engine's part for the game's scenes: builds each in code, wired as the scripts expect, with
// named blank sprites for art and silent clips for sound.
using UnityEngine;
using UnityEngine.Experimental.Rendering.LWRP;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using TMPro;

public static class Scenes
{
    public const int PlayerLayer = 8;

    public static void Register()
    {
        SceneManager.AddScene(0, "Main Menu Temporary", BuildMenu);
        SceneManager.AddScene(1, "Level", BuildLevel);
    }

    static void BuildMenu()
    {
        SceneLoader loader = Obj("Play", 0, 1).AddComponent<SceneLoader>();
        loader.gameObject.AddComponent<Button>().onClick.AddListener(() => loader.NextLevelButton(1));
        Quit quit = Obj("Quit", 0, -1).AddComponent<Quit>();
        quit.gameObject.AddComponent<Button>().onClick.AddListener(quit.quit);
    }

    static void BuildLevel()
    {
        // First, since Starts run in creation order and PowerGenerator's Start reads the level.
        GameManager gameManager = Obj("Game Manager", 0, 0).AddComponent<GameManager>();
        gameManager.SetFields(
            "m_Settings", Asset<GameSettings>("Game Settings").SetFields(
                "m_MaxEvents", new[] { 2, 3, 4 }, "m_MaxEventsFactor", 1f,
                "m_FailThreshold", new[] { 3, 4, 5 }, "m_FailThresholdFactor", 1f,
                "m_ScoreThreshold", new[] { 6, 9, 12 }, "m_ScoreThresholdFactor", 2f,
                "m_RandomEventTimes", new[] { new Vector2(8, 12), new Vector2(6, 10), new Vector2(5, 8) },
                "m_EventDuration", new[] { 30f, 25f, 20f }),
            "m_PlayerPrefabs", new[] { Player(0), Player(1) },
            "m_PlayerSpawnPoints", new[] { Obj("Spawn 0", 0, 0).transform, Obj("Spawn 1", 2, 0).transform });

        GameObject camera = Obj("Main Camera", 1, 0);
        camera.transform.position = new Vector3(1, 0, -10);
        Add<Camera>(camera, "orthographicSize", 5f);
        Add<CameraController>(camera, "m_MinSize", 4f, "m_MaxSize", 8f);

        GameObject grid = Obj("Grid", 0, 0);
        grid.AddComponent<Grid>();
        grid.AddComponent<GridProvider>();
        Tilemap floor = Obj("Floor", 0, 0, grid).AddComponent<Tilemap>();
        BrokenTile breakable = Asset<BrokenTile>("breakable floor");
        for (int x = 1; x <= 3; x++)
        {
            floor.SetTile(new Vector3Int(x, -5, 0), breakable);
        }
        Add<FloorBreaker>(Obj("Floor Breaker", 0, 0), "m_CollisionTilemap", Obj("Collision", 0, 0, grid).AddComponent<Tilemap>(),
            "m_BrokenFloorTile", Asset<Tile>("broken floor"), "m_Points", 3);

        GameObject repairer = Obj("Floor Repairer", 0, 0, null, false);
        repairer.AddComponent<Rigidbody2D>();
        repairer.AddComponent<FixedJoint2D>().enabled = false;
        Add<BoxCollider2D>(repairer, "size", new Vector2(0.5f, 0.5f));
        Add<SpriteRenderer>(repairer, "sprite", Art("floor repairer"));
        GameObject dispenser = Obj("Repairer Dispenser", 6, -2);
        dispenser.AddComponent<BoxCollider2D>();
        Add<FloorRepairerDispenser>(dispenser, "m_MaxInstances", 2, "m_RepairerPrefab", Add<FloorRepairer>(repairer, "m_RepairSfx", Sfx("repair", 0.5f)));

        GameObject ghost = Obj("Ghost", 0, 0, null, false);
        ghost.AddComponent<Animator>();
        GameObject ghostSprite = Obj("Ghost Sprite", 0, 0, ghost, false);
        Add<SpriteRenderer>(ghostSprite, "sprite", Art("ghost"));
        Add<GhostSpawner>(Obj("Ghost Spawner", 0, 0), "m_GhostPrefab", Add<GhostFeedback>(ghost, "m_SpriteObj", ghostSprite, "m_SpawnSfx", Sfx("boo", 1f)));

        GameObject bulb = Obj("Light Bulb", -3, 3);
        bulb.AddComponent<BoxCollider2D>();
        Obj("Bulb Light", -3, 3, bulb).AddComponent<Light2D>();
        Sprite bulbSprite = Art("bulb");
        Add<SpriteRenderer>(Obj("Bulb Sprite", -3, 3, bulb), "sprite", bulbSprite);
        Add<LightBulb>(bulb, "m_BreakChance", 0.25f, "m_ScrewSound", Sfx("screw", 0.5f), "m_NormalSprite", bulbSprite, "m_BrokenSprite", Art("broken bulb"), "m_Points", 2);
        Switch("Light Switch", -3, 0, 0, bulb);

        Breakable<Toilet>("Toilet", 2, 4, 2);
        Breakable<Door>("Door", 5, 4, 2).GetComponent<BoxCollider2D>().enabled = false;

        GameObject generator = Obj("Power Generator", -6.75f, -1);
        Add<AudioSource>(generator, "clip", new AudioClip { name = "generator hum", length = 3f });
        var lights = new Light2D[4];
        for (byte i = 0; i < 4; i++)
        {
            lights[i] = Obj("Feedback Light " + i, -9 + 1.5f * i, -2, generator).AddComponent<Light2D>();
            Switch("Generator Switch " + i, -9 + 1.5f * i, -3, i, generator);
        }
        Add<PowerGenerator>(generator, "m_FeedbackLights", lights, "m_Points", 3);

        GameObject hud = Obj("HUD", 0, 0);
        UIManager ui = hud.AddComponent<UIManager>();
        GameObject panel = Obj("Game Over Panel", 0, 0, hud, false);
        Button tryAgain = Obj("TryAgain", 0, 0, panel).AddComponent<Button>();
        tryAgain.onClick.AddListener(ui.ReloadScene);
        Obj("MainMenu", 0, -1, panel).AddComponent<Button>().onClick.AddListener(ui.LoadMainMenu);
        ui.SetFields("m_LevelText", Obj("Level Text", -8, 5, hud).AddComponent<TextMeshProUGUI>(), "m_FailsText", Obj("Fails Text", 8, 5, hud).AddComponent<TextMeshProUGUI>(),
            "m_LevelUpAnimator", Obj("Level Up", 0, 4, hud).AddComponent<Animator>(), "m_GameOverPanel", panel, "m_TryAgainButton", tryAgain);

        Add<EventSounds>(Obj("Event Sounds", 0, 0), "m_FailSfx", Sfx("fail", 1f), "m_GameOverSfx", Sfx("game over", 2f), "m_LevelUpSfx", Sfx("level up", 1.5f));
    }

    static PlayerController Player(int index)
    {
        GameObject player = Obj("Player " + index, 0, 0, null, false);
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody2D>();
        Add<BoxCollider2D>(player, "size", new Vector2(0.8f, 0.8f));
        Obj("Player Animator", 0, 0, player).AddComponent<Animator>();
        GameObject stick = Obj("Stick Rotation Prompt", 0, 1, player, false);
        Add<SpriteRenderer>(stick, "sprite", Art("turn the stick"));
        GameObject mash = Obj("Button Mash Prompt", 0, 1, player, false);
        Add<SpriteRenderer>(mash, "sprite", Art("mash the button"));
        player.AddComponent<AnimationComponent>();
        Add<SoundComponent>(player, "m_StepInterval", 0.4f, "m_FootstepsSoundEffect", Sfx("footstep", 0.2f), "m_DragInterval", 0.5f, "m_DragSoundEffect", Sfx("drag", 0.3f));
        return Add<PlayerController>(player, "m_MovementSpeed", 3f, "m_InteractionBoxSize", new Vector2(1, 1),
            "m_InteractionMask", (LayerMask)~(1 << PlayerLayer), "m_StickRotationSprite", stick, "m_ButtonMashSprite", mash);
    }

    static void Switch(string name, float x, float y, byte id, GameObject linked)
    {
        GameObject go = Obj(name, x, y);
        Sprite off = Art("switch off");
        Add<SpriteRenderer>(go, "sprite", off);
        Add<BoxCollider2D>(go, "size", new Vector2(0.8f, 0.8f));
        Add<Switch>(go, "m_SwitchId", id, "m_LinkedObject", linked, "m_InteractionSound", Sfx("click", 0.2f), "m_Sprites", new[] { off, Art("switch on") });
    }

    static T Breakable<T>(string name, float x, float y, int points) where T : Toilet
    {
        GameObject go = Obj(name, x, y);
        go.AddComponent<BoxCollider2D>();
        Add<AudioSource>(go, "clip", new AudioClip { name = name.ToLower() + " rattle", length = 2f });
        GameObject open = Obj(name + " Open", x, y, go);
        Add<SpriteRenderer>(open, "sprite", Art(name.ToLower() + " open"));
        GameObject closed = Obj(name + " Closed", x, y, go, false);
        Add<SpriteRenderer>(closed, "sprite", Art(name.ToLower() + " closed"));
        return Add<T>(go, "m_RequiredButtonHits", 5, "m_ButtonHitDepleteDelay", 0.5f, "m_OpenSprite", open, "m_ClosedSprite", closed, "m_Points", points);
    }

    static GameObject Obj(string name, float x, float y, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component => go.AddComponent<T>().SetFields(fields);

    static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static SoundEffect Sfx(string name, float length) => Asset<SoundEffect>(name).SetFields("m_Clips", new[] { new AudioClip { name = name, length = length } },
        "m_MinPitch", 0.9f, "m_MaxPitch", 1.1f, "m_MinVolume", 0.8f, "m_MaxVolume", 1f);
}
