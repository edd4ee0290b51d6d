/*
 * Moves a bullet along its own up direction at a fixed speed and destroys it once UnityHelper
 * reports it out of view. When it touches a trigger tagged WallItem or StarWallItem, it spawns an
 * impact particle under the EffectManager object and then destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Vector3 bulletSpeed;
    public GameObject bigEffctPrefab;
    public GameObject norEffectPrefab;
    private float speed = 9;
    private Transform effectParent;

    private void Start()
    {
        effectParent = GameObject.Find("EffectManager").transform;    
    }
    void Update()
    {
        // transform.up is already a world vector, so translating in Space.World keeps the bullet
        // on the way it faces.
        transform.Translate( transform.up * speed * Time.smoothDeltaTime,Space.World);
        if (!UnityHelper.GetInstance().IsInView(transform.position))
        {
            Destroy(this.gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("WallItem") || collision.gameObject.tag.Equals("StarWallItem"))
        {
            PlayBulletEffect(this.transform.position);
            Destroy(this.gameObject);
        }
    }
    
    public void PlayBulletEffect(Vector3 pos)
    {
        ParticleSystem particle = null;
        // The bullet's own tag picks the effect: Bullet_big gets bigEffctPrefab and every other
        // tag gets norEffectPrefab.
        if (gameObject.tag.Equals("Bullet_big"))
        {
            particle = Instantiate(bigEffctPrefab, pos, Quaternion.identity,effectParent).GetComponentInChildren<ParticleSystem>();
        }
        else
        {
            particle = Instantiate(norEffectPrefab, pos, Quaternion.identity, effectParent).GetComponentInChildren<ParticleSystem>();
        }
        particle.Play();
    }

}
