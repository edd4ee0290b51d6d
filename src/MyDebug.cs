/*
 * Passes a message straight on to Unity's Debug.Log, adding nothing.
 */
using UnityEngine;

public class MyDebug
{
    public static void Log(string msg)
    {
        Debug.Log(msg);
    }
}
