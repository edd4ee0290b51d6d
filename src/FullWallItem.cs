/*
 * One row of wall blocks. Awake collects every WallItem below it, inactive ones included. Start
 * can swap the blocks' positions at random, and the row destroys itself once it is more than 10
 * units below the player. RandomStarWall turns one random block into a star block, and FoodManager
 * reads Height to place food above the row.
 */
using System.Collections.Generic;
using UnityEngine;


public class FullWallItem : MonoBehaviour
{
    public WallManager.WallType type;
    public bool isShuffle;
    public float Height;
    private float screenWidthPos;
    private float distanceBetweenBlocks;
    List<WallItem> childList = new List<WallItem>();
    List<float> posXList = new List<float>();
    List<int> xAxesList = new List<int>() { 1, 2, 3, 4, 5 };

    private void Awake()
    {
        transform.GetComponentsInChildren(true, childList);
    }
    private void Start()
    {
        // This is half the visible world width: orthographic size times aspect. Example: size 5 at
        // 9:16 gives 2.8125, and the full width of 5.625 split into 5 gives a spacing of 1.125.
        screenWidthPos = Camera.main.orthographicSize * Screen.width / Screen.height;
        distanceBetweenBlocks = screenWidthPos * 2 / 5;
        if (isShuffle)
        {
           ShuffleList();
        }
    }
    void Update()
    {
        if (transform.position.y - Player._Instance.transform.position.y < -10)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 随机生成星星墙
    /// </summary>
    public void RandomStarWall()
    {
        if (childList.Count > 0)
        {
            // The int upper bound is excluded, so any child index from 0 to Count - 1 can be
            // picked.
            childList[Random.Range(0, childList.Count)].ShowStar();
        }
        else
        {
            Debug.Log("childList还没有装填弹药");
        }
        
    }
    /// <summary>
    /// 随机打乱星星墙的位置
    /// </summary>
    private void ShuffleList()
    {
        // Does five swaps of world positions. Both indices are drawn on their own and may be
        // equal, so some blocks can keep their place.
        for (int i = 0; i < 5; i++)
        {
            int randomNum1 = Random.Range(0, childList.Count);
            int randomNum2 = Random.Range(0, childList.Count);
            Vector3 temp = childList[randomNum1].transform.position;
            childList[randomNum1].transform.position = childList[randomNum2].transform.position;
            childList[randomNum2].transform.position = temp;
        }
    }
    /// <summary>
    /// 获得屏幕宽度
    /// </summary>
    private void FitScreenWidth()
    {
        // i runs from -2 to 2, giving five x slots centred on 0. A block's XAxes value (1 to 5)
        // picks slot XAxes - 1, and the spacing is only set once Start has run.
        for (int i = -2; i < 3; i++)
        {
           float posx = distanceBetweenBlocks * i;
           posXList.Add(posx);
        }
        for (int i = 0; i < childList.Count; i++)
        {
            childList[i].transform.position = new Vector3(posXList[childList[i].XAxes - 1], childList[i].transform.position.y, 0);
        }
    }
}
