using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes in build order, composed in code in place of scene files: only the objects that the scripts look up
/// by name or are wired to, with the field values a scene would set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer of the walls, doors, gate and switch bar; the boss's visibility mask is 1 &lt;&lt; 8 =
    /// 256.
    /// </summary>
    public const int WallLayer = 8;

    public static void Register()
    {
        // Registration order is build order: Boot is 0, which Main loads first, MainMenu is 1, the
        // levels start at 2, and DummyScene comes last.
        SceneManager.AddScene("Boot", Boot);
        SceneManager.AddScene("MainMenu", MainMenu);
        for (int i = 0; i < MainMenuController.levels.Length; i++) {
            // A copy per pass, since the lambdas run later; capturing i would give every one of
            // them levels.Length.
            int level = i;
            SceneManager.AddScene(MainMenuController.levels[i], () => Level(level));
        }
        SceneManager.AddScene("DummyScene", () => new GameObject("ReverseScene").AddComponent<ReverseSceneActivate>());
    }

    static void Boot() {
        GameObject boot = new GameObject("StaticGameObject");
        boot.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/music");
        boot.AddComponent<StaticGameObject>();
    }

    static void MainMenu() {
        GameObject menu = new GameObject("MenuCanvas"), select = new GameObject("SelectLevelCanvas");
        new GameObject("CreditsCanvas");
        // Music and Sound each get a child called Text that holds the label.
        Label(Make("Text", 0, 1, Make("Music", 0, 1, menu)), "Music");
        Label(Make("Text", 0, 0, Make("Sound", 0, 0, menu)), "Sound");

        GameObject controller = new GameObject("MenuController");
        MainMenuController main = controller.AddComponent<MainMenuController>();
        main.buttonSounds = Sound(controller, "click");
        main.scores = new Text[MainMenuController.levels.Length];
        for (int i = 0; i < main.scores.Length; i++) {
            // One button per level, named after it and stacked one unit lower each time; scores[i]
            // is the Score label of the button for levels[i].
            GameObject button = Make(MainMenuController.levels[i], 0, -i, select);
            button.AddComponent<Image>();
            main.scores[i] = Label(Make("Score", 1, 0, button), "0");
        }
    }

    // The player starts at (0, 0) in a hall. East: food, the green trigger and door, then the portal.
    // West: the green key, the red trigger and gate, then the boss's room. North: the red key. South: the switch and its bar.
    static void Level(int level) {
        // The overlay comes before the player, so its script starts before Controls hides it.
        GameObject pause = new GameObject("PauseOverlay");
        pause.AddComponent<PauseMenuControlls>();
        foreach (string name in new[] { "Resume", "DeathMessage", "Music", "Sound" }) {
            Label(Make(name, 0, 0, pause), name);
        }
        Hud("HasGreenKey");
        Hud("HasRedKey");
        Hud("Warning").gameObject.AddComponent<Warning>();

        GameObject player = Cell("Player", 1500, 0, 0, DangerStates.FIGHT);
        player.tag = "Player";
        player.AddComponent<Inventory>();
        player.AddComponent<Controls>();
        // Set after the parent, so the camera sits 10 units behind the player and follows it.
        GameObject camera = Make("Main Camera", 0, 0, player);
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraPosition>();

        GameObject particles = Engine.Prefab(new GameObject("Particles"));
        particles.AddComponent<AutoRemove>().TimeToLive = 50;
        GameObject roamer = Enemy("Enemy", particles), chaser = Enemy("Chaser", particles);
        roamer.AddComponent<AI>();
        chaser.AddComponent<EnemyAIVariant>().playerDistFlee = 4;
        new GameObject("Game").AddComponent<SpawnEnemies>().enemy = new[] { Engine.Prefab(roamer), Engine.Prefab(chaser) };

        // Background, outer walls and the pathfinding grid all span x -21..21 and y -13..13, which
        // is 42 by 26.
        Make("BG", 0, 0, null, 42, 26).AddComponent<SpriteRenderer>();
        Wall(-21, -13, 21, -12);
        Wall(-21, 12, 21, 13);
        Wall(-21, -12, -20, 12);
        Wall(20, -12, 21, 12);
        // The inner walls at x -11..-10 and 10..11 leave gaps at y -2..2, which the red gate and
        // the green door close.
        Wall(-11, -12, -10, -2);
        Wall(-11, 2, -10, 12);
        Wall(10, -12, 11, -2);
        Wall(10, 2, 11, 12);
        Pathfinder2D grid = new GameObject("Pathfinder").AddComponent<Pathfinder2D>();
        grid.bottomLeft = new Vector2(-21, -13);
        grid.width = 42;
        grid.height = 26;

        Cell("Food", 1000, 3, 0, DangerStates.FOOD).tag = "Eatable";
        Trigger<Key>("GreenKey", -3, 0).color = KeyColors.GREEEN;
        Trigger<Key>("RedKey", 0, 4).color = KeyColors.RED;

        GameObject door = Solid("GreenDoor", 10, -2, 11, 2);
        MoveAction slide = door.AddComponent<MoveAction>();
        slide.obj = door.transform;
        // The door's centre slides from (10.5, 0) to (10.5, 4.5); being 4 tall, it then spans y
        // 2.5..6.5, clear of the gap.
        slide.maxDistanceObj = Make("GreenDoorOpen", 10.5f, 4.5f);
        slide.speed = 2;
        KeyTrigger green = Trigger<KeyTrigger>("GreenTrigger", 8, 0);
        green.action = slide;
        green.key = KeyColors.GREEEN;

        GameObject gate = Solid("RedGate", -11, -2, -10, 2);
        RotateAction turn = gate.AddComponent<RotateAction>();
        turn.obj = gate;
        // The pivot is the gate's lower end, so a 90 degree turn lays the gate flat along y -2.
        turn.rotationPoint = Make("RedGatePivot", -10.5f, -2);
        turn.speed = 45;
        turn.maxAngle = 90;
        turn.direction = true;
        KeyTrigger red = Trigger<KeyTrigger>("RedTrigger", -8, 0);
        red.action = turn;
        red.key = KeyColors.RED;

        RotatingObject lever = Trigger<RotatingObject>("Switch", 0, -4);
        // A 4 by 0.5 bar at y -6.5, turned about its right end.
        lever.obj = Solid("SwitchBar", -2, -6.75f, 2, -6.25f);
        lever.rotationPoint = Make("SwitchPivot", 2, -6.5f);
        lever.speed = 45;

        GameObject boss = Cell("Boss", 3000, -15.5f, 6.5f, DangerStates.FIGHT);
        boss.tag = "Eatable";
        WaypointPatrolAI patrol = boss.AddComponent<WaypointPatrolAI>();
        patrol.visibilityMask = 1 << WallLayer;
        // The two waypoints are the boss's start and a point 13 units south, both west of the red
        // gate.
        patrol.waypoints.Add(Make("Waypoint", -15.5f, 6.5f).transform);
        patrol.waypoints.Add(Make("Waypoint", -15.5f, -6.5f).transform);
        boss.AddComponent<RegisterBossScript>();
        KillTrigger kill = boss.AddComponent<KillTrigger>();
        // The boss's KillTrigger drives the same MoveAction as the green door.
        kill.action = slide;
        Eaten eaten = boss.AddComponent<Eaten>();
        eaten.trigger = kill;
        // Replaces the empty events array that Cell set.
        boss.GetComponent<Sized>().events = new Component[] { eaten };

        Portal portal = Trigger<Portal>("Portal", 15.5f, 0);
        portal.levelN = level;
        // The last level has no next name; instead it sets nextLeveli to 1, the index MainMenu was
        // registered at.
        if (level + 1 < MainMenuController.levels.Length) {
            portal.nextLevel = MainMenuController.levels[level + 1];
        } else {
            portal.nextLeveli = 1;
        }
    }

    /// <summary>
    /// Parent is set before position, so x and y are world coordinates, while the scale is local.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, float width = 1, float height = 1) {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y);
        o.transform.localScale = new Vector3(width, height, 1);
        return o;
    }

    static Text Label(GameObject o, string text) {
        Text label = o.AddComponent<Text>();
        label.text = text;
        return label;
    }

    static AudioSource Sound(GameObject o, string clip) {
        AudioSource source = o.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Sounds/" + clip);
        source.playOnAwake = false;
        return source;
    }

    static RawImage Hud(string name) {
        RawImage image = new GameObject(name).AddComponent<RawImage>();
        // Alpha 0, so each HUD image starts invisible.
        image.color = new Color(1, 1, 1, 0);
        return image;
    }

    // A cell's scale is what Sized gives its size; the collider's radius is in those scaled units.
    static GameObject Cell(string name, double size, float x, float y, DangerStates danger) {
        // Size 1500 gives 11.45 / 300 = 0.038, and radius 13 at that scale spans about 0.99 units.
        // Size 1000 gives 0.033 and size 3000 gives 0.048.
        float scale = (float)(Math.Cbrt(size) / 300);
        GameObject cell = Make(name, x, y, null, scale, scale);
        cell.AddComponent<SpriteRenderer>();
        Rigidbody2D body = cell.AddComponent<Rigidbody2D>();
        body.mass = 20;
        body.drag = 5;
        cell.AddComponent<CircleCollider2D>().radius = 13;
        Sized sized = cell.AddComponent<Sized>();
        sized.size = size;
        sized.dangerState = danger;
        sized.events = new Component[0];
        return cell;
    }

    // Kept out of the scene; the spawner gives it its size.
    static GameObject Enemy(string name, GameObject particles) {
        GameObject enemy = Cell(name, 900, 0, 0, DangerStates.FIGHT);
        enemy.tag = "Eatable";
        // Zeroed after Cell used 900 for the scale, so the template keeps a scale of 0.032.
        enemy.GetComponent<Sized>().size = 0;
        enemy.GetComponent<Sized>().dieParticles = particles;
        return enemy;
    }

    static GameObject Solid(string name, float x0, float y0, float x1, float y1) {
        // Corners become centre and size: (10, -2, 11, 2) gives centre (10.5, 0) and scale 1 by 4.
        GameObject solid = Make(name, (x0 + x1) / 2, (y0 + y1) / 2, null, x1 - x0, y1 - y0);
        solid.layer = WallLayer;
        solid.AddComponent<SpriteRenderer>();
        solid.AddComponent<BoxCollider2D>();
        return solid;
    }

    static void Wall(float x0, float y0, float x1, float y1) {
        Solid("Wall", x0, y0, x1, y1).tag = "Bounds";
    }

    static T Trigger<T>(string name, float x, float y) where T : Component, new() {
        GameObject o = Make(name, x, y);
        o.AddComponent<SpriteRenderer>();
        // A 1 by 1 sensor at (x, y); it reports overlaps but blocks nothing.
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        return o.AddComponent<T>();
    }
}
