/*
 * Spawns food while a game is running and the player is in Normal state, but only when no food is
 * being tracked. Each new food is placed above the newest wall row. Food instances report back
 * through ReduceFood, and once the list is empty the flag clears so another can spawn.
 */
using System.Collections.Generic;
using UnityEngine;


public class FoodManager : MonoBehaviour
{
    public static FoodManager _Instance;
    public bool isHasFood;
    [Header("食物prefab")]
    public GameObject foodPrefab;
    private int randomNum;
    [Header("生成食物概率")]
    public int spawnFoodRate = 95;
    private List<GameObject> foodList = new List<GameObject>();
    private void Awake()
    {
        _Instance = this;
    }
    void Update()
    {
        if(GameController.gameState == GameController.GameState.Game)
        {
            if (!isHasFood)
            {
                if (Player._Instance.playerState == Player.PlayerState.Normal)
                {
                    // Random.Range(95, 101) returns 95 to 100. With the default spawnFoodRate of
                    // 95 every roll passes; a rate of 98 would pass on three of the six values.
                    randomNum = Random.Range(95, 101);
                    if (randomNum >= spawnFoodRate)
                    {
                        isHasFood = true;
                        SpawnFood();
                    }
                }  
            }  
        }
    }
    private void SpawnFood()
    {
        int childCount = WallManager._Instance.transform.childCount;
        FullWallItem item = null;
        if (childCount > 0)
        {
            // The last child of WallManager is taken as the newest row. Food gets a random x
            // within ±2.64 and a y from 0.3 to 4 units above that row's position plus its Height.
            item = WallManager._Instance.transform.GetChild(childCount - 1).GetComponent<FullWallItem>();
            GameObject food = Instantiate(foodPrefab);
            food.transform.position = new Vector3(Random.Range(-2.64f, 2.64f), Random.Range(item.transform.position.y + item.Height + 0.3f, item.transform.position.y + item.Height + 4), 0);
            foodList.Add(food);
        }
    }
    public void ReduceFood(GameObject go)
    {
        foodList.Remove(go);
        // The flag clears only when no tracked food remains.
        if(foodList.Count == 0)
        {
            isHasFood = false;
        }
    }
}
