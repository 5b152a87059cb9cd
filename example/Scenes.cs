// The game's build list for the stand-in engine. Scene files are not written: each builder
// creates the objects that the scene holds, with the names the scripts look up and the fields a
// scene would set; art is placeholder objects only.
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using DoozyUI;
using Torvoto.ResourcesDB;
using Torvoto.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    /// <summary>
    /// These paths name scene entries, and the builder for "game" also uses them as names of
    /// placeholder objects under LevelRoot.
    /// </summary>
    public const string Intro = "Assets/Scenes/intro.unity";
    public const string MainMenu = "Assets/Scenes/main_menu.unity";
    public const string Level1 = "Assets/Scenes/level1.unity";

    /// <summary>Registers the build list and the prefabs that the scripts load through Resources.</summary>
    public static void Register()
    {
        // The build index is the order of registration: game 0, opening 1, score 2, level1 3, main
        // menu 4, intro 5, demo 6. Program loads index 0, the game scene, by default.
        Engine.AddScene("Assets/Scenes/game.unity", BuildGame);
        Engine.AddScene("Assets/Scenes/opening.unity", BuildOpening);
        Engine.AddScene("Assets/Scenes/score.unity", BuildScore);
        Engine.AddScene(Level1, BuildLevel1);
        Engine.AddScene(MainMenu, BuildMainMenu);
        Engine.AddScene(Intro, BuildIntro);
        Engine.AddScene("Assets/Scenes/demo.unity", BuildDemo);

        // Prefab returns the asset already registered under a path, so calling it a second time
        // adds nothing.
        Prefab("mapPlane", typeof(Collider), typeof(BuildWaterBucket));
        Trigger(Prefab("Fire", typeof(Collider)), "Fire");
        Prefab("pfTerrainSurface_2");
        Trigger(Prefab("bucket_1", typeof(Collider), typeof(bucketRotation)), "bucket");
        Prefab("HP_up", typeof(ParticleSystem));
    }

    static void Trigger(GameObject prefab, string tag)
    {
        prefab.tag = tag;
        // GetComponent finds the Collider only because both callers pass typeof(Collider) to
        // Prefab. The trigger flag lets the engine's overlap check send OnTriggerEnter.
        prefab.GetComponent<Collider>().isTrigger = true;
    }

    static GameObject Prefab(string path, params Type[] components)
    {
        // An asset already loadable from Resources is returned unchanged, without the requested
        // components.
        var go = Resources.Load(path) as GameObject;
        if (go != null) return go;
        go = new GameObject(path);
        // AddAsset takes the new object out of the live objects, so it gets no frames and only
        // serves as a template.
        Engine.AddAsset(path, go);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    static GameObject Make(string name, Component parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so the x, y and z set next are relative to the parent. With
        // no parent they are world coordinates.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Component parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static GameObject Closed(string name)
    {
        var go = Make(name);
        // Builders run while the engine is still building, and afterwards LoadNow wakes only
        // active objects. A Closed panel's components therefore get no Awake until the panel is
        // activated.
        go.SetActive(false);
        go.AddComponent<UIElement>();
        return go;
    }

    static ButtonView MakeButtonView(string name, Component parent)
    {
        var view = Add<ButtonView>(name, parent);
        // The Button must be assigned here, because ButtonView's Awake subscribes to it, and that
        // Awake runs after the builder returns.
        view.Button = view.gameObject.AddComponent<Button>();
        return view;
    }

    static void BuildGame()
    {
        var audio = Add<MasterAudio>("MasterAudio");
        audio.GroupBuses.Add(new GroupBus { name = "sfx" });
        var playlist = audio.gameObject.AddComponent<PlaylistController>();

        var loader = Add<TreeLevelLoader>("TreeLevelLoader");
        // LevelRoot ends up with one child named after each of the three scene paths.
        loader.Data = loader.gameObject.AddComponent<TreeLevelData>();
        loader.Data.LevelRoot = Make("LevelRoot", loader).transform;
        foreach (var path in new[] { Intro, MainMenu, Level1 }) Make(path, loader.Data.LevelRoot);

        var loading = Closed("LoadingScreen").AddComponent<LoadingScreen>();
        loading.Progress = Add<ProgressView>("ProgressView", loading);
        loading.Progress.ImageProgress = loading.Progress.gameObject.AddComponent<Image>();

        var game = Add<Game>("Game");
        game.Scene = "intro";
        game.PlaylistController = playlist;
        game.LoadingScreen = loading;
    }

    static void BuildOpening()
    {
        var backgrounds = Add<StartBGaAndLoadsc>("StartBGaAndLoadsc");
        backgrounds.bg01 = Make("bg01", backgrounds);
        backgrounds.bg02 = Make("bg02", backgrounds);
        backgrounds.bg03 = Make("bg03", backgrounds);
        var texts = Add<TextChange>("TextChange");
        texts.www01 = Make("www01", texts);
        texts.www02 = Make("www02", texts);
        texts.www03 = Make("www03", texts);
        texts.www04 = Make("www04", texts);
        var walker = Add<changjing2>("walker");
        walker.gameObject.AddComponent<Animator>();
    }

    static void BuildScore()
    {
        Add<UILabel>("BestScore").gameObject.AddComponent<BestScore>();
        Add<UILabel>("TotalWater").gameObject.AddComponent<TotalWaterNumber>();
    }

    static void BuildLevel1()
    {
        var map = Add<MapManger>("MapManager");
        // The player starts at z 3, and the Enemy below is placed 20 units behind it, at z -17.
        var player = Make("rootguy", null, 0, 0.6f, 3);
        var move = player.AddComponent<PlayerMove>();
        var life = player.AddComponent<PlayerLife>();
        player.AddComponent<PlayerCollison>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider>();
        move.yinyue = player.AddComponent<AudioSource>();

        var camera = Make("Main Camera", null, 0.75f, 9, 0);
        // The tag is what lets Camera.main find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>();
        Make("Enemy", null, 0, 1, 3 - 20).AddComponent<EnemyFollow>();
        Add<GamePlay>("GamePlay");

        var canvas = Add<Canvas>("Canvas");
        move.m_Score = Add<Text>("Score", canvas);
        life.m_lifeValue = Add<Slider>("Life", canvas);
        // Life starts full: 100 out of a maximum of 100.
        life.m_lifeValue.maxValue = 100;
        life.m_lifeValue.value = 100;
        Add<Text>("Water", canvas).gameObject.AddComponent<WaterTextNum>();
        move.LeftBtn = Add<Button>("LeftBtn", canvas);
        move.RightBtn = Add<Button>("RightBtn", canvas);
        life.m_Start = Make("Start", canvas);
        var scenes = life.m_Start.AddComponent<loadSceneManger>();
        // These listeners stand in for the button wiring that a scene would carry.
        Add<Button>("Replay", scenes).onClick.AddListener(map.scene2);
        Add<Button>("Menu", scenes).onClick.AddListener(life.NewScene);
        Add<Button>("Scores", scenes).onClick.AddListener(scenes.Load1);
    }

    static void BuildMainMenu()
    {
        var menu = Add<MainMenu>("MainMenu");
        menu.ButtonStart = MakeButtonView("ButtonStart", menu);
        menu.ButtonCredits = MakeButtonView("ButtonCredits", menu);
        menu.ButtonOptions = MakeButtonView("ButtonOptions", menu);
        menu.ButtonQuit = MakeButtonView("ButtonQuit", menu);

        menu.Options = Closed("Options").AddComponent<OptionsView>();
        menu.Options.SliderMusic = Add<Slider>("SliderMusic", menu.Options);
        menu.Options.SliderSFX = Add<Slider>("SliderSFX", menu.Options);
        menu.Options.ButtonClose = MakeButtonView("OptionsClose", menu.Options);

        menu.Credits = Closed("Credits").AddComponent<CreditsView>();
        menu.Credits.ButtonClose = MakeButtonView("CreditsClose", menu.Credits);
    }

    static void BuildIntro()
    {
        var video = Make("Video");
        var player = video.AddComponent<VideoPlayer>();
        player.length = 3;
        var play = video.AddComponent<VideoPlay>();
        play.VideoPlayer = player;
        Add<Button>("Skip").onClick.AddListener(play.Skip);
    }

    static void BuildDemo()
    {
        // The four explosion prefabs are Explosion1 to Explosion4, in that order.
        Add<demoGUI>("demoGUI").explosions = Enumerable.Range(1, 4).Select(i => Prefab("Explosion" + i, typeof(ParticleSystem))).ToArray();
        Add<XMLDemo>("XMLDemo");
        Add<ResourceDBTest1>("ResourceDBTest1");
        var camera = Make("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var viewport = camera.AddComponent<UIViewport>();
        // Camera.WorldToScreenPoint returns positions unchanged here, so these corners are screen
        // pixels: top left at (100, 500) and bottom right at (300, 200).
        viewport.topLeft = Make("TopLeft", null, 100, 500).transform;
        viewport.bottomRight = Make("BottomRight", null, 300, 200).transform;
    }
}
