/*
 * Spawns walls ahead of the player and holds the life ranges that rocks roll from. During Game and
 * GameOver, Update spawns a batch of three FullWallItem prefabs each time the player's y reaches
 * lastSpawnPos. Each batch stacks walls upward with spawnDistance gaps and may put a star on one
 * wall. No new star is placed while isHaveStar is set; the flag clears when a star rock breaks or
 * is destroyed. ResetData restores the starting life range and removes walls, bullets and food,
 * and RecordLastSpawnPos moves the spawn trigger to the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallManager : MonoBehaviour
{
    public static WallManager _Instance;

    public enum WallType//初始化墙type
    {
        wall1, wall2, wall3, wall4, wall5, wall6, wall7
    };

    public float spawnDistance; //spawn距离
    public bool isHaveStar; //是否有星

    public List<FullWallItem> fullWallList = new List<FullWallItem>();
    private WallType[] wallTypes = { WallType.wall1, WallType.wall2, WallType.wall3, WallType.wall4, WallType.wall5, WallType.wall6, WallType.wall7 };
    /// <summary>
    /// Cumulative thresholds for a roll of 1–100: the first entry not below the roll wins, giving
    /// wall1 50%, wall2 5%, wall3 10%, wall4 10%, wall5 10%, wall6 5% and wall7 10%.
    /// </summary>
    private int[] wallRate = { 50, 55, 65, 75, 85, 90, 100 };
    /// <summary>
    /// WallItem.RandomLife rolls between these bounds, and lifeRate is the offset added for each
    /// harder tier.
    /// </summary>
    private int minLife = 4;
    private int maxLife = 8;
    private int lifeRate = 2;

    private float thisTime = 0; //计时器
    private float spawnTime; //产生墙的时间    

    private Vector2 lastSpawnPos;  //最后产生墙的位置

    /// <summary>
    /// Heights of the previous batch's last two walls, used to place the first wall of the next
    /// batch.
    /// </summary>
    private float lastWallHeight;
    private float beforeHeight;

    private void Awake()
    {
        if (_Instance != null)
        {
            Debug.LogError("=======两个WallManager======");
        }
        _Instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
        Init();
    }

    private void Init() {
        thisTime = 0f;
    }

    public int GetMinLife() {
        return minLife;
    }
    public int GetMaxLife()
    {
        return maxLife;
    }
    public int GetLifeRate()
    {
        return lifeRate;
    }

    public void AddDifficult()
    {
        // Moves both bounds, and so every tier, up by 2; lifeRate stays the same, and ResetData
        // puts the bounds back to 4 and 8.
        minLife += 2;
        maxLife += 2;
    }

    // Update is called once per frame
    private void Update()
    {
        if (GameController.gameState == GameController.GameState.Game || GameController.gameState == GameController.GameState.GameOver)
        {
            // lastSpawnPos starts at the origin, so the first batch appears once the player
            // reaches y 0, unless RecordLastSpawnPos has moved it.
            if (Player._Instance.transform.position.y >= lastSpawnPos.y) {
                SpawnWall();
            }
        }
    }

    public void StarWallBreak() {
        // Only rocks still tagged "WallItem" are found, so the star itself, retagged by ShowStar,
        // is skipped, and only rocks UnityHelper reports as in view are destroyed.
        GameObject[] wallList = GameObject.FindGameObjectsWithTag("WallItem");

        foreach (GameObject item in wallList)
        {
            if (UnityHelper.GetInstance().IsInView(item.transform.position) && item != null && item.GetComponent<WallItem>() != null)
            {
                item.GetComponent<WallItem>().DestroyWall();

            }


        }
        isHaveStar = false;

    }
    private void SpawnWall()
    {
        Vector3 playerPos = Player._Instance.transform.position;

        // After the loop, the middle wall of the batch becomes the next trigger line, so a new
        // batch spawns before the player reaches the top wall.
        List<Transform> posList = new List<Transform>();
        float posY = 0;
        for (int i = 0; i < 3; i++)
        {
            GameObject obj = Instantiate(GetFullWallPrefab(RandomWallType()));
            obj.transform.position = Vector3.zero;
            if (i == 0)
            {
                // With lastSpawnPos.y 10, spawnDistance 3 and both stored heights 2, the first
                // wall goes to 10 + 6 + 2 + 2 = 20.
                posY = lastSpawnPos.y + spawnDistance * 2 + lastWallHeight + beforeHeight;

            }
            else
            {
                // Each following wall sits one gap plus the previous wall's height above the one
                // before it.
                posY += spawnDistance + posList[i - 1].GetComponent<FullWallItem>().Height;
            }
            obj.name = i + string.Empty;
            obj.transform.position = new Vector3(0, posY, 0);
            posList.Add(obj.transform);
            obj.SetActive(true);
            obj.transform.SetParent(transform);
            // The roll is 1–1000, so 751 of 1000 rolls (about 75%) add a star while none is
            // present.
            int starRoll = Random.Range(1, 1001);

            if (!isHaveStar)
            {
                if (starRoll >= 250)
                {
                    isHaveStar = true;
                    obj.GetComponent<FullWallItem>().RandomStarWall();
                }
            }
        }
        //下一个产生墙的位置
        lastSpawnPos = posList[posList.Count - 2].position;
        //倒数第二个墙的高度
        beforeHeight = posList[posList.Count - 2].GetComponent<FullWallItem>().Height;
        //倒数第一个墙的高度
        lastWallHeight = posList[posList.Count - 1].GetComponent<FullWallItem>().Height;
    }


    private WallType RandomWallType()
    {
        int randomNum = Random.Range(1, 101);
        for (int i = 0; i < wallTypes.Length; i++)
        {
            if (randomNum <= wallRate[i])
            {

                return wallTypes[i];
            }
        }
        // Rolls run 1–100 and the last threshold is 100, so the loop always returns before this
        // line.
        return WallType.wall1;

    }

    /// <summary>
    /// Returns the first prefab whose type matches, or null; fullWallList needs a prefab for each
    /// type that RandomWallType can return.
    /// </summary>
    public GameObject GetFullWallPrefab(WallType type)
    {
        if (fullWallList.Count == 0)
        {
            Debug.LogError("list = 0,没有模板");
            return null;
        }
        for (int i = 0; i < fullWallList.Count; i++)
        {
            if (fullWallList[i].type == type)
            {
                return fullWallList[i].gameObject;
            }
        }
        return null;
    }


    #region ResetGame
    public void ResetData()
    {
        minLife = 4;
        maxLife = 8;
        DestroyAllWall();
    }

    public void DestroyAllWall() {
        // Destroying a FullWall object also destroys its child rocks. Each Food is reported to
        // FoodManager before it is destroyed.
        GameObject[] fullWalls = GameObject.FindGameObjectsWithTag("FullWall");
        foreach (var item in fullWalls)
        {
            Destroy(item);
        }
        GameObject[] bulletList = GameObject.FindGameObjectsWithTag("Bullet_san");
        foreach (var item in bulletList)
        {
            Destroy(item);
        }
        bulletList = GameObject.FindGameObjectsWithTag("Bullet_nor");
        foreach (var item in bulletList)
        {
            Destroy(item);
        }
        bulletList = GameObject.FindGameObjectsWithTag("Bullet_big");
        foreach (var item in bulletList)
        {
            Destroy(item);
        }
        //清除道具
        GameObject[] foodList = GameObject.FindGameObjectsWithTag("Food");
        foreach (var item in foodList)
        {
            FoodManager._Instance.ReduceFood(item);
            Destroy(item);
        }
    }
    #endregion
    public void RecordLastSpawnPos()
    {
        // In Game state the player's y now meets the trigger, so the next Update spawns a batch
        // right away.
        lastSpawnPos = Player._Instance.transform.position;
    }
}
