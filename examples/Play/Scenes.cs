/*
 * Builds every scene in code. The build list pairs each scene name with a method that creates that
 * scene's camera, managers, UI, characters, enemies, props and teleports, and Register hands the
 * pairs to Host in list order. Small helpers at the end create, place and configure objects, add
 * trigger colliders and load Resources assets. Each helper returns what it made, so calls nest.
 * The two worlds connect through teleports that name the other level and an arrival point, and
 * every placed object sits on the z = 0 plane.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build list. Scenes are not files here: each is a method that creates the scene's objects
/// from the game's classes and its Resources prefabs. Index 1 is the first game level.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A scene's position in this array is its index. SplashScreen is 0, so Program's LoadLevel(0)
    /// starts there; World00 is 1 and World01 is 4. Teleports name their target scene rather than
    /// indexing it.
    /// </summary>
    static readonly KeyValuePair<string, Action>[] BuildList =
    {
        new KeyValuePair<string, Action>("SplashScreen", SplashScreen),
        new KeyValuePair<string, Action>("World00", World00),
        new KeyValuePair<string, Action>("Menu", Menu),
        new KeyValuePair<string, Action>("CreditsScreen", CreditsScreen),
        new KeyValuePair<string, Action>("World01", World01),
    };

    public static void Register()
    {
        foreach (KeyValuePair<string, Action> scene in BuildList)
        {
            Host.AddScene(scene.Key, scene.Value);
        }
    }

    public static string NameOf(int index)
    {
        return BuildList[index].Key;
    }

    static void SplashScreen()
    {
        // Each scene prints a "==" header, so the console output shows when it is built.
        Console.WriteLine("== SplashScreen");
        MakeCamera(false);
        GameObject splash = new GameObject("Splash");
        Animator animator = splash.AddComponent<Animator>();
        animator.states = "Fade Animation";
        animator.length = 3f;
        splash.AddComponent<SplashBehaviour>();
    }

    static void Menu()
    {
        Console.WriteLine("== Menu");
        MakeCamera(false);
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<GameManager>().loadIntoMenu = true;
        managers.AddComponent<AudioManager>().audioPlayer = Resources.Load<GameObject>("General UserInterface/AudioPlayer");

        // The menu sits under an object named "Canvas", one of the two roots that Program.Show
        // prints.
        GameObject menu = UIObject("Menu", new GameObject("Canvas").transform);
        menu.AddComponent<MenuBehaviour>();
        // One button is made per type, in this order. Each gets an Outline that starts disabled,
        // which Show reports as selected only once enabled, and a child "Text" labelled with the
        // enum name, such as "PLAY".
        foreach (MenuButton.ButtonTypes type in new[] { MenuButton.ButtonTypes.PLAY, MenuButton.ButtonTypes.LOAD, MenuButton.ButtonTypes.CREDITS, MenuButton.ButtonTypes.QUIT })
        {
            GameObject button = UIObject(type.ToString(), menu.transform);
            button.AddComponent<Image>();
            button.AddComponent<Outline>().enabled = false;
            button.AddComponent<MenuButton>().buttonType = type;
            UIObject("Text", button.transform).AddComponent<Text>().text = type.ToString();
        }
    }

    static void CreditsScreen()
    {
        Console.WriteLine("== CreditsScreen");
        MakeCamera(false);
        GameObject canvas = new GameObject("Canvas");
        GameObject start = UIObject("Credits Start", canvas.transform);
        ((RectTransform)start.transform).anchoredPosition = new Vector2(0, -600);

        CreditsManager credits = canvas.AddComponent<CreditsManager>();
        credits.referenceStart = (RectTransform)start.transform;
        credits.creditFadeOutPosition = 400;
        credits.creditScrollSpeed = 120;
        credits.delayBetweenSection = 1;
        credits.delayBetweenSubSection = 0.5f;
        credits.delayBetweenFirstSectionText = 0.5f;
        credits.delayBetweenText = 0.3f;
        credits.delayBetweenLogos = 1;
        credits.delayBetweenCopyright = 0.5f;
        // One sprite serves as the opening logo, the final logo and the only entry in the logo
        // list.
        Sprite logo = Resources.Load<Sprite>("Credits/Logo");
        credits.mirerelLogo = logo;
        credits.mirerelCopyright = "(c) The developers";
        credits.finalLogo = logo;
        credits.logos.Add(logo);
        // Each Section call yields one section holding one sub-section with one line of text.
        credits.credits.Add(Section("Game Design", "Quests and Story", "The design team"));
        credits.credits.Add(Section("Programming", "Gameplay", "The programming team"));
        canvas.AddComponent<FadingManager>();
    }

    static void World00()
    {
        Console.WriteLine("== World00");
        MakeCamera(true);
        new GameObject("Object Exist").AddComponent<ObjectExistBehaviour>();
        MapSettings map = new GameObject("Map").AddComponent<MapSettings>();
        map.mapName = "World00";
        // The borders are half the map size: 40 / 2 = 20 and 24 / 2 = 12.
        map.mapSize = new Vector2(40, 24);
        map.rightBorder = 20;
        map.topBorder = 12;

        // NPCs are trigger sprites with the TALK interaction. Ids 1 to 3 tell them apart, and only
        // the Smith has the UPGRADE option.
        Npc(1, "Elder", 3, 0, NPCBehaviour.NPCOptions.NONE, "Welcome, traveller. The village needs help.");
        Npc(2, "Smith", -3, 0, NPCBehaviour.NPCOptions.UPGRADE, "Bring me crystals and I will reinforce your gear.");
        Npc(3, "Hermit", 0, 3, NPCBehaviour.NPCOptions.NONE, "Few come this way.");

        Spawner("Melee Spawner", 10, 0, EnemyBehaviour.EnemyTypes.MELEE);
        Spawner("Range Spawner", -10, 8, EnemyBehaviour.EnemyTypes.RANGED);

        // A trigger circle of radius 4 centred on (14, -8), the same point where the boss prefab
        // is placed.
        GameObject area = Placed(new GameObject("Boss Area"), 14, -8);
        CircleCollider2D areaCollider = area.AddComponent<CircleCollider2D>();
        areaCollider.radius = 4;
        areaCollider.isTrigger = true;
        area.AddComponent<BossAreaBehaviour>();
        EnemyMelee boss = Prefab("Enemy/Enemy Melee", 14, -8).GetComponent<EnemyMelee>();
        // Setting name on a component renames the instantiated GameObject it belongs to.
        boss.name = "Bringer of Darkness";
        boss.referenceID = 9;
        boss.enemyName = "Bringer of Darkness";
        boss.isBoss = true;
        boss.maxHealth = 60;
        // The boss waits in its area instead of patrolling out of it.
        boss.minIdle = boss.maxIdle = 3600;

        // Automatic spawning is off and manual spawning is on. The pillar three units east, at
        // (-12, -6), holds this spawner in its enemySpawners list.
        EnemySpawner pillarSpawner = Spawner("Pillar Spawner", -15, -6, EnemyBehaviour.EnemyTypes.MELEE);
        pillarSpawner.willSpawn = false;
        pillarSpawner.manualSpawn = true;
        Trigger(pillarSpawner.gameObject);
        GameObject pillar = Sprite("Pillar", -12, -6);
        pillar.tag = "Enemy";
        // This box is added without setting isTrigger, unlike the boxes that the Trigger helper
        // adds.
        pillar.AddComponent<BoxCollider2D>();
        EnemyPillar pillarBehaviour = pillar.AddComponent<EnemyPillar>();
        pillarBehaviour.referenceID = 3;
        pillarBehaviour.enemyName = "Pillar";
        pillarBehaviour.maxHealth = 30;
        pillarBehaviour.enemySpawners.Add(pillarSpawner);
        pillarBehaviour.pillarSpawnerProjectile = Resources.Load<GameObject>("Enemy/Pillar Projectile");

        GameObject vessel = Sprite("Vessel", 5, 3);
        vessel.tag = "Enemy";
        vessel.AddComponent<BoxCollider2D>();
        Animator vesselAnimator = vessel.AddComponent<Animator>();
        vesselAnimator.states = "VesselBrown,VesselBrownBreak:Dead";
        vesselAnimator.length = 0.5f;
        PropBehaviour prop = vessel.AddComponent<PropBehaviour>();
        prop.referenceID = 4;
        prop.enemyName = "Vessel";
        prop.maxHealth = 5;
        prop.loot.Add(new Loot { itemDrop = Resources.Load<GameObject>("Items/Potion") });

        GameObject savePoint = Trigger(Placed(new GameObject("Save Point"), 0, -3));
        savePoint.AddComponent<SavePointBehaviour>();
        // SetParent with worldPositionStays false keeps the particle's local position at zero, so
        // it sits on the save point at (0, -3).
        new GameObject("Save Particle").AddComponent<ParticleSystem>().transform.SetParent(savePoint.transform, false);

        GameObject key = Prefab("Items/Old Key", 3, -3);
        key.name = "Old Key";
        // InteractiveObject is added on top of whatever the instantiated prefab carries, and it
        // uses the same interactable particle as the door.
        key.AddComponent<InteractiveObject>().interactableFeedback = Resources.Load<ParticleSystem>("FeedbackParticles/Particle_Interactable");

        InteractiveDoor door = Trigger(Sprite("Door", -3, -3)).AddComponent<InteractiveDoor>();
        door.referenceID = 30;
        door.interactionType = NPCBehaviour.InteractionTypes.INTERACT;
        door.doorColor = new Color(1f, 0.8f, 0.2f);
        door.interactableFeedback = Resources.Load<ParticleSystem>("FeedbackParticles/Particle_Interactable");

        // This teleport leads to World01, arriving at (-2, 0). World01's teleport leads back to
        // (-6, 1.5), which is 1.5 units below this one.
        Teleport(-6, 3, "World01", new Vector3(-2, 0, 0));
    }

    static void World01()
    {
        Console.WriteLine("== World01");
        // World01 creates no MapSettings object, and map clamping is switched off on its camera.
        MakeCamera(true).GetComponent<CameraBehaviour>().clampMap = false;
        new GameObject("Object Exist").AddComponent<ObjectExistBehaviour>();
        TilemapCreator tiles = new GameObject("Tilemap").AddComponent<TilemapCreator>();
        tiles.groundTiles = new List<GameObject> { Resources.Load<GameObject>("Environment/Ground Tile") };
        // A 10 by 10 grid built from the single ground tile in the list.
        tiles.rows = 10;
        tiles.columns = 10;
        Teleport(3, 0, "World00", new Vector3(-6, 1.5f, 0));
    }

    /// <summary>
    /// Every scene gets exactly one object named "Main Camera", tagged MainCamera. The follow flag
    /// adds CameraBehaviour, which only the two world scenes request.
    /// </summary>
    static GameObject MakeCamera(bool follow)
    {
        GameObject camera = new GameObject("Main Camera");
        // A z of -10 puts the camera in front of the z = 0 plane on which Placed and Prefab put
        // every object.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>().Play();
        if (follow)
        {
            camera.AddComponent<CameraBehaviour>();
        }
        return camera;
    }

    static GameObject Placed(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Prefab(string path, float x, float y)
    {
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path), new Vector3(x, y, 0), Quaternion.identity);
    }

    /// <summary>
    /// All sprites share the Sprites/Blank image, so only their names tell them apart.
    /// </summary>
    static GameObject Sprite(string name, float x, float y)
    {
        GameObject go = Placed(new GameObject(name), x, y);
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Blank");
        return go;
    }

    /// <summary>
    /// Returns its argument so that calls chain, as in Trigger(Sprite(...)).
    /// </summary>
    static GameObject Trigger(GameObject go)
    {
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    static GameObject UIObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the child's local position, so a new object starts at its
        // parent's origin.
        go.transform.SetParent(parent, false);
        return go;
    }

    static void Npc(int id, string name, float x, float y, NPCBehaviour.NPCOptions option, string text)
    {
        NPCBehaviour npc = Trigger(Sprite(name, x, y)).AddComponent<NPCBehaviour>();
        npc.referenceID = id;
        npc.characterName = name;
        npc.npcOption = option;
        npc.interactionText = text;
        npc.interactionType = NPCBehaviour.InteractionTypes.TALK;
    }

    static EnemySpawner Spawner(string name, float x, float y, EnemyBehaviour.EnemyTypes type)
    {
        EnemySpawner spawner = Placed(new GameObject(name), x, y).AddComponent<EnemySpawner>();
        spawner.type = type;
        // Every spawner made here may respawn. Callers change other flags afterwards, as the
        // pillar spawner does.
        spawner.canRespawn = true;
        return spawner;
    }

    static void Teleport(float x, float y, string level, Vector3 arrival)
    {
        // The object is named "Teleport to " plus the target, for example "Teleport to World01".
        TeleportBehaviour teleport = Trigger(Placed(new GameObject("Teleport to " + level), x, y)).AddComponent<TeleportBehaviour>();
        teleport.levelName = level;
        teleport.teleportPosition = arrival;
    }

    static CreditSection Section(string header, string subHeader, string line)
    {
        SubCreditSection sub = new SubCreditSection { subSectionHeader = subHeader };
        sub.sectionCreditText.Add(line);
        CreditSection section = new CreditSection { sectionHeader = header };
        section.subHeaders.Add(sub);
        return section;
    }
}
