/*
 * Drives the example game through Play: each test builds a scene, taps named buttons or moves the
 * pointer through EngineHost, and lets time pass only with Play.Wait at 60 frames a second.
 * Assertions then read the panels' CanvasGroup alphas, GameController's static score and state,
 * and objects found by tag. Waits are picked just either side of the delays they check, such as
 * the one second before the game-over panel shows.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void MenuShowsBestScoreInKFormatAboveAThousand()
    {
        string dir = Play.TempDir();
        Application.persistentDataPath = dir;
        PlayerPrefs.SetInt("BestScore", 1000);
        // 1000 still shows as digits and 12345 as 12.3K, so the short form begins above 1000 and
        // keeps one decimal.
        Assert.Equal("1000", Play.NewScene(dir).GameController.ui_bestText.text);
        PlayerPrefs.SetInt("BestScore", 12345);
        Assert.Equal("12.3K", Play.NewScene(dir).GameController.ui_bestText.text);
    }

    [Fact]
    public void GiftShowsOnTheFirstLaunchOnlyAndHoldsBackTheStart()
    {
        string dir = Play.TempDir();
        Scene scene = Play.NewScene(dir, gift: true);
        Assert.True(scene.Gift.activeSelf);
        Assert.NotEqual(0, scene.Find("hand").transform.localPosition.x);
        // While the gift is open, tapping drag leaves the menu up; once the gift is closed the
        // same tap starts the game.
        Play.Tap(scene, "drag");
        Assert.Equal(1, scene.MenuPanel.alpha);
        Play.Tap(scene, "closeGiftBtn");
        Assert.False(scene.Gift.activeSelf);
        Play.Tap(scene, "drag");
        Assert.Equal(1, scene.GamePanel.alpha);
        // A second scene in the same PlayerPrefs folder shows no gift, so having seen it is saved
        // there.
        Assert.False(Play.NewScene(dir, gift: true).Gift.activeSelf);
    }

    [Fact]
    public void StartShowsTheGamePanelPlaysMusicAndSpawnsRowsAhead()
    {
        Scene scene = Play.StartRun();
        Assert.Equal(GameController.GameState.Game, GameController.gameState);
        Assert.Equal((0f, 1f, 0f), (scene.MenuPanel.alpha, scene.GamePanel.alpha, scene.GameOverPanel.alpha));
        Assert.Equal(0, GameController.SCORE);
        Assert.True(Scene.MusicPlaying());
        Assert.NotEmpty(Play.Rocks());
        Assert.All(Play.Rocks(), rock => Assert.True(rock.transform.position.y > scene.Player.transform.position.y + 4));
    }

    [Fact]
    public void DragSteersWithinTheScreenAndLiftingStops()
    {
        Transform ship = Play.StartRun().Player.transform;
        // A 20-pixel move to the right over 0.05 s must carry the ship right of centre.
        EngineHost.PointerDown(new Vector2(540, 400));
        Play.Wait(0.05f);
        EngineHost.PointerMove(new Vector2(560, 400));
        Play.Wait(0.05f);
        Assert.True(ship.position.x > 0);
        // The view's half-width is orthographicSize times 1080 / 1920 and the ship stops 0.7
        // inside it; with the size 7.5 / 1.125 ≈ 6.667 checked below, the half-width is 3.75 and
        // the edge 3.05.
        float edge = Camera.main.orthographicSize * 1080f / 1920f - 0.7f;
        EngineHost.PointerMove(new Vector2(1080, 400));
        Play.Wait(0.1f);
        Assert.Equal(edge, ship.position.x, 3);
        EngineHost.PointerMove(new Vector2(0, 400));
        Play.Wait(0.1f);
        Assert.Equal(-edge, ship.position.x, 3);
        // The last move is applied for one frame before the lift; after the lift x must not change
        // over 0.2 s.
        EngineHost.PointerMove(new Vector2(100, 400));
        Play.Wait(1 / 60f);
        EngineHost.PointerUp();
        Play.Wait(1 / 60f);
        float x = ship.position.x;
        Play.Wait(0.2f);
        Assert.Equal(x, ship.position.x);
    }

    [Fact]
    public void BulletsBreakRocksForScoreAndGoWhenOutOfView()
    {
        Scene scene = Play.StartRun();
        WallItem[] rocks = Play.Rocks().Select(r => r.GetComponent<WallItem>()).ToArray();
        int[] lives = rocks.Select(r => r.life).ToArray();
        Vector3 pos = scene.Player.transform.position;
        // The ship is put at the x of the lowest rock, the nearest one ahead, so its bullets reach
        // a rock within 1.2 s.
        scene.Player.transform.position = new Vector3(rocks.OrderBy(r => r.transform.position.y).First().transform.position.x, pos.y, pos.z);
        Play.Wait(1.2f);
        // A destroyed rock compares equal to null through Unity's overloaded equality, so either a
        // destroyed rock or a lost life counts as a hit.
        Assert.Contains(rocks.Select((r, i) => r == null || r.life < lives[i]), hit => hit);
        Assert.True(GameController.SCORE > 0);
        Assert.Equal(GameController.SCORE.ToString(), scene.GameController.scoreText.text);
        Assert.True(GameObject.Find("EffectManager").transform.childCount > 0);

        // A bullet placed at y 100 is out of view and must be gone after one frame.
        GameObject stray = Object.Instantiate(scene.Player.bullet_nor, new Vector3(0, 100, 0), Quaternion.identity);
        Play.Wait(1 / 60f);
        Assert.True(stray == null);
    }

    [Fact]
    public void EachStateFiresItsOwnBullets()
    {
        Player player = Play.StartRun().Player;
        player.SetPlayerState(Player.PlayerState.Speed);
        Play.Wait(0.3f);
        // In the Speed state the fire interval is expected to be 0.1 s.
        Assert.Equal(0.1f, player.spawnRate);
        player.SetPlayerState(Player.PlayerState.Big);
        Play.Wait(0.5f);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Bullet_big"));
        player.SetPlayerState(Player.PlayerState.San);
        Play.Wait(0.4f);
        int spread = GameObject.FindGameObjectsWithTag("Bullet_san").Length;
        // Spread shots come three at a time, so the count is a multiple of 3, and each is parented
        // under BulletManager.
        Assert.True(spread > 0 && spread % 3 == 0);
        Assert.All(GameObject.FindGameObjectsWithTag("Bullet_san"), b => Assert.Equal("BulletManager", b.transform.parent.name));
    }

    [Fact]
    public void BreakingTheStarShakesAndBreaksTheRocksInView()
    {
        Scene scene = Play.StartRun();
        // If no star rock was spawned, one is made on WallManager's first child by setting
        // isHaveStar and calling RandomStarWall.
        if (GameObject.FindGameObjectsWithTag("StarWallItem").Length == 0)
        {
            WallManager._Instance.isHaveStar = true;
            WallManager._Instance.transform.GetChild(0).GetComponent<FullWallItem>().RandomStarWall();
        }
        WallItem star = GameObject.FindGameObjectsWithTag("StarWallItem").Single().GetComponent<WallItem>();
        // Taking all its life breaks the star; within one frame no rock may be left in view,
        // isHaveStar is cleared and the camera noise amplitude is 0.25, back to 0 after 0.6 s.
        star.LoseLife(star.life);
        Play.Wait(1 / 60f);
        Assert.True(star == null);
        Assert.DoesNotContain(Play.Rocks(), r => UnityHelper.GetInstance().IsInView(r.transform.position));
        Assert.False(WallManager._Instance.isHaveStar);
        var noise = scene.GameController.cinemaChine.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        Assert.Equal(0.25f, noise.m_AmplitudeGain);
        Play.Wait(0.6f);
        Assert.Equal(0, noise.m_AmplitudeGain);
    }

    [Fact]
    public void Every200PointsRaiseTheLifeRangeBy2()
    {
        Play.StartRun();
        // At 199 points the life range is 4 to 8; the 200th point moves both ends up by 2, to 6
        // and 10.
        GameController._Instance.AddScore(199);
        Assert.Equal((4, 8), (WallManager._Instance.GetMinLife(), WallManager._Instance.GetMaxLife()));
        GameController._Instance.AddScore(1);
        Assert.Equal((6, 10), (WallManager._Instance.GetMinLife(), WallManager._Instance.GetMaxLife()));
    }

    [Fact]
    public void FoodGivesItsStateForStateTimeAndFoodLeftBehindGoes()
    {
        Player player = Play.StartRun().Player;
        player.GetComponent<BoxCollider2D>().isTrigger = true;
        // With stateTime 4 the food state lasts about 4 s: by 1.55 s after pickup the fade effect
        // has replaced the food effect, and by about 4.15 s the state is back to Normal.
        player.stateTime = 4;
        GameObject food = GameObject.FindGameObjectsWithTag("Food").Single();
        string type = food.GetComponent<Food>().foodType.ToString();
        food.transform.position = player.transform.position;
        Play.Wait(0.05f);
        Assert.True(food == null);
        Assert.Equal(type, player.playerState.ToString());
        Assert.True(player.foodEffect.activeSelf);
        Play.Wait(1.5f);
        Assert.True(player.fadeEffect.activeSelf);
        Assert.False(player.foodEffect.activeSelf);
        Play.Wait(2.6f);
        Assert.Equal(Player.PlayerState.Normal, player.playerState);
        Assert.False(player.fadeEffect.activeSelf);

        GameObject next = GameObject.FindGameObjectsWithTag("Food").Single();
        // Food 3.5 units below the ship counts as left behind and must be gone within one frame.
        next.transform.position = player.transform.position + Vector3.down * 3.5f;
        Play.Wait(1 / 60f);
        Assert.True(next == null);
    }

    [Fact]
    public void TouchingARockEndsTheRunAndShowsTheFinalScoreAfterASecond()
    {
        Scene scene = Play.StartRun();
        GameController._Instance.AddScore(7);
        // Play.Die moves a rock that has no AnimationMoveItem onto the ship; the run ends at once,
        // with the game panel still showing, music stopped and the die effect active.
        Play.Die(scene);
        Assert.Equal(GameController.GameState.GameOver, GameController.gameState);
        Assert.Equal(1, scene.GamePanel.alpha);
        Assert.False(Scene.MusicPlaying());
        Assert.True(scene.Player.dieEffect.gameObject.activeSelf);
        // The game-over panel and final score appear only after one second.
        Play.Wait(1f);
        Assert.Equal(1, scene.GameOverPanel.alpha);
        Assert.Equal(GameController.SCORE.ToString(), scene.GameController.ui_finaText.text);
    }

    [Fact]
    public void RestartGoesBackToTheMenuWithEverythingReset()
    {
        Scene scene = Play.StartRun();
        GameController._Instance.AddScore(7);
        Play.Die(scene);
        Play.Wait(1f);
        Play.Tap(scene, "restartBtn");
        Assert.Equal(1, scene.MenuPanel.alpha);
        Assert.Equal((0, "0"), (GameController.SCORE, scene.GameController.scoreText.text));
        // Restart puts the ship back at (0, 3, 0) with a solid collider and clears every rock,
        // bullet and food.
        Assert.Equal(new Vector3(0, 3, 0), scene.Player.transform.position);
        Assert.False(scene.Player.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Empty(Play.Rocks());
        Assert.Equal(0, Scene.Count("Bullet_nor", "Bullet_big", "Bullet_san", "Food"));
    }

    [Fact]
    public void ChangeShipCyclesTheSkins()
    {
        Scene scene = Play.NewScene();
        SpriteRenderer ship = scene.Player.GetComponent<SpriteRenderer>();
        int children = scene.Player.transform.childCount;
        // The first change shows ship2 and adds a child to the ship; a second tap is back at
        // ship1.
        Play.Tap(scene, "changeBtn");
        Assert.Equal("ship2", ship.sprite.name);
        Assert.Equal(children + 1, scene.Player.transform.childCount);
        Play.Tap(scene, "changeBtn");
        Assert.Equal("ship1", ship.sprite.name);
    }

    [Fact]
    public void BothSoundButtonsSwitchTheMusicAndBothIcons()
    {
        Scene scene = Play.NewScene();
        // One tap turns both the menu and game icons off and the run started next plays no music;
        // a second tap during the run turns icons and music back on.
        Play.Tap(scene, "soundBtn");
        Assert.Equal(("sound_off", "sound_off"), (scene.MenuSoundImage.overrideSprite.name, scene.GameSoundImage.overrideSprite.name));
        Play.Tap(scene, "drag");
        Assert.False(Scene.MusicPlaying());
        Play.Tap(scene, "soundBtn");
        Assert.Equal(("sound_on", "sound_on"), (scene.MenuSoundImage.overrideSprite.name, scene.GameSoundImage.overrideSprite.name));
        Assert.True(Scene.MusicPlaying());
    }

    [Fact]
    public void BestScoreIsKeptInPlayerPrefs()
    {
        string dir = Play.TempDir();
        Scene scene = Play.NewScene(dir);
        Play.Tap(scene, "drag");
        GameController._Instance.AddScore(42);
        // In a new PlayerPrefs folder the best score is 0, while a new scene in the first folder
        // still shows 42.
        Application.persistentDataPath = Play.TempDir();
        Assert.Equal(0, PlayerPrefs.GetInt("BestScore", 0));
        Assert.Equal("42", Play.NewScene(dir).GameController.ui_bestText.text);
    }

    [Fact]
    public void ScreenFitsAndTheBackgroundScrollsAndWraps()
    {
        Play.NewScene();
        // 7.5 / (2 × 1080 / 1920) = 7.5 / 1.125 ≈ 6.667.
        Assert.Equal(7.5f / (2 * 1080f / 1920f), Camera.main.orthographicSize, 3);
        Transform bg1 = GameObject.Find("bg1").transform;
        float y = bg1.position.y;
        // 5 units a second at 60 frames a second, not 60 fixed steps of 0.02 s
        Play.Wait(1f);
        Assert.Equal(y - 5, bg1.position.y, 3);
        // After 5.5 s in all, bg1 has moved below its wrap point and jumped back above 20.
        Play.Wait(4.5f);
        Assert.True(bg1.position.y > 20);
    }
}
