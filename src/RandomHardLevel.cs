/*
 * Sets the difficulty tier of the rocks under this object by column. Awake gathers every WallItem
 * child, inactive ones included, into wallList. Start shuffles the column numbers 1 to 5 and
 * overwrites lifeType on the rocks whose XAxes matches, so the three counts decide how many
 * columns are Easy, Medium or Hard.
 */
using System.Collections.Generic;
using UnityEngine;
//随机难度逻辑
public class RandomHardLevel: MonoBehaviour
{
    private int[] XAxes = new int[] { 1,2,3,4,5};

    public int easyCount = 0; //容易的个数
    public int mediumCount = 0; //平凡的个数
    public int hardCount = 0; //困难的个数

    public List<WallItem> wallList = new List<WallItem>();

    private void Awake()
    {
        transform.GetComponentsInChildren<WallItem>(true,wallList);
    }

    private void Start()
    {
        if (wallList.Count > 0) {
            // Columns in a random order: the first easyCount get Easy, the next mediumCount Medium,
            // the next hardCount Hard; rocks of the other columns keep their tier.
            List<int> columns = new List<int>(XAxes);
            for (int i = 0; i < columns.Count; i++)
            {
                // Random.Range with ints excludes the maximum, so j is between i and Count - 1;
                // this Fisher–Yates pass makes every column order equally likely.
                int j = Random.Range(i, columns.Count);
                int temp = columns[i];
                columns[i] = columns[j];
                columns[j] = temp;
            }
            // At most five columns are set whatever the counts add up to: with easy 2, medium 1
            // and hard 1, shuffled columns 1–2 get Easy, 3 gets Medium, 4 gets Hard and 5 is left
            // as it is.
            for (int i = 0; i < columns.Count && i < easyCount + mediumCount + hardCount; i++)
            {
                WallItem.LifeType lifeType = WallItem.LifeType.Hard;
                if (i < easyCount)
                {
                    lifeType = WallItem.LifeType.Easy;
                }
                else if (i < easyCount + mediumCount)
                {
                    lifeType = WallItem.LifeType.Medium;
                }
                foreach (WallItem item in wallList)
                {
                    if (item.XAxes == columns[i])
                    {
                        item.lifeType = lifeType;
                    }
                }
            }
        }
    }
}
