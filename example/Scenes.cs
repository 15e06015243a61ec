// The host's part: builds each scene's objects in code, as the engine's scenes and inspector would
// hold them, with blank placeholders for sprites and clips.
using Invector.CharacterController;
using MadLevelManager;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    // The Mad Level name of the level that the level-select screen loads.
    public static string Chosen = "Level 1";

    public static void Register()
    {
        // The order of registration sets the build indices: MainMenu is 0, LevelSelection 1 and
        // Farm 2, which Application.LoadLevel(int) and Application.loadedLevel use.
        Engine.AddScene("MainMenu", MainMenuScene);
        Engine.AddScene("LevelSelection", LevelSelection);
        Engine.AddScene("Farm", Farm);
    }

    /// <summary>
    /// Every object sits at height 0, and x and z are world coordinates even under a parent,
    /// because a stub parent passes on only whether its children are active; a radius above zero
    /// adds a sphere trigger, so only such objects take part in trigger messages.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0, GameObject parent = null, float radius = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, z);
        go.transform.parent = parent?.transform;
        if (radius > 0)
        {
            go.AddComponent<Collider>().radius = radius;
        }
        return go;
    }

    /// <summary>
    /// An inactive object also makes its children inactive in the hierarchy, so Engine neither
    /// starts nor updates their behaviours and GameObject.Find skips them until SetActive(true).
    /// </summary>
    static GameObject Hidden(string name, GameObject parent = null)
    {
        GameObject go = Make(name, 0, 0, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each animal gets a 0.5 trigger, a NavMeshAgent that moves it and an Animation that records
    /// its clip; the script T is added last and returned so its fields can be set.
    /// </summary>
    static T Animal<T>(string name, float x, float z, GameObject level) where T : Component, new()
    {
        GameObject go = Make(name, x, z, level, 0.5f);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animation>();
        return go.AddComponent<T>();
    }

    static AnimationClip Clip(string name) => new AnimationClip { name = name };

    static void MainMenuScene()
    {
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.RateLink = "https://example.com/rate";
        menu.MoreLink = "https://example.com/more";
        menu.ClickButton = Make("Click").AddComponent<Button>();
        menu.ClickButton.gameObject.AddComponent<Image>();
        // Index 0 is the "on" sprite and index 1 the "off" one; the menu test expects two
        // ClickTrig calls to show "off" with volume 0, then "on" with volume 1.
        menu.ON_OFF_Click = new[] { new Sprite { name = "on" }, new Sprite { name = "off" } };
        menu.ClickOn = true;
        menu.ClickSource = menu.gameObject.AddComponent<AudioSource>();
        Make("MusicManager").AddComponent<MusicManager>();
    }

    // Stands in for Mad Level Manager's level-select screen.
    static void LevelSelection()
    {
        // Clearing first keeps a second visit from adding three more entries; with six entries
        // HasNextInGroup would be true even on "Level 3".
        MadLevel.levels.Clear();
        for (int i = 0; i < 3; i++)
        {
            // All three levels share the Farm scene, and the arguments hold the zero-based index
            // as text, "0" for "Level 1".
            MadLevel.levels.Add(("Level " + (i + 1), "Farm", i.ToString()));
        }
        // The Farm load waits for the end of the step in which this scene was loaded; a Chosen
        // that matches no level gives a null scene, which Application.LoadLevel turns into index
        // -1.
        MadLevel.LoadLevelByName(Chosen);
    }

    static void Farm()
    {
        LevelManager lm = Make("LevelManager").AddComponent<LevelManager>();
        lm.RateLink = "https://example.com/rate";
        lm.canvasSuccess = Hidden("Success");
        lm.canvasFail = Hidden("Fail");
        lm.canvasPause = Hidden("Pause");
        lm.ControlCar = Make("ControlCar").AddComponent<Canvas>();
        lm.ControlInvector = Make("ControlInvector").AddComponent<Canvas>();
        lm.TimerText = Make("Timer").AddComponent<Text>();
        // The score texts stay null until a win or a loss fills one, which is why Program reads
        // SuccessScore.text ?? FailScore.text.
        lm.SuccessScore = lm.canvasSuccess.AddComponent<Text>();
        lm.FailScore = lm.canvasFail.AddComponent<Text>();
        // The countdown waits for the level's OnStartGame.
        lm.timeStop = true;
        // The player is a root object, so it stays active while the level roots are hidden; it
        // starts at (0, -30) until OnStartGame moves it onto the level's spawn point.
        GameObject player = Make("Player", 0, -30, null, 0.5f);
        vThirdPersonController controller = player.AddComponent<vThirdPersonController>();
        DistRandom prompt = player.AddComponent<DistRandom>();
        // The array order sets the level indices: 0 is crows, 1 sheep and 2 cows.
        lm.Levels = new[] { CrowsLevel(lm, player, prompt), SheepLevel(lm, player), CowsLevel(lm, player, controller) };
    }

    /// <summary>
    /// UnityEvent calls its listeners in the order they were added, so the level-specific listeners
    /// that CrowsLevel and SheepLevel add run after this one, once the position, index, time and
    /// controls are set; the tests expect OnStartGame to fire one timeBeforeStart second after the
    /// level starts.
    /// </summary>
    static LevelSetting Level(string name, LevelManager lm, GameObject player, float time, float spawnZ = -20)
    {
        GameObject level = Hidden(name);
        LevelSetting setting = level.AddComponent<LevelSetting>();
        setting.timeBeforeStart = 1;
        setting.PlayerC = player.transform;
        GameObject spawn = Make(name + " Spawn", 0, spawnZ, level);
        setting.OnStartGame = new UnityEvent();
        setting.OnStartGame.AddListener(() =>
        {
            setting.SetPosition(spawn.transform);
            lm.SetIndex(0);
            // The time is in seconds: 120 for crows, 40 for sheep and 120 for cows.
            lm.SetTime(time);
            lm.Set_Controll(true);
        });
        return setting;
    }

    static GameObject CrowsLevel(LevelManager lm, GameObject player, DistRandom prompt)
    {
        LevelSetting setting = Level("Crows", lm, player, 120);
        GameObject level = setting.gameObject;
        // The crop is a radius 4 trigger at the origin, so with the player's 0.5 the two touch
        // within 4.5 units.
        GameObject crop = Make("CropAnim", 0, 0, level, 4);
        crop.tag = "CropAnim";
        prompt.ScCart = Hidden("Prompt", level);
        setting.OnStartGame.AddListener(() => prompt.SetTarget(crop.transform));
        setting.ImageInst = Hidden("Instruction", level);
        setting.InsText = setting.ImageInst.AddComponent<Text>();
        setting.ScaryCrow = Hidden("ScaryCrow", level);
        setting.ArrowC = Hidden("Arrow", level);
        GameObject end = Make("CrowsEnd", 0, 50, level, 1);
        // The count of birds still out: the crows test expects 1 after two birds leave and 0 after
        // the third.
        lm.Crows = 3;
        for (int i = 0; i < lm.Crows; i++)
        {
            // Birds stand at x -10, 0 and 10 with z 5; each has two targets 3 units to either
            // side, so bird 0 has targets at x -13 and -7.
            EageleController bird = Make("Crow " + i, 10 * i - 10, 5, level, 0.5f).AddComponent<EageleController>();
            bird.Target = new[] { Make("Crow Target", 10 * i - 13, 5, level, 0.5f).transform, Make("Crow Target", 10 * i - 7, 5, level, 0.5f).transform };
            bird.Target[0].gameObject.tag = bird.Target[1].gameObject.tag = "Enemy";
            bird.speed = 4;
            bird.PlayerC = player.transform;
            bird.EndTarget = end.transform;
            bird.CurrentLevel = level;
            bird.CropAnim = crop;
        }
        return level;
    }

    static GameObject SheepLevel(LevelManager lm, GameObject player)
    {
        // The spawn at z -70 starts the player far from the flock at z 20.
        LevelSetting setting = Level("Sheep", lm, player, 40, -70);
        // Held off until the time runs out, the level is won.
        setting.OnStartGame.AddListener(() => lm.SuccessFuncTime(true));
        GameObject level = setting.gameObject;
        // The stub Image clamps fillAmount to 0..1; the tests expect a bar that reaches 1 to fail
        // the level.
        setting.CropBar = Make("CropBar", 0, 0, level).AddComponent<Image>();
        setting.CropBar.fillAmount = 0;
        // Index 0 is the eating spot at the origin and index 1 is the pen at x 25, each a radius 3
        // trigger.
        Transform[] way = { Make("EatSpot", 0, 0, level, 3).transform, Make("Pen", 25, 0, level, 3).transform };
        for (int i = 0; i < 3; i++)
        {
            // The flock is Sheep 0 at x -4, Sheep 1 at x 0 and the Goat at x 4, all at z 20.
            Sheep_GoatCOntroller sheep = Animal<Sheep_GoatCOntroller>(i < 2 ? "Sheep " + i : "Goat", 4 * i - 4, 20, level);
            (sheep.Idle, sheep.Run, sheep.Eat) = (Clip("idle"), Clip("run"), Clip("eat"));
            sheep.WayPointsC = way;
            sheep.PlayerC = player.transform;
        }
        IllAnimals ill = Animal<IllAnimals>("Sick Goat", -15, -10, level);
        // The Vet is 10 units from the sick goat: at the agent's default 3.5 that walk takes about
        // 2.86 s.
        ill.wayc = Make("Vet", -25, -10, level).transform;
        ill.Walk = Clip("walk");
        return level;
    }

    static GameObject CowsLevel(LevelManager lm, GameObject player, vThirdPersonController controller)
    {
        GameObject level = Level("Cows", lm, player, 120).gameObject;
        // Home is a radius 3 trigger at (0, 40); the cows test expects its child marker to be gone
        // after the sixth cow arrives.
        GameObject home = Make("Home", 0, 40, level, 3);
        Make("Home Marker", 0, 40, home);
        for (int i = 0; i < 6; i++)
        {
            // Cows line up at x -5, -3, -1, 1, 3 and 5 at z 0.
            MoveHome cow = Animal<MoveHome>("Cow " + i, 2 * i - 5, 0, level);
            (cow.Idle, cow.Run, cow.Walk) = (Clip("idle"), Clip("run"), Clip("walk"));
            cow.EndWay = home.transform;
            cow.PlayerC = player.transform;
            // The cows and the dog get the player's controller so that they can read isSprinting,
            // which the tests set to change their speeds.
            cow.cc = controller;
        }
        FollowMaster dog = Animal<FollowMaster>("Dog", 2, -22, level);
        dog.PlayerC = player.transform;
        dog.cn = controller;
        return level;
    }
}
