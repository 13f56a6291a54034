/*
 * Build resets Engine, then creates the managers, the player, two enemies, a barricade, floor
 * tiles, a cross, ramps, a tunnel entrance, a coin, props and a gizmo point under one root. Each
 * component it keeps goes into a public field of the returned GameScene, so callers can drive and
 * inspect it. Components are attached with add, which takes field names paired with values and
 * writes each pair through Set, so every name must match a field of that component's class
 * exactly. The effect prefabs are made outside the root and handed to the pool. The root is
 * activated only once every field is set, and two animations are started last.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

// Builds the game's scene in code from the real classes of src/, as the engine would load it from a scene file:
// serialized private fields are set by reflection, blank materials and textures with names stand in for art.
// The program and the tests play this same scene.
public class GameScene
{
    /// <summary>
    /// Each name plus "Prefab" must be a field of CharacterParticlesPool, because Build writes the
    /// prefab through Set; a name with no such field makes GetField return null and Set throw
    /// NullReferenceException. An effect's index also fixes its duration, so reordering the array
    /// changes the durations.
    /// </summary>
    public static readonly string[] Effects = { "startNitro", "nitro", "sidecrashObstacle", "sidecrashCar", "crashNitro", "coin", "bill",
        "billFall", "item", "fallRamp", "initialSkid", "shield", "coinBag", "enemyHitCoins", "enemyXlHitCoins", "enemyCoin", "brokenShield",
        "temporaryShield", "magnet" };

    /// <summary>
    /// Each name must be a Transform field of CharacterParticlesController. Build places the anchor
    /// at index i at (0.1·(i+1), 0.5, 0.2·i) under the player, so coinPosition, at index 7, sits at
    /// (0.8, 0.5, 1.4) and no two anchors share a spot.
    /// </summary>
    public static readonly string[] Anchors = { "startNitroPosition", "nitroPosition", "nitroFirePosition", "sidecrashObstaclePosition",
        "frontObstaclePosition", "sidecrashCarPosition", "crashNitroPosition", "coinPosition", "billPosition", "billFallPosition", "itemPosition",
        "fallRampPosition", "initialSkidPosition", "coinBagPosition", "enemyCoinPosition", "enemyHitCoinsPosition", "enemyXlHitCoinsPosition",
        "brokenShieldPosition", "magnetPosition", "shieldPosition", "temporaryShieldPosition" };

    public GameAttribute Attribute;
    public GameController Game;
    public PatternSystem Patterns;
    public SettingMaterial Setting;
    public CharacterParticlesPool Pool;
    public Animation MenuEnemyAnimation;
    public AudioSource StopAdvice;
    public PoliceStopSoundController StopSound;
    public Controller Player;
    public CharacterParticlesController Particles;
    public PlayerPoliceSiren PlayerSiren;
    public ControllerEnemyRandom EnemyRandom;
    public ControllerEnemyFollow EnemyFollow;
    public PoliceSiren RandomSiren, FollowSiren, BarricadeSiren;
    public Renderer StartingFloor, FloorTile, CrossCenter, CrossSide;
    public SkySelectorByTheme Sky;
    public Material Skybox;
    public Ramp GroundRamp, Platform, RampIni, RampFin;
    public Collider Tunnel;
    public CollectableType Coin;
    public CoinRotation CoinTrigger;
    public Animation PropAnimation;
    public Animator PropAnimator, RandomAnimator;
    public PointSelection Point;

    public static GameScene Build()
    {
        Engine.Reset();
        GameScene s = new GameScene();
        Transform root = new GameObject("Scene").transform;
        // In Unity, components under an inactive object are not awakened until it becomes active.
        // Keeping the root inactive until the end lets the scripts under it wake with their
        // serialized fields already set by add and Set.
        root.gameObject.SetActive(false);
        GameObject managers = make("Managers", root, Vector3.zero);
        GameObject player = make("Player", root, Vector3.zero);

        s.Attribute = managers.AddComponent<GameAttribute>();
        s.Player = player.AddComponent<Controller>();
        // The player's Controller has to exist before GameController is added, because it is
        // written into the private playerController field.
        s.Game = add<GameController>(managers, "playerController", s.Player);
        s.Patterns = managers.AddComponent<PatternSystem>();
        s.Setting = add<SettingMaterial>(managers, "night", false);
        s.Setting.distance = 40;
        s.Setting.offset = new Vector4(0, -2, 0, 0);
        // SoundManager.Play matches sources by object name, so "PoliceStopAdvice" is the name a
        // caller must pass to play this source.
        s.StopAdvice = make("PoliceStopAdvice", managers.transform, Vector3.zero).AddComponent<AudioSource>();
        add<SoundManager>(managers, "sounds", new[] { s.StopAdvice });
        s.MenuEnemyAnimation = make("MenuEnemy", managers.transform, Vector3.zero).AddComponent<Animation>();
        // MainMenuSceneController reports this Animation's isPlaying, which Build turns on at its
        // end.
        add<MainMenuSceneController>(managers, "enemyAnimation", s.MenuEnemyAnimation);
        s.Pool = managers.AddComponent<CharacterParticlesPool>();
        for (int i = 0; i < Effects.Length; i++)
        {
            GameObject prefab = make(Effects[i], null, Vector3.zero);
            // Durations start at 0.5 s and rise by 0.1 s per index, so no two effects last the
            // same time: coin, at index 5, lasts 1.0 s and bill, at index 6, lasts 1.1 s.
            prefab.AddComponent<ParticleSystem>().duration = 0.5f + 0.1f * i;
            Set(s.Pool, Effects[i] + "Prefab", prefab);
        }
        // These calls read each prefab back from the pool with Get, so they must come after the
        // loop that set it.
        particleChild(s.Pool, "nitroPrefab", "fireLeft");
        particleChild(s.Pool, "nitroPrefab", "fireRight");
        particleChild(s.Pool, "fallRampPrefab", "fallRampSecond");
        particleChild(s.Pool, "sidecrashCarPrefab", "sparks");
        // Of these children, only the side-crash text is tagged ParticleChild.
        particleChild(s.Pool, "sidecrashCarPrefab", "text").tag = "ParticleChild";
        // Set writes 1, 2 and 20 into the three fields named here, matched exactly as they are
        // spelled.
        s.StopSound = add<PoliceStopSoundController>(managers, "minimunTimeBetweenStopSounds", 1f,
            "minimunNumberOfEnemiesForReproducingSound", 2, "maximunDistanceToPlayer", 20f);

        s.Particles = player.AddComponent<CharacterParticlesController>();
        for (int i = 0; i < Anchors.Length; i++)
        {
            Set(s.Particles, Anchors[i], make(Anchors[i], player.transform, new Vector3(0.1f * (i + 1), 0.5f, 0.2f * i)).transform);
        }
        s.PlayerSiren = siren<PlayerPoliceSiren>(player);

        // Both enemies are Controller subclasses. Besides the player, they are the Controllers
        // that GameController.GetActiveEnemies finds, which gives a count of 2.
        s.EnemyRandom = make("EnemyRandom", root, RoadLane.Left.Position).AddComponent<ControllerEnemyRandom>();
        s.RandomSiren = siren<PoliceSiren>(s.EnemyRandom.gameObject);
        s.EnemyFollow = make("EnemyFollow", root, RoadLane.Right.Position).AddComponent<ControllerEnemyFollow>();
        s.FollowSiren = siren<PoliceSiren>(s.EnemyFollow.gameObject);
        // The barricade stands 45 units ahead in the middle lane and carries its own police siren.
        GameObject barricade = make("Barricade", root, RoadLane.Middle.Position + new Vector3(0, 0, 45));
        barricade.AddComponent<Item>().itemType = Item.TypeItem.Obstacle_Barricade;
        s.BarricadeSiren = siren<PoliceSiren>(barricade);

        // Each array holds three named materials, for example Floor0 to Floor2. Themes 0 to 2
        // therefore have materials, and the selector throws for any higher id.
        FloorMaterialSelector selector = add<FloorMaterialSelector>(managers, "floorMaterials", materials("Floor"),
            "crossCenterMaterials", materials("CrossCenter"), "crossSideMaterials", materials("CrossSide"));
        GameObject startingFloor = make("StartingFloor", root, Vector3.zero);
        s.StartingFloor = startingFloor.AddComponent<MeshRenderer>();
        make("StartingFloorSide", startingFloor.transform, Vector3.zero).AddComponent<MeshRenderer>();
        add<SetStartingFloorMaterial>(startingFloor, "floorMaterialSelector", selector);
        s.FloorTile = make("FloorTile", root, new Vector3(0, 0, 20)).AddComponent<MeshRenderer>();
        add<SelectFloorMaterialAccordingToTheme>(s.FloorTile.gameObject, "floorMaterialSelector", selector);
        GameObject cross = make("Cross", root, new Vector3(0, 0, 40));
        s.CrossCenter = make("CrossCenter", cross.transform, Vector3.zero).AddComponent<MeshRenderer>();
        s.CrossSide = make("CrossSide", cross.transform, Vector3.zero).AddComponent<MeshRenderer>();
        // The casts build arrays typed MeshRenderer[]. FieldInfo.SetValue throws ArgumentException
        // when a value does not fit the field's type.
        add<SelectCrossMaterialsAccordingToTheme>(cross, "centerRenderers", new[] { (MeshRenderer)s.CrossCenter },
            "sideRenderers", new[] { (MeshRenderer)s.CrossSide }, "floorMaterialSelector", selector);

        // The skybox material starts with no textures; the program reads its "_FrontTex" back to
        // tell which sky is shown.
        s.Skybox = new Material { name = "Skybox" };
        // The sky settings are a grey default (0.5, 0.5, 0.5) with texture SkyDefault, then one
        // per theme: index 0 is SkyDay and index 1 is SkyNight. The fog change time is 0.5 s.
        s.Sky = add<SkySelectorByTheme>(managers, "skyboxMaterial", s.Skybox, "defaultSkySettings", sky(0.5f, 0.5f, 0.5f, "SkyDefault"),
            "skySettingsByTheme", new[] { sky(0.6f, 0.8f, 1, "SkyDay"), sky(0.1f, 0.1f, 0.3f, "SkyNight") }, "fogColorChangeTimeInSeconds", 0.5f);

        // The ramps sit in a group 30 units ahead. Each one gets a BoxCollider, sized before its
        // Ramp component is added.
        Transform ramps = make("RampSet", root, new Vector3(0, 0, 30)).transform;
        s.GroundRamp = ramp(ramps, "GroundRamp", new Vector3(0, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(2, 1, 4));
        s.GroundRamp.groundRamp = true;
        // A rotation of -20 degrees about x raises the ramp's +z end. Through Quaternion.Euler,
        // forward (0, 0, 1) turns to about (0, 0.34, 0.94).
        s.GroundRamp.transform.localRotation = Quaternion.Euler(new Vector3(-20, 0, 0));
        s.Platform = ramp(ramps, "Platform", new Vector3(0, 1.5f, 5), new Vector3(0, 0.25f, 0), new Vector3(2, 0.5f, 6));
        s.Platform.groundPlatform = true;
        // RampIni sits 2 units before the group's origin and RampFin 8 units after it. Controller
        // sets its ramp state when it touches RampIni and clears it when it touches RampFin.
        s.RampIni = ramp(ramps, "RampIni", new Vector3(0, 0, -2), Vector3.zero, new Vector3(2, 1, 1));
        s.RampIni.ini = true;
        s.RampFin = ramp(ramps, "RampFin", new Vector3(0, 0, 8), Vector3.zero, new Vector3(2, 1, 1));
        s.RampFin.fin = true;

        // Controller passes this Item's type to its tunnel-entrance check when it receives this
        // collider as a trigger contact.
        GameObject tunnel = make("TunnelEntrance", root, new Vector3(0, 0, 60));
        s.Tunnel = tunnel.AddComponent<BoxCollider>();
        tunnel.AddComponent<Item>().itemType = Item.TypeItem.TunnelEntrance;

        GameObject coin = make("Coin", root, new Vector3(0, 0, 10));
        coin.AddComponent<BoxCollider>();
        // The coin gets three child Animations named Rotate, BackRotate and BackScale; the
        // program's playing helper finds them by these names.
        s.Coin = add<CollectableType>(coin, "itemRotateAnimation", animation(coin, "Rotate"),
            "itemBackRotateAnimation", animation(coin, "BackRotate"), "itemBackScaleAnimation", animation(coin, "BackScale"));
        // Only rotate and back scale are flagged; itemBackRotate stays false.
        s.Coin.itemRotate = s.Coin.itemBackScale = true;
        // The CoinRotation trigger shares the coin's position, z 10, and has a BoxCollider of its
        // own.
        s.CoinTrigger = make("CoinRotation", root, new Vector3(0, 0, 10)).AddComponent<CoinRotation>();
        s.CoinTrigger.gameObject.AddComponent<BoxCollider>();

        GameObject left = make("PropLeft", root, RoadSide.Left.Position);
        left.transform.rotation = Quaternion.Euler(RoadSide.Left.Angle);
        s.PropAnimation = left.AddComponent<Animation>();
        left.AddComponent<PauseAnimation>();
        s.PropAnimator = left.AddComponent<Animator>();
        left.AddComponent<PauseAnimator>();
        GameObject right = make("PropRight", root, RoadSide.Right.Position);
        right.transform.rotation = Quaternion.Euler(RoadSide.Right.Angle);
        // No Animator is added to the right prop here. GetComponent reads back whatever Animator
        // the object has after RandomSpeedAnimator is added.
        s.RandomAnimator = right.AddComponent<RandomSpeedAnimator>().GetComponent<Animator>();

        // The program's final OnDrawGizmos message goes to this red point at (1, 2, 3).
        s.Point = make("Point", root, new Vector3(1, 2, 3)).AddComponent<PointSelection>();
        s.Point.color = new Color(1, 0, 0);

        root.gameObject.SetActive(true);
        // These two animations start only after the root is active. The program stops the menu one
        // before calling Play.
        s.MenuEnemyAnimation.Play();
        s.PropAnimation.Play();
        return s;
    }

    // Sets a field, private or not, as the engine does from the scene; Get reads one back.
    public static void Set(object target, string field, object value)
    {
        // GetField finds public and private instance fields declared on the runtime type, plus
        // inherited public ones, but not a base class's private fields. An unknown name gives null
        // and then NullReferenceException, and a value of the wrong type throws ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        // The cast throws InvalidCastException when the field holds another type.
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    /// <summary>
    /// Adds T, then reads fields as name and value pairs: add&lt;X&gt;(go, "a", 1, "b", 2) sets a
    /// to 1 and b to 2. An odd count throws IndexOutOfRangeException on the missing value.
    /// </summary>
    private static T add<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        T component = gameObject.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to that parent. A null
    /// parent makes a top-level object, as the effect prefabs are.
    /// </summary>
    private static GameObject make(string name, Transform parent, Vector3 localPosition)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    private static GameObject particleChild(CharacterParticlesPool pool, string prefabField, string name)
    {
        // The prefab is read back from the named pool field. The child gets its own ParticleSystem
        // at the prefab's origin.
        GameObject child = make(name, Get<GameObject>(pool, prefabField).transform, Vector3.zero);
        child.AddComponent<ParticleSystem>();
        return child;
    }

    /// <summary>
    /// Gives a car an AudioSource and two LensFlare lights at ±0.2 in x and 1 up. Then it adds T
    /// with blueLight and redLight pointing at those lights. The program reads the flares'
    /// brightness and the AudioSource's isPlaying.
    /// </summary>
    private static T siren<T>(GameObject car) where T : Component
    {
        car.AddComponent<AudioSource>();
        GameObject blue = make("BlueLight", car.transform, new Vector3(-0.2f, 1, 0));
        GameObject red = make("RedLight", car.transform, new Vector3(0.2f, 1, 0));
        blue.AddComponent<LensFlare>();
        red.AddComponent<LensFlare>();
        return add<T>(car, "blueLight", blue, "redLight", red);
    }

    /// <summary>
    /// Returns three materials named name0, name1 and name2, one per theme id.
    /// </summary>
    private static Material[] materials(string name)
    {
        return Enumerable.Range(0, 3).Select(i => new Material { name = name + i }).ToArray();
    }

    /// <summary>
    /// Returns a sky setting with the given color, whose skybox texture is a blank Texture carrying
    /// the given name for the printout.
    /// </summary>
    private static SkySelectorByTheme.SkySettings sky(float r, float g, float b, string texture)
    {
        return new SkySelectorByTheme.SkySettings { skyColor = new Color(r, g, b), skyboxTexture = new Texture { name = texture } };
    }

    /// <summary>
    /// Adds a BoxCollider with the given center and size, then the Ramp component; the caller sets
    /// the Ramp's flags.
    /// </summary>
    private static Ramp ramp(Transform parent, string name, Vector3 localPosition, Vector3 center, Vector3 size)
    {
        GameObject gameObject = make(name, parent, localPosition);
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return gameObject.AddComponent<Ramp>();
    }

    /// <summary>
    /// Adds an Animation on a new child object with the given name.
    /// </summary>
    private static Animation animation(GameObject parent, string name)
    {
        return make(name, parent.transform, Vector3.zero).AddComponent<Animation>();
    }
}
