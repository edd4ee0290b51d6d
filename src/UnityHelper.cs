using UnityEngine;

public class UnityHelper
{
    private static UnityHelper _instance;

    public static UnityHelper GetInstance()
    {
        if (_instance == null)
        {
            _instance = new UnityHelper();
        }
        return _instance;
    }

    /// <summary>
    /// True when the point lies in the main camera's view and in front of it.
    /// </summary>
    public bool IsInView(Vector3 worldPos)
    {
        Vector3 viewPos = Camera.main.WorldToViewportPoint(worldPos);
        return viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1 && viewPos.z > 0;
    }
}
