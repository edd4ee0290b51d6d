// The host's part of the Unity editor: builds the game's scene in code (objects, inspector values,
// prefabs and blank placeholder art), as the editor's scene file would hold it.
using System.Collections.Generic;
using System.Text;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build fills every one of these fields with the objects that Program and Status read back; Find
/// and Status read them without null checks, so Build must have run first.
/// </summary>
public class Scene
{
    public Player Player;
    public GameController GameController;
    public CanvasGroup MenuPanel;
    public CanvasGroup GamePanel;
    public CanvasGroup GameOverPanel;
    public GameObject Gift;
    public ShareNative ShareNative;
    public Image MenuSoundImage;
    public Image GameSoundImage;

    // The wall rows wall1 to wall7: rocks by column 1 to 5 (E Easy, M Medium, H Hard, X Hell,
    // . gap), whether the row shuffles, RandomHardLevel's easy/medium/hard counts, and whether
    // the rocks move sideways (AnimationMoveItem, left of the middle to the left, right of it
    // to the right).
    private class Row
    {
        public string Rocks;
        public bool Shuffle;
        public int[] RandomCounts;
        public bool Move;
    }

    /// <summary>
    /// A row's index here is cast to WallManager.WallType and names its object wall&lt;index+1&gt;,
    /// so the order matters; each Rocks string needs five letters and each RandomCounts three
    /// numbers, as WallRow reads that many.
    /// </summary>
    private static readonly Row[] Rows =
    {
        new Row { Rocks = "EEEEE" },
        new Row { Rocks = "MHXHM" },
        new Row { Rocks = "EM.ME" },
        new Row { Rocks = "M.H.M", Shuffle = true },
        new Row { Rocks = "XXXXX", RandomCounts = new[] { 1, 1, 1 } },
        new Row { Rocks = ".H.H.", Move = true },
        new Row { Rocks = "MMEMM" },
    };

    /// <summary>
    /// Each skin name yields one sprite in player.skinList and one
    /// "Effects/&lt;name&gt;_changeEffect" resource, in this order.
    /// </summary>
    private static readonly string[] Skins = { "ship1", "ship2" };

