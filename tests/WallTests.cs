/*
 * Play-mode tests that start scenes through Play, build wall rows from
 * WallManager._Instance.fullWallList and check their star rock, tiers, lives, label colours,
 * movement and removal. Every test begins its own run or scene, and Play.Wait advances frames so
 * the rows' own setup runs before the asserts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WallTests
{
    /// <summary>
    /// Both arrays are indexed by the integer value of WallItem.LifeType, so their order must
    /// follow that enum; InRange treats each pair as inclusive bounds.
    /// </summary>
    private static readonly int[] TierMin = { 4, 6, 8, 10 };
    private static readonly int[] TierMax = { 7, 9, 11, 15 };

    [Fact]
    public void AStarRockKeepsItsExtraLifeOnTopOfItsTier()
    {
        GameObject star = null;
        // Star placement is random, so up to ten runs are tried; if none has a star, star stays
        // null and the next line throws.
        for (int i = 0; i < 10 && star == null; i++)
        {
            Play.StartRun();
            star = GameObject.FindGameObjectsWithTag("StarWallItem").FirstOrDefault();
        }
        WallItem item = star.GetComponent<WallItem>();
        // A star needs at least its tier minimum plus 5, e.g. tier index 0 gives 4 + 5 = 9.
        Assert.True(item.life >= TierMin[(int)item.lifeType] + 5);
    }

    [Fact]
    public void AnyRockOfARowMayBeTheStar()
    {
        Play.NewScene();
        GameObject prefab = WallManager._Instance.fullWallList[0].gameObject;
        bool lastPicked = false;
        // The last child is chosen at random, so 60 tries make at least one hit very likely, and
        // the loop stops at the first.
        for (int i = 0; i < 60 && !lastPicked; i++)
        {
            GameObject row = Object.Instantiate(prefab, new Vector3(0, 50, 0), Quaternion.identity);
            row.GetComponent<FullWallItem>().RandomStarWall();
            lastPicked = row.transform.GetChild(row.transform.childCount - 1).tag == "StarWallItem";
            Object.Destroy(row);
        }
        Assert.True(lastPicked);
    }

    [Fact]
    public void RandomHardLevelGivesItsCountsOfTiersAndLifeFollows()
    {
        Play.NewScene();
        FullWallItem prefab = WallManager._Instance.fullWallList.First(w => w.GetComponent<RandomHardLevel>() != null);
        GameObject row = Object.Instantiate(prefab.gameObject, new Vector3(0, 50, 0), Quaternion.identity);
        // One frame lets RandomHardLevel assign tiers before wallList is read.
        Play.Wait(1 / 60f);
        var rocks = row.GetComponent<RandomHardLevel>().wallList;
        var tiers = rocks.Select(r => r.lifeType).ToArray();
        Assert.Equal(1, tiers.Count(t => t == WallItem.LifeType.Easy));
        Assert.Equal(1, tiers.Count(t => t == WallItem.LifeType.Medium));
        Assert.Equal(1, tiers.Count(t => t == WallItem.LifeType.Hard));
        Assert.Equal(2, tiers.Count(t => t == WallItem.LifeType.Hell));
        Assert.All(rocks, r => Assert.InRange(r.life, TierMin[(int)r.lifeType], TierMax[(int)r.lifeType]));
    }

    private static List<T> Children<T>(GameObject go) where T : Component
    {
        List<T> list = new List<T>();
        go.GetComponentsInChildren(true, list);
        return list;
    }

    [Fact]
    public void RowsComeInThreesWithColouredLivesShuffleMoveAndGoWhenFarBelow()
    {
        Scene scene = Play.StartRun();
        GameObject[] rows = GameObject.FindGameObjectsWithTag("FullWall");
        Assert.Equal(3, rows.Length);
        Assert.All(Play.Rocks().Select(r => r.GetComponent<WallItem>()), w =>
            Assert.Equal((w.life.ToString(), w.life < 10 ? 146 / 255f : 80 / 255f), (w.ui_lifeText.text, w.ui_lifeText.color.b)));

        var prefabs = WallManager._Instance.fullWallList;
        GameObject[] copies = Enumerable.Range(0, 10).Select(i => Object.Instantiate(prefabs.First(w => w.isShuffle).gameObject, new Vector3(0, 50, 0), Quaternion.identity)).ToArray();
        GameObject moving = Object.Instantiate(prefabs.First(w => Children<AnimationMoveItem>(w.gameObject).Count > 0).gameObject, new Vector3(0, 60, 0), Quaternion.identity);
        Transform rock = Children<AnimationMoveItem>(moving).First().transform;
        float x = rock.localPosition.x;
        Play.Wait(0.4f);
        Assert.NotEqual(x, rock.localPosition.x);
        // At least one rock among ten shuffled copies must leave its slot (XAxes - 3) * Width,
        // e.g. XAxes 3 sits at 0.
        Assert.Contains(copies.SelectMany(c => Children<WallItem>(c)), w => w.transform.localPosition.x != (w.XAxes - 3) * WallItem.Width);

        GameObject lowest = rows.OrderBy(r => r.transform.position.y).First();
        scene.Player.transform.position = new Vector3(0, lowest.transform.position.y + 10.5f, 0);
        Play.Wait(1 / 60f);
        // Unity's overloaded == reports a destroyed object as null, so this checks the row was
        // removed.
        Assert.True(lowest == null);
    }
}
