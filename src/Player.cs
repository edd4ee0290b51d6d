/*
 * Runs the player ship. It fires bullets on a timer, drifts upward all the time, follows
 * horizontal drags, and tracks timed power-up states. Update drives all of this: it counts down
 * the buff during Game, calls Move during Game and GameOver, and fires during Game only, choosing
 * SpawnBullet or SpawnBullet_San by state. Touching a Food trigger sets the state and restarts the
 * buff clock, and SpawnBullet then rewrites spawnRate for that state. Touching a rock tagged
 * WallItem or StarWallItem calls PlayerDie, which switches GameController to GameOver; ResetPlayer
 * restores state, position and visuals for a new round.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Player : MonoBehaviourEx {

    private void Awake()
    {
        // Static handle that WallManager reads for the player's position; whichever Player wakes
        // last is the one stored.
        _Instance = this;
    }
    private void Start()
    {
        AutoSetGoProperty(this, gameObject);

        InitPlayer();
    }
    public static Player _Instance;
    public Transform ui_ejector;

    [Header("子弹预制体")]
    public GameObject bullet_nor;
    public GameObject bullet_san;
    public GameObject bullet_big;

    /// <summary>
    /// Seconds between shots; the inspector value holds only until the first shot, since
    /// SpawnBullet overwrites it (0.35 Big, 0.2 Normal, 0.1 Speed) and San keeps whatever was set
    /// last.
    /// </summary>
    [Header("子弹生成速率")]
    public float spawnRate = 0.1f;

    [Header("子弹父物体")]
    public GameObject BulletManager;

    /// <summary>
    /// Buff length in seconds, measured by thisStateTime in Update; during its last 3 seconds
    /// foodEffect is swapped for fadeEffect.
    /// </summary>
    [Header("buff持续时间")]
    public float stateTime = 10f;

    [Header("角色状态")]
    public PlayerState playerState;

    [Header("死亡特效")]
    public ParticleSystem dieEffect;
    [Header("倒计时特效")]
    public GameObject fadeEffect;
    [Header("道具特效")]
    public GameObject foodEffect;

    /// <summary>
    /// SpawnBullet returns without firing while this is negative.
    /// </summary>
    [Header("难度")]
    public int level = 1;


    //移动
    public Rigidbody2D rigidBody;
    /// <summary>
    /// Turns the pointer's per-frame x travel in world units into velocity: 0.02 units of drag in
    /// one frame gives 6 units/s at 300.
    /// </summary>
    [Header("x轴移动速率")]
    public float speedX = 300f;
    /// <summary>
    /// Constant upward speed in units per second, applied by Translate in Move.
    /// </summary>
    [Header("y轴移动速率")]
    public float speedY = 3f;

    public Transform ui_tail;

    private SpriteRenderer SP;
    private Vector2 currMousePos;
    /// <summary>
    /// Pointer world position from the previous frame; each drag frame measures its movement
    /// against it.
    /// </summary>
    private Vector2 lastMousePos;
    /// <summary>
    /// Set once the fade warning has started for the current buff, so the effect swap happens only
    /// once per buff.
    /// </summary>
    private bool ifFade = false;
    private void InitPlayer()
    {

        // Endless yoyo loop moving the ejector's local x to 0.08 and back every 0.1 s.
        ui_ejector.DOLocalMoveX(0.08f, 0.1f).SetLoops(-1, LoopType.Yoyo);

        SP = GetComponent<SpriteRenderer>();
        // skinList needs at least one sprite; skinIndex starts at 0 to match this sprite.
        SP.sprite = skinList[0];

        dieEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// thisTime counts up toward spawnRate for firing; thisStateTime counts up toward stateTime for
    /// the buff.
    /// </summary>
    private float thisTime = 0f;
    private float thisStateTime = 0f;

    private void SpawnBullet()
    {
        if (level < 0)
        {
            return;
        }


        GameObject prefab = null;
        if (playerState == PlayerState.Big)
        {
            prefab = bullet_big;
            spawnRate = 0.35f;
            AudioUtil.PlaySpaceKing("superBullet2");
        }
        else if (playerState == PlayerState.Normal)
        {
            prefab = bullet_nor;
            spawnRate = 0.2f;
            AudioUtil.PlaySpaceKing("norBullet2");
        }
        else if (playerState == PlayerState.Speed)
        {
            prefab = bullet_nor;
            AudioUtil.PlaySpaceKing("norBullet2");
            spawnRate = 0.1f;
        }

        // With no state branch matched, prefab stays null and Instantiate fails.
        Instantiate(prefab, ui_ejector.position, Quaternion.identity, BulletManager.transform);

    }

    private int skinIndex = 0;
    public List<Sprite> skinList = new List<Sprite>();
    public void ChangeShip()
    {
        skinIndex++;
        if (skinIndex >= skinList.Count)
        {
            skinIndex = 0;
        }
        // The index wraps: with 3 skins it goes 0, 1, 2, 0.
        SP.sprite = skinList[skinIndex];
        // The effect prefab is found by sprite name, so a sprite named "ship2" loads
        // "Effects/ship2_changeEffect"; it is parented to the player so it follows the ship.
        string effectPath = "Effects/" + skinList[skinIndex].name + "_changeEffect";
        Instantiate(Resources.Load<GameObject>(effectPath), transform.position, Quaternion.identity, transform);
    }

    private void PlayChangeEffect() {

    }

    public void ResetPlayer()
    {
        thisStateTime = 0;
        ifFade = false;
        playerState = PlayerState.Normal;
        // Vector3.down * -3 is (0, 3, 0). The fade back to alpha 1 and the solid collider undo
        // what PlayerDie set.
        transform.position = Vector3.down * -3;
        GetComponent<SpriteRenderer>().material.DOFade(1f, 0.1f);
        GetComponent<BoxCollider2D>().isTrigger = false;
        ui_tail.gameObject.SetActive(true);
        dieEffect.gameObject.SetActive(false);
        rigidBody.velocity = Vector3.zero;
    }

    public void SpawnBullet_San()
    {
        AudioUtil.PlaySpaceKing("norBullet2");


        // The spread prefab is only a carrier: up to three children move under BulletManager, then
        // the empty carrier is destroyed.
        GameObject obj = Instantiate(bullet_san);
        obj.transform.position = ui_ejector.position;
        for (int i = 0; i < 3; i++)
        {
            if (obj.transform.childCount > 0)
            {
                // Child 0 is taken on every pass because reparenting removes it from the carrier
                // and the next child shifts to index 0; the count check covers carriers with fewer
                // than three children.
                obj.transform.GetChild(0).SetParent(BulletManager.transform);
            }

        }
        Destroy(obj);
    }

    private void Update()
    {
        if (playerState != PlayerState.Normal)
        {
            // The buff clock only advances in Game state, so it stands still in any other state.
            if (GameController.gameState == GameController.GameState.Game)
            {
                thisStateTime += Time.deltaTime;
                // With stateTime 10 this window covers thisStateTime from 7 up to but not
                // including 10; earlier in the buff foodEffect is turned on every frame.
                if (stateTime - thisStateTime <= 3 && stateTime - thisStateTime > 0)
                {
                    if (!ifFade)
                    {
                        ifFade = true;
                        foodEffect.gameObject.SetActive(false);
                        fadeEffect.gameObject.SetActive(true);
                    }

                }
                else
                {
                    foodEffect.gameObject.SetActive(true);
                }
                // When the buff expires, both effects turn off, the clock resets and the state
                // goes back to Normal.
                if (thisStateTime > stateTime)
                {
                    if (ifFade)
                    {
                        ifFade = false;

                        fadeEffect.gameObject.SetActive(false);
                    }
                    foodEffect.gameObject.SetActive(false);
                    thisStateTime = 0;
                    playerState = PlayerState.Normal;
                }
            }
        }

        // Move also runs in GameOver, so the ship keeps drifting up after death.
        if (GameController.gameState == GameController.GameState.Game || GameController.gameState == GameController.GameState.GameOver)
        {
            Move();
        }


        if (GameController.gameState == GameController.GameState.Game)
        {
            thisTime += Time.deltaTime;
            if (thisTime >= spawnRate)
            {
                // The leftover time past spawnRate is dropped, so the real interval is spawnRate
                // rounded up to whole frames.
                thisTime = 0f;
                //产生子弹
                if (playerState != PlayerState.San)
                {
                    SpawnBullet();
                }
                else
                {
                    SpawnBullet_San();
                }
            }
        }

    }
    #region 角色移动
    private void Move()
    {

        // The upward drift uses smoothDeltaTime; the bound check follows because Translate can
        // push x past the edge.
        transform.Translate(Vector3.up * speedY * Time.smoothDeltaTime);

        CheckScreenBound();
        //飞机移动
        if (Input.GetMouseButtonDown(0))
        {
            // On the press frame only the anchor is stored, so that frame causes no movement.
            lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            currMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float dist = Mathf.Abs(currMousePos.x - lastMousePos.x);
            float dir = Mathf.Sign(currMousePos.x - lastMousePos.x);

            // dir * dist is the signed x change, so velocity = change * speedX: a move of -0.01
            // gives -3 units/s at 300. The velocity lasts until the next drag frame or the
            // release.
            rigidBody.velocity = Vector2.right * dir * dist * speedX;

            // The anchor advances every frame, so speed follows the per-frame motion and not the
            // total drag.
            lastMousePos = currMousePos;
            CheckScreenBound();//防止划出

        }
        else if (Input.GetMouseButtonUp(0))
        {
            rigidBody.velocity = Vector3.zero;
        }
    }
    /// <summary>
    /// For an orthographic camera, half the visible width is aspect × orthographicSize. On a
    /// 1080×1920 screen with size 5 that is 2.81, so x is held within ±2.11 after the 0.7 margin.
    /// The bounds are taken around world x 0, not around the camera.
    /// </summary>
    private void CheckScreenBound() {
        //获取真实宽度
        float width = (float)Screen.width / Screen.height;
        //获取真正出现的长度
        float widthVisible = width * (Camera.main.orthographicSize);
        Vector3 pos = transform.position;
        if (transform.position.x > widthVisible - 0.7f)
        {
            transform.position = new Vector3(Mathf.Clamp(transform.position.x,-widthVisible+0.7f,widthVisible-0.7f), pos.y, pos.z);
        }
        else if (transform.position.x < -widthVisible + 0.7f)
        {
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -widthVisible + 0.7f, widthVisible - 0.7f), pos.y, pos.z);
        }
    }
    #endregion

    #region 游戏状态
    public PlayerState GetPlayerState() {
        return playerState;
    }
    public void SetPlayerState(PlayerState value) { playerState = value; }
    #endregion
    #region Die
    public void PlayerDie()
    {
        // Order matters: once gameState becomes GameOver, firing stops, and the game-over panel is
        // shown one second later through TimerUtil.
        GameController._Instance.Noise(0.5f,20f);
        AudioUtil.PlayBg(string.Empty,true);
        AudioUtil.PlaySpaceKing("playerDie1");
        GetComponent<SpriteRenderer>().material.DOFade(0f, 0.01f);
        // As a trigger, the collider no longer raises collision callbacks, so the same wall cannot
        // call PlayerDie again.
        GetComponent<BoxCollider2D>().isTrigger = true;

        ui_tail.gameObject.SetActive(false);
        dieEffect.gameObject.SetActive(true);

        fadeEffect.gameObject.SetActive(false);
        foodEffect.gameObject.SetActive(false);
        GameController.gameState = GameController.GameState.GameOver;
        TimerUtil.SetTimeOut(1f, () => { GameController._Instance.ShowGameOverPanel(); });
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // WallItem's own collision handler drains the rock's life on the same contact, so the rock
        // breaks as the player dies.
        if (collision.gameObject.tag.Equals("WallItem")|| collision.gameObject.tag.Equals("StarWallItem"))
        {
            PlayerDie();
        }

    }
    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag.Equals("WallItem") || collision.gameObject.tag.Equals("StarWallItem")) {
            PlayerDie();
        }
    }

    #endregion

    public enum PlayerState
    {
        Normal,
        Speed, //超级加速
        Big, //变大
        San //变成三
    }

    private static TimerUtil.Callback de;


    /// <summary>
    /// Any Food restarts the buff clock and cancels a running fade, so each pickup gives a full
    /// stateTime; the next Update turns foodEffect back on.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Food")) {
            thisStateTime = 0f;
            ifFade = false;
            fadeEffect.gameObject.SetActive(false);
            switch (collision.gameObject.GetComponent<Food>().foodType) {
                case Food.FoodType.Speed:
                    playerState = PlayerState.Speed;
                    break;
                case Food.FoodType.Big:
                    playerState = PlayerState.Big;
                    break;
                case Food.FoodType.San:
                    playerState = PlayerState.San;
                    break;
                default:
                    break;
            }
            
        }
    }
}
