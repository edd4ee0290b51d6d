/*
 * Bobs the object back and forth for as long as it is enabled. OnEnable uses type to pick an axis
 * and a sign, then starts an endless linear yoyo tween from the current local position. OnDisable
 * rewinds the tween to its start point and kills it.
 */
using DG.Tweening;
using UnityEngine;

public class AnimationMoveItem : MonoBehaviour
{
    /// <summary>
    /// Seconds for one leg of the yoyo, so a full trip out and back takes 1.6 s.
    /// </summary>
    private float moveRate = 0.8f;
    private float Height = 1.5f;
    private float Width = 1.368f;
    public MoveType type = MoveType.UP;
    public enum MoveType
    {
        UP,DOWN,LEFT,RIGHT
    }
    private void OnEnable()
    {
        if(type == MoveType.UP)
        {
            // Yoyo with -1 loops never ends; OnDisable rewinds and kills it, so each enable starts
            // one tween from the same base point.
            this.transform.DOLocalMoveY(transform.localPosition.y + Height, moveRate).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
        else if(type == MoveType.DOWN)
        {
                this.transform.DOLocalMoveY(transform.localPosition.y-Height, moveRate).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
        else if(type == MoveType.LEFT)
        {
            // LEFT and RIGHT move by Width (1.368 units) instead of Height (1.5 units).
            this.transform.DOLocalMoveX(transform.localPosition.x - Width, moveRate).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
        else if(type == MoveType.RIGHT)
        {
            this.transform.DOLocalMoveX(transform.localPosition.x + Width, moveRate).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
    }
    private void OnDisable()
    {
        transform.DORewind();
        transform.DOKill();
    }
}
