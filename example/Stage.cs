/*
 * Builds a fresh stage in a fixed order: the scene load clears every object and the statics are
 * reset. Then the managers, camera, player, melee enemy, battery and tower, and message director
 * are made and wired. The order matters because AddComponent runs Awake at once, so GameManager.me
 * and the loaded sprites exist before later objects need them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds one stage's objects from an empty scene and wires their fields as Unity's
/// inspector would. The example runs it; the tests build theirs the same way.
/// </summary>
public class Stage
{
    public GameManager game;
    public AudioSource sound;
    public Camera camera;
    public Player player;
    public Attack_melee enemy;
    public PolyNavAgent agent;
    public Battery battery;
    public GameObject tower;
    public MsgDirector director;
    public Text stage, stageNum, stageDesc;
    public Animator animation;

    public Stage(int level = 12, GameMode mode = GameMode.SINGLE, int scene = 1)
    {
        SceneManager.LoadScene(scene);
        // These statics outlive a scene load, so each stage sets them again; without this, a
        // previous stage or test would leak its level, mode or flags into this one.
        GameManager.nLevel = level;
        GameManager.GM = mode;
        MsgDirector.nStage_count = 0;
        Player.bPlayable = true;
        CameraScript.CameraToPlayerActive = true;

        game = Make("GameManager", 0, 0).AddComponent<GameManager>();
        Make("ResourceManager", 0, 0).AddComponent<ResourceManager>();
        // The AudioSource goes on the same object as SoundManager, whose DamagedBox plays through
        // GetComponent<AudioSource>.
        sound = Make("SoundManager", 0, 0).AddComponent<AudioSource>();
        sound.gameObject.AddComponent<SoundManager>();
        GameObject map = Make("PolyNav", 0, 0);
        map.AddComponent<PolyNav2D>();
        Make("Obstacle", -6, 3, map.transform).AddComponent<PolyNavObstacle>();
        camera = Make("Main Camera", -10, 0).AddComponent<Camera>();
        // Make always leaves z at 0, so the camera's depth is set afterwards.
        camera.transform.position = new Vector3(-10, 0, -3);
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<CameraScript>();

        GameObject hero = Make("Player", 8, 0);
        hero.tag = "Player";
        hero.AddComponent<BoxCollider2D>();
        player = hero.AddComponent<Player>();
        hero.AddComponent<Gunner>();

        GameObject attacker = Make("Attacker", -6, 0);
        attacker.layer = LayerMask.NameToLayer("Enemy");
        attacker.AddComponent<BoxCollider2D>();
        agent = attacker.AddComponent<PolyNavAgent>();
        agent.maxSpeed = 2;
        attacker.AddComponent<Animator>();
        enemy = attacker.AddComponent<Attack_melee>();
        // The 8 by 8 box centred on (-6, 0) spans x from -10 to -2 and y from -4 to 4. It is
        // disabled so that it makes no contacts or ray hits in this engine, while its size stays
        // readable.
        enemy.MoveRange = Make("MoveRange", -6, 0).AddComponent<BoxCollider2D>();
        enemy.MoveRange.size = new Vector2(8, 8);
        enemy.MoveRange.enabled = false;
        enemy.NemoTransform = hero.transform;

        tower = Make("E_tower", 6, -2);
        tower.AddComponent<E_tower>();
        GameObject turret = Make("Turret_battery", 6, -4);
        // Singleton's cached instance survives the scene load, but a destroyed object compares
        // equal to null, so this finds the new ResourceManager. A missing Turret_battery sprite
        // makes the dictionary indexer throw KeyNotFoundException.
        turret.AddComponent<SpriteRenderer>().sprite = Singleton<ResourceManager>.Instance.Source["Turret_battery"];
        turret.AddComponent<BoxCollider2D>().isTrigger = true;
        Make("Light", 6, -4, turret.transform);
        Make("Spark", 6, -4, turret.transform);
        // Battery is added last on the turret, so whatever its Awake or OnEnable looks up on the
        // object or its children is already there.
        battery = turret.AddComponent<Battery>();
        battery.E_tower = tower;

        director = Make("MsgDirector", 0, 0).AddComponent<MsgDirector>();
        stage = director.stage = Title("Stage", 1);
        stageNum = director.stage_num = Title("StageNum", 0);
        stageDesc = director.stage_desc = Title("StageDesc", -1);
        director.stage_num_texts = Enumerable.Range(1, 20).Select(n => "Stage description " + n).ToArray();
        director.blackScreen = Screen("BlackScreen", true);
        director.whiteScreen = Screen("WhiteScreen", false);
        director.Result_Multi = Screen("Result_Multi", false);
        director.Tuto_msg1 = Screen("Tuto_msg1", false);
        director.Tuto_msg2 = Screen("Tuto_msg2", false);
        director.Tuto_msg3 = Screen("Tuto_msg3", false);
        director.AchievementsDesc = Make("AchievementsDesc", 0, -3);
        foreach (string name in new[] { "Achievement1Title", "Achievement1Value", "Achievement2Title", "Achievement2Value" })
        {
            Make(name, 0, -3, director.AchievementsDesc.transform).AddComponent<Text>();
        }
        director.btnNum = "Submit";
        director.bIntrofirstplay = true;
        director.bIngamefirstplay = true;
        if (scene == 2)
        {
            animation = Make("animation", 0, 0).AddComponent<Animator>();
        }
    }

    /// <summary>
    /// Position is set before the parent, and the parent setter keeps the world position, so x and
    /// y are world coordinates with or without a parent.
    /// </summary>
    public static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        made.transform.parent = parent;
        return made;
    }

    static Text Title(string name, float y)
    {
        Text title = Make(name, 0, y).AddComponent<Text>();
        // Alpha 0 makes the text start invisible.
        title.color = new Color(1, 1, 1, 0);
        return title;
    }

    static GameObject Screen(string name, bool active)
    {
        GameObject screen = Make(name, 0, 0);
        screen.AddComponent<SpriteRenderer>();
        screen.SetActive(active);
        return screen;
    }
}
