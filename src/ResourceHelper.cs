/*
 * A lazily made single instance whose one method returns Resources.Load's Sprite for a path, null
 * when nothing is found there.
 */
using UnityEngine;

public class ResourceHelper
{
    private static ResourceHelper _instance;

    public static ResourceHelper GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ResourceHelper();
        }
        return _instance;
    }

    public Sprite LoadResourcesAsSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }
}
