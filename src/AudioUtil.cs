/*
 * Keeps one persistent object, made on first need by Init, with a looping AudioSource for music
 * and a second one for one-shot effects. PlayBg stops the music when asked or when isPlayMusic is
 * off, and otherwise loads the named clip and restarts it; PlaySpaceKing returns before Init when
 * music is off, so it never creates the object then.
 */
using UnityEngine;

/// <summary>
/// Background music and one-shot sounds from Resources "Sounds/&lt;name&gt;", both silent while
/// GameController.isPlayMusic is off.
/// </summary>
public class AudioUtil
{
    private static GameObject audioObj;
    private static AudioSource bgSource;
    private static AudioSource effectSource;

    private static void Init()
    {
        if (audioObj == null)
        {
            audioObj = new GameObject("AudioUtil");
            Object.DontDestroyOnLoad(audioObj);
            bgSource = audioObj.AddComponent<AudioSource>();
            bgSource.loop = true;
            effectSource = audioObj.AddComponent<AudioSource>();
        }
    }

    public static void PlayBg(string name, bool isStop = false)
    {
        Init();
        if (isStop || !GameController.isPlayMusic)
        {
            bgSource.Stop();
            return;
        }
        bgSource.clip = Resources.Load<AudioClip>("Sounds/" + name);
        bgSource.Play();
    }

    public static void PlaySpaceKing(string name)
    {
        if (!GameController.isPlayMusic)
        {
            return;
        }
        Init();
        effectSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
    }
}
