/*
 * Plays a sprite-frame animation on this GameObject's Image. It shows the next frame each time the
 * summed deltaTime passes delateTime. SetData swaps in a new frame list and starts again from
 * frame 0. After the last frame it either loops or calls finishCallBack and disables itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UguiSpreiteAnimation : MonoBehaviour {
    [HideInInspector]
    public Image image = null;
    public List<Sprite> AnimationSprites = null;

    private float time = 0;
    public float delateTime = 0;
    private int index = 0;
    public bool isLoop = false;
    public delegate void FinishCallBack(GameObject go);
    public FinishCallBack finishCallBack;
    void Start()
    {
        GetImage();
    }
    public Image GetImage()
    {
        if (image == null) {
            image = gameObject.GetComponent<Image>();
        }
        return image;
    }
    void Update()
    {
        // Plays nothing when there are fewer than two frames.
        if (image == null || AnimationSprites == null || AnimationSprites.Count <= 1)
            return;
        time += Time.deltaTime;

        if (time > delateTime)
        {
            // Setting time to 0 drops the part that ran over, so each interval lasts at least
            // delateTime.
            time = 0;
            image.sprite = AnimationSprites[index];

            if (index >= AnimationSprites.Count - 1)
            {
                if (isLoop)
                {
                    // Start over: frame 0 comes next (skips the index++ below).
                    index = 0;
                    return;
                }
                else
                {
                    if (finishCallBack != null)
                    {
                        finishCallBack(gameObject);
                    }
                    // Disabling the component stops Update. SetData does not turn enabled back on,
                    // so a replay must set it again.
                    enabled = false;
                    return;
                }
            }
            index++;
        }
    }
    public void SetData(List<Sprite> sprites, float delayTime,bool isloop = false)
    {
        AnimationSprites = sprites;
        // Reads frame 0 at once, so an empty list throws here.
        GetImage().sprite = AnimationSprites[0];
        delateTime = delayTime;
        isLoop = isloop;
        time = 0;
        index = 0;
    }
}