    public static Scene Build()
    {
        // Static game state is reset before anything is built: music on, score zero.
        GameController.isPlayMusic = true;
        GameController.SCORE = 0;
        Scene scene = new Scene();

        GameObject cameraObj = Make("Main Camera", null, 0, 3);
        // Make leaves z at 0, so the position is set again to put the camera 10 units back from
        // the z = 0 plane where every other object sits.
        cameraObj.transform.position = new Vector3(0, 3, -10);
        cameraObj.tag = "MainCamera";
        // Both sizes are 5; the virtual camera copies its lens size onto Camera.main in each
        // LateUpdate anyway.
        cameraObj.AddComponent<Camera>().orthographicSize = 5;
        GameObject vcamObj = Make("CM vcam");
        CinemachineVirtualCamera vcam = vcamObj.AddComponent<CinemachineVirtualCamera>();
        vcam.m_Lens.OrthographicSize = 5;
        vcamObj.AddComponent<CinemachineBasicMultiChannelPerlin>();
        vcamObj.AddComponent<FitScreen>().camera = vcam;

        BgManager bg = Make("BgManager").AddComponent<BgManager>();
        bg.bg1 = Make("bg1", bg.transform, 0, 0);
        bg.bg2 = Make("bg2", bg.transform, 0, 25.68f);
        Make("EffectManager");
        GameObject bulletManager = Make("BulletManager");

        // Prefabs live under an inactive root, so they get no messages.
        Transform prefabs = Make("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // The two hit effects are shared by every bullet prefab made below.
        GameObject hitNor = Effect("hit_nor", prefabs);
        GameObject hitBig = Effect("hit_big", prefabs);
        // The size is the collider's width and half its height: 0.2 gives a 0.2 by 0.4 trigger.
        GameObject bulletNor = Bullet("bullet_nor", "Bullet_nor", prefabs, hitNor, hitBig, 0.2f);
        GameObject bulletBig = Bullet("bullet_big", "Bullet_big", prefabs, hitNor, hitBig, 0.5f);
        // The spread shot is a plain parent holding three Bullet_san bullets turned -15, 0 and 15
        // degrees; the parent itself has no Bullet, collider or tag.
        GameObject bulletSan = Make("bullet_san", prefabs);
        foreach (float angle in new[] { -15f, 0f, 15f })
        {
            Bullet("bullet", "Bullet_san", bulletSan.transform, hitNor, hitBig, 0.2f).transform.rotation = Quaternion.Euler(0, 0, angle);
        }
        foreach (string name in new[] { "norBoom", "superBoom", "prop_red", "prop_green", "prop_blue" })
        {
            // Registered with EngineHost under "Effects/<name>", the path Resources.Load is asked
            // for, as with the sound sprite loaded at the end of Build.
            EngineHost.AddResource("Effects/" + name, Effect(name, prefabs));
        }
        foreach (string skin in Skins)
        {
            EngineHost.AddResource("Effects/" + skin + "_changeEffect", Effect(skin + "_changeEffect", prefabs));
        }
        GameObject food = Make("food", prefabs);
        food.tag = "Food";
        food.AddComponent<SpriteRenderer>();
        food.AddComponent<BoxCollider2D>().isTrigger = true;
        food.AddComponent<Food>();
        // fullWallList gets the rows in Rows order, so entry i is wall<i+1> with type i.
        List<FullWallItem> rows = new List<FullWallItem>();
        for (int i = 0; i < Rows.Length; i++)
        {
            rows.Add(WallRow(i, prefabs));
        }

        GameObject playerObj = Make("Player");
        playerObj.tag = "Player";
        playerObj.AddComponent<SpriteRenderer>();
        // A solid 1 by 1 box, unlike the trigger colliders on bullets, food and nothing else here.
        playerObj.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        Rigidbody2D body = playerObj.AddComponent<Rigidbody2D>();
        // Local offsets from the ship's centre: ejector 0.8 above, tail 0.6 below.
        Make("ejector", playerObj.transform, 0, 0.8f);
        Make("tail", playerObj.transform, 0, -0.6f);
        Player player = playerObj.AddComponent<Player>();
        player.bullet_nor = bulletNor;
        player.bullet_big = bulletBig;
        player.bullet_san = bulletSan;
        player.BulletManager = bulletManager;
        player.rigidBody = body;
        foreach (string skin in Skins)
        {
            player.skinList.Add(Blank(skin));
        }
        player.dieEffect = Make("dieEffect", playerObj.transform).AddComponent<ParticleSystem>();
        player.fadeEffect = Make("fadeEffect", playerObj.transform);
        // The fade and food effects start inactive; dieEffect stays active.
        player.fadeEffect.SetActive(false);
        player.foodEffect = Make("foodEffect", playerObj.transform);
        player.foodEffect.SetActive(false);
        vcam.Follow = playerObj.transform;

        WallManager wallManager = Make("WallManager").AddComponent<WallManager>();
        wallManager.spawnDistance = 4;
        wallManager.fullWallList = rows;
        Make("FoodManager").AddComponent<FoodManager>().foodPrefab = food;
        AdsDemo ads = Make("AdsDemo").AddComponent<AdsDemo>();

        // The UI.
        GameObject menu = Make("MenuPanel");
        scene.MenuPanel = menu.AddComponent<CanvasGroup>();
        Make("hand", menu.transform);
        Button(menu.transform, "changeBtn");
        scene.MenuSoundImage = Button(menu.transform, "soundBtn").GetComponent<Image>();
        Make("drag", menu.transform).AddComponent<Image>();
        scene.Gift = Make("Gift", menu.transform);
        scene.Gift.SetActive(false);
        GameObjectHelper giftHelper = scene.Gift.AddComponent<GameObjectHelper>();
        // Closing the gift goes through GameObjectHelper.HideMe on the Gift object, which starts
        // hidden.
        Button(scene.Gift.transform, "closeGiftBtn").onClick.AddListener(giftHelper.HideMe);
        TextMeshProUGUI bestText = Make("bestText", menu.transform).AddComponent<TextMeshProUGUI>();
        MenuPanel menuPanel = menu.AddComponent<MenuPanel>();

        GameObject game = Make("GamePanel");
        scene.GamePanel = game.AddComponent<CanvasGroup>();
        Button(game.transform, "testBtn");
        scene.GameSoundImage = Button(game.transform, "soundBtn").GetComponent<Image>();
        Text scoreText = Make("scoreText", game.transform).AddComponent<Text>();
        scoreText.text = "0";
        GamePanel gamePanel = game.AddComponent<GamePanel>();
        gamePanel.cm = vcam;
        gamePanel.menuPanel = menuPanel;
        // The two panels hold references to each other, so both must exist before either is wired.
        menuPanel.gamePanel = gamePanel;

        GameObject over = Make("GameOverPanel");
        scene.GameOverPanel = over.AddComponent<CanvasGroup>();
        GameObject cuting = Make("Cuting", over.transform);
        // Cuting starts inactive; ShareNative gets it together with the share and restart buttons,
        // each given its own CanvasGroup, in its cutObjects list.
        cuting.SetActive(false);
        Button shareBtn = Button(over.transform, "shareBtn");
        Button restartBtn = Button(over.transform, "restartBtn");
        scene.ShareNative = shareBtn.gameObject.AddComponent<ShareNative>();
        scene.ShareNative.Cuting = cuting;
        foreach (Button button in new[] { shareBtn, restartBtn })
        {
            button.gameObject.AddComponent<CanvasGroup>();
            scene.ShareNative.cutObjects.Add(button.gameObject);
        }
        TextMeshProUGUI finaText = Make("finaText", over.transform).AddComponent<TextMeshProUGUI>();
        over.AddComponent<GameOverPanel>();

        GameObject controllerObj = Make("GameController");
        GameController controller = controllerObj.AddComponent<GameController>();
        controller.MenuPanel = scene.MenuPanel;
        controller.GamePanel = scene.GamePanel;
        controller.GameOverPanel = scene.GameOverPanel;
        controller.scoreText = scoreText;
        controller.ui_bestText = bestText;
        controller.ui_finaText = finaText;
        controller.cinemaChine = vcam;
        controller.norTextParticle = Make("norTextParticle").AddComponent<ParticleSystem>();
        controller.bigTextParticle = Make("bigTextParticle").AddComponent<ParticleSystem>();
        controller.adsDemo = ads;

        // Blank 4 by 4 sprites registered under Textures/yunshi1 to yunshi5 and Textures/food1 to
        // food3.
        for (int i = 1; i <= 5; i++)
        {
            EngineHost.AddResource("Textures/yunshi" + i, Blank("yunshi" + i));
        }
        for (int i = 1; i <= 3; i++)
        {
            EngineHost.AddResource("Textures/food" + i, Blank("food" + i));
        }
        EngineHost.AddResource("Textures/sound_on", Blank("sound_on"));
        EngineHost.AddResource("Textures/sound_off", Blank("sound_off"));
        foreach (string clip in new[] { "bg3_01", "norBullet2", "superBullet2", "stoneBreak", "stoneBreak2", "daoju", "playerDie1" })
        {
            // One second of mono audio at 44100 Hz (44100 samples, not streamed), with no sample
            // data set.
            EngineHost.AddResource("Sounds/" + clip, AudioClip.Create(clip, 44100, 1, 44100, false));
        }
        // Both sound buttons start on sound_on, matching isPlayMusic set true at the top; the game
        // panel's button shares the menu's sprite.
        scene.MenuSoundImage.sprite = Resources.Load<Sprite>("Textures/sound_on");
        scene.GameSoundImage.sprite = scene.MenuSoundImage.sprite;
        scene.Player = player;
        scene.GameController = controller;
        return scene;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to it (world coordinates
    /// when there is none), and z is always 0.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// A 4 by 4 texture wrapped whole in a sprite pivoted at its centre; the name is what Status
    /// prints for the ship's sprite and the sound button.
    /// </summary>
    private static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// The Image sits on the same object as the Button; Build reads it back with
    /// GetComponent&lt;Image&gt;() for the sound buttons.
    /// </summary>
    private static Button Button(Transform parent, string name)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Each effect is a root with AutoDestroyEffct and one child named particle holding a
    /// ParticleSystem.
    /// </summary>
    private static GameObject Effect(string name, Transform parent)
    {
        GameObject effect = Make(name, parent);
        Make("particle", effect.transform).AddComponent<ParticleSystem>();
        effect.AddComponent<AutoDestroyEffct>();
        return effect;
    }

    /// <summary>
    /// Makes a tagged trigger with a Rigidbody2D and a Bullet that holds both hit effect prefabs.
    /// </summary>
    private static GameObject Bullet(string name, string tag, Transform parent, GameObject hitNor, GameObject hitBig, float size)
    {
        GameObject go = Make(name, parent);
        go.tag = tag;
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size * 2);
        box.isTrigger = true;
        go.AddComponent<Rigidbody2D>();
        Bullet bullet = go.AddComponent<Bullet>();
        bullet.norEffectPrefab = hitNor;
        bullet.bigEffctPrefab = hitBig;
        return go;
    }

    /// <summary>
    /// Trace for "EM.ME": column 1 is E, tier 0, placed at (1 - 3) * WallItem.Width, two widths
    /// left of centre; column 3 is '.', IndexOf gives -1 and no rock is made, though a rock there
    /// would sit at 0.
    /// </summary>
    private static FullWallItem WallRow(int index, Transform parent)
    {
        Row row = Rows[index];
        GameObject go = Make("wall" + (index + 1), parent);
        go.tag = "FullWall";
        for (int x = 1; x <= 5; x++)
        {
            // tier is the letter's place in "EMHX", 0 to 3, cast directly to WallItem.LifeType.
            int tier = "EMHX".IndexOf(row.Rocks[x - 1]);
            if (tier < 0)
            {
                continue;
            }
            GameObject rock = Make("rock" + x, go.transform, (x - 3) * WallItem.Width, 0);
            rock.tag = "WallItem";
            rock.AddComponent<SpriteRenderer>();
            rock.AddComponent<BoxCollider2D>().size = new Vector2(WallItem.Width, WallItem.Height);
            Make("lifeText", rock.transform).AddComponent<TextMeshPro>();
            Make("star", rock.transform).AddComponent<SpriteRenderer>();
            WallItem item = rock.AddComponent<WallItem>();
            item.XAxes = x;
            item.lifeType = (WallItem.LifeType)tier;
            if (row.Move)
            {
                // For ".H.H." the rock in column 2 moves LEFT and the one in column 4 RIGHT; a
                // column-3 rock would also get RIGHT.
                rock.AddComponent<AnimationMoveItem>().type = x < 3 ? AnimationMoveItem.MoveType.LEFT : AnimationMoveItem.MoveType.RIGHT;
            }
        }
        FullWallItem wall = go.AddComponent<FullWallItem>();
        // wall1 gets type 0, wall2 type 1, and so on.
        wall.type = (WallManager.WallType)index;
        wall.Height = WallItem.Height;
        wall.isShuffle = row.Shuffle;
        // Only rows with RandomCounts (wall5 here) get a RandomHardLevel, its counts taken in
        // easy, medium, hard order.
        if (row.RandomCounts != null)
        {
            RandomHardLevel level = go.AddComponent<RandomHardLevel>();
            level.easyCount = row.RandomCounts[0];
            level.mediumCount = row.RandomCounts[1];
            level.hardCount = row.RandomCounts[2];
        }
        return wall;
    }

    /// <summary>
    /// The active object of that name, looked for first in the panel shown, then anywhere.
    /// </summary>
    public GameObject Find(string name)
    {
        foreach (CanvasGroup panel in new[] { MenuPanel, GamePanel, GameOverPanel })
        {
            if (panel.blocksRaycasts)
            {
                GameObject found = FindIn(panel.transform, name);
                if (found != null)
                {
                    return found;
                }
            }
        }
        return GameObject.Find(name);
    }

    /// <summary>
    /// Depth-first with the parent checked before its children; the first match wins, and an
    /// inactive object hides its whole subtree because activeInHierarchy is false throughout it.
    /// </summary>
    private static GameObject FindIn(Transform parent, string name)
    {
        if (!parent.gameObject.activeInHierarchy)
        {
            return null;
        }
        if (parent.name == name)
        {
            return parent.gameObject;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject found = FindIn(parent.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so prefabs under the inactive Prefabs
    /// root are never counted; a tag given twice is counted twice, and no tags gives 0.
    /// </summary>
    public static int Count(params string[] tags)
    {
        int count = 0;
        foreach (string tag in tags)
        {
            count += GameObject.FindGameObjectsWithTag(tag).Length;
        }
        return count;
    }

    /// <summary>
    /// Until AudioUtil has created its object this gives false; GetComponent picks one of that
    /// object's two AudioSources.
    /// </summary>
    public static bool MusicPlaying()
    {
        GameObject audio = GameObject.Find("AudioUtil");
        return audio != null && audio.GetComponent<AudioSource>().isPlaying;
    }

    /// <summary>
    /// One line of what the screen shows.
    /// </summary>
    public string Status()
    {
        // Menu wins if its alpha is above 0, then Game; when both are 0, GameOver is printed
        // whatever its own alpha.
        string panel = MenuPanel.alpha > 0 ? "Menu" : GamePanel.alpha > 0 ? "Game" : "GameOver";
        // An override sprite, when set, is what the Image shows, so it is printed in place of the
        // base sprite.
        Sprite sound = MenuSoundImage.overrideSprite != null ? MenuSoundImage.overrideSprite : MenuSoundImage.sprite;
        Vector3 pos = Player.transform.position;
        StringBuilder line = new StringBuilder();
        line.AppendFormat("t={0:0.00} panel={1}{2}", Time.time, panel, Gift.activeInHierarchy ? " gift" : "");
        line.AppendFormat(" score={0} best={1} final={2}", GameController.scoreText.text, GameController.ui_bestText.text, GameController.ui_finaText.text);
        // The ?. operator prints an empty sprite name when the ship's SpriteRenderer has no
        // sprite.
        line.AppendFormat(" ship=({0:0.00},{1:0.00}) {2} {3}", pos.x, pos.y, Player.playerState, Player.GetComponent<SpriteRenderer>().sprite?.name);
        line.AppendFormat(" sound={0} music={1}", sound.name, MusicPlaying() ? "on" : "off");
        // Rocks count both the WallItem and StarWallItem tags, bullets all three bullet tags.
        line.AppendFormat(" rocks={0} bullets={1} food={2}", Count("WallItem", "StarWallItem"), Count("Bullet_nor", "Bullet_big", "Bullet_san"), Count("Food"));
        return line.ToString();
    }
}
