/*
 * Holds two integer settings for other components, both -1 until set.
 */
using UnityEngine;

public class ValueHelper : MonoBehaviour {
    
	//託錫予數據用於查找尚未解鎖時玩家是否已經購買收費packet
	public int ToggleValue = -1;
    //內購直接解限制 (少1個星)
    public int starValue = -1;
}
