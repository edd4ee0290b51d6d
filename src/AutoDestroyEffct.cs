/*
 * Destroys its GameObject once the first ParticleSystem on itself or its children stops playing.
 * The check runs every frame after the object has been enabled.
 */
using UnityEngine;

public class AutoDestroyEffct : MonoBehaviour
{
    private ParticleSystem particle;
    public float playTime;
    private float thisTime;
    private bool isCanPlay;
    private void Start()
    {
        particle = GetComponentInChildren<ParticleSystem>();
    }
    private void Update()
    {
        if(isCanPlay && !particle.isPlaying )
        {
            Destroy(this.gameObject);
        }
    }
    private void OnEnable()
    {
        isCanPlay = true;
    }
}
