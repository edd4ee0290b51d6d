/*
 * Handles one breakable rock: its life is shown as coloured text, rolled by tier from
 * WallManager's ranges, and turned into score. Start hides the star child unless ShowStar already
 * ran, adds a rolled life and picks one of five sprites. Bullets lower life in OnTriggerEnter2D
 * and the player's touch drains it in OnCollisionEnter2D. At zero, DestroyWall scores what life is
 * left, removes the object and spawns a burst effect; a star rock also makes WallManager clear the
 * other visible rocks.
 */
using UnityEngine;
using TMPro;

public class WallItem : MonoBehaviourEx
{
    public static float Width = 1.35f;
    public static float Height = 1.368f;

    public TextMeshPro ui_lifeText;

    /// <summary>
    /// Column number 1–5; RandomHardLevel matches it to assign the tier.
    /// </summary>
    public int XAxes;//第几行
    public int life;//血量

    public LifeType lifeType;//声明枚举

    /// <summary>
    /// ChooseOneStone appends a number 1–5 to this base path to pick the sprite.
    /// </summary>
    private string path = "Textures/yunshi";
    private string norBoomPath = "Effects/norBoom";
    private string superBoomPath = "Effects/superBoom";

    #region effect color
    /// <summary>
    /// RGB on a 0–255 scale; SetColor divides each channel by 255.
    /// </summary>
    private Vector3 color_1 = new Vector3(215,255,146);

    private Vector3 color_2 = new Vector3(243, 255, 80);

    private Vector3 color_3 = new Vector3(255,217,80);

    private Vector3 color_4 = new Vector3(255,87,80);

    private Vector3 color_5 = new Vector3(246,0,60);
    #endregion

    public enum LifeType{
        //声明枚举
        Easy, Medium, Hard, Hell
    }

    /// <summary>
    /// Set by ShowStar; it selects the star sound, the star burst effect and the clearing of
    /// visible rocks on break.
    /// </summary>
    bool isStar;

    private void Awake()
    {
        AutoSetGoProperty(this, gameObject);
    }

    private Transform effectParent;
    // Start is called before the first frame update
    private void Start()
    {
        effectParent = GameObject.Find("EffectManager").transform;
        if (!isStar)
        {
            // Child 1 is the object that ShowStar turns on.
            transform.GetChild(1).gameObject.SetActive(false);            
        }
        // Added to what the rock already has, so a star's extra life from ShowStar is kept.
        life += RandomLife();
        SetLifeText();

        ChooseOneStone();
    }

    /// <summary>
    /// Int ranges exclude the maximum. With the defaults min 4, max 8 and rate 2: Easy rolls 4–7,
    /// Medium 6–9, Hard 8–11, and Hell 10–15 because its upper bound adds four rates instead of
    /// three. WallManager.AddDifficult moves every tier up together.
    /// </summary>
    private int RandomLife()
    {
        switch (lifeType)
        {
            case LifeType.Easy:
                return Random.Range(WallManager._Instance.GetMinLife(), WallManager._Instance.GetMaxLife());
            case LifeType.Medium:
                return Random.Range(WallManager._Instance.GetMinLife()+WallManager._Instance.GetLifeRate(), WallManager._Instance.GetMaxLife() + WallManager._Instance.GetLifeRate());
            case LifeType.Hard:
                return Random.Range(WallManager._Instance.GetMinLife() + WallManager._Instance.GetLifeRate()*2, WallManager._Instance.GetMaxLife() + WallManager._Instance.GetLifeRate()*2);
            case LifeType.Hell:
                return Random.Range(WallManager._Instance.GetMinLife() + WallManager._Instance.GetLifeRate() * 3, WallManager._Instance.GetMaxLife() + WallManager._Instance.GetLifeRate() * 4);

        }
        return 0;
    }

    private void ChooseOneStone() {
        path+= Random.Range(1, 6);
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(path);
    }

