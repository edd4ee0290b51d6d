/*
 * Empty MonoBehaviour with an explicit empty constructor; it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class GFTouch : MonoBehaviour
{
    public GFTouch()
    {

    }


}