    public void ShowStar()
    {
        isStar = true;
        // Adds 5–19 life. The retag takes the rock out of StarWallBreak's search for "WallItem",
        // but Player still dies on contact with it.
        life += Random.Range(5, 20);
        SetLifeText();
        transform.GetChild(1).gameObject.SetActive(true);
       transform.tag = "StarWallItem";
    }

    public void LoseLife(int num) {
        life -= num;
        SetLifeText();
        // SetLifeText has already clamped life to 0 here, so the DestroyWall that follows scores
        // nothing extra.
        if (life <= 0) {           
            DestroyWall();
            if (isStar)
            {
                AudioUtil.PlaySpaceKing("stoneBreak");
                WallManager._Instance.StarWallBreak();
            }
            else
            {
                AudioUtil.PlaySpaceKing("stoneBreak2");
            }
        }
    }
    #region 设置墙体等级 颜色
    /// <summary>
    /// The colour bands are below 10, 10–19, 20–29, 30–49 and 50 and up; for example, life 25 gets
    /// color_3.
    /// </summary>
    private void SetColor() {
        //215 255,146
        //243 255 80
        //255 217 80
        //255 87 80
        //246 0,60
        if (life < 10)
        {
            ui_lifeText.color = new Color(color_1.x / 255, color_1.y / 255, color_1.z / 255);
        }
        else if (life >= 10 && life < 20) {
            ui_lifeText.color = new Color(color_2.x / 255, color_2.y / 255, color_2.z / 255);
        }
        else if (life >= 20 && life < 30) {
            ui_lifeText.color = new Color(color_3.x / 255, color_3.y / 255, color_3.z / 255);
        }
        else if (life >= 30 && life < 50) {
            ui_lifeText.color = new Color(color_4.x / 255, color_4.y / 255, color_4.z / 255);
        }
        else if (life >= 50) {
            ui_lifeText.color = new Color(color_5.x / 255, color_5.y / 255, color_5.z / 255);
        }
    }
    public void SetLifeText() {
        if (life < 0) {
            life = 0;
        }

        ui_lifeText.text = life+string.Empty;
        SetColor();
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDestroy()
    {
        if (isStar)
        {
            WallManager._Instance.isHaveStar = false;
        }
    }

    #region 摧毁墙体 -- 产生特效
    public void DestroyWall() {
        // Scores the life left now: 0 after a break by damage, but the full life when
        // StarWallBreak destroys the rock. Destroy takes effect at the end of the frame, so
        // transform.position is still valid for the effect.
        GameController._Instance.AddScore(life);
        Destroy(gameObject);
        PlayWallEffect(transform.position);
    }

    public void PlayWallEffect(Vector3 pos) {
        ParticleSystem effect = null;
        if (!isStar)
        {
            effect = Instantiate(Resources.Load<GameObject>(norBoomPath), pos, Quaternion.identity,effectParent).GetComponentInChildren<ParticleSystem>();

        }
        else {
            
            // Star bursts also call GameController.Noise, as PlayerDie does with other values.
            effect = Instantiate(Resources.Load<GameObject>(superBoomPath), pos, Quaternion.identity, effectParent).GetComponentInChildren<ParticleSystem>();
            GameController._Instance.Noise(0.25f, 20f);
        }
    }
    #endregion

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Player")) {
            // The player's touch drains all life, so the rock breaks in the same collision.
            LoseLife(life);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Spread bullets pass both checks: 1 here and 2 below, 3 damage in all, unless the 1
        // already broke the rock.
        if (collision.gameObject.tag.Equals("Bullet_nor")
            || collision.gameObject.tag.Equals("Bullet_san")) {
            LoseLife(1);

            GameController._Instance.AddScore(1);
        }
        if (collision.gameObject.tag.Equals("Bullet_san") && life > 0) {
            LoseLife(2);
            GameController._Instance.AddScore(2);
        }
        if (collision.gameObject.tag.Equals("Bullet_big"))
        {
            // Big bullets deal 3–6 damage, since the maximum is excluded, and score the same
            // amount.
            int damage = Random.Range(3, 7);
            LoseLife(damage);
            GameController._Instance.AddScore(damage);
        }
    }
}
