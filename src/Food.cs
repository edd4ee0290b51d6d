/*
 * A collectible power-up. Start rolls one of three types at random and loads the matching sprite
 * from Resources. The food removes itself from FoodManager and is destroyed in two cases: when the
 * player gets more than 3 units above it, or when the player touches it during play, which also
 * plays a sound and a colour-coded particle effect.
 */
using UnityEngine;

public class Food : MonoBehaviourEx
{
    private SpriteRenderer foodSprite;
    private Transform effectParent;
    public FoodType foodType;
    public enum FoodType
    {
        Speed,
        Big,
        San,
    }
    private string path = "Textures/food";
    private void Start()
    {
        effectParent = GameObject.Find("EffectManager").transform;
        // With int bounds the upper value is excluded, so ran is 1, 2 or 3, each equally likely.
        int ran = Random.Range(1, 4);
        if(ran == 1)
        {
            foodType = FoodType.Speed;
            // Appending the int gives names like Textures/food1. The suffix does not follow enum
            // order: Speed loads food1, Big loads food3 and San loads food2.
            path += 1;
        }else if (ran == 2)
        {
            foodType = FoodType.Big;
            path += 3;
        } else if (ran == 3)
        {
            foodType = FoodType.San;
            path += 2;
        }
        Init();
    }
    private void Update()
    {
        if(Player._Instance.transform.position.y - transform.position.y > 3)
        {
            FoodManager._Instance.ReduceFood(this.gameObject);
            Destroy(this.gameObject);
        }
    }
    private void Init()
    {
        foodSprite = GetComponent<SpriteRenderer>();
        if (foodSprite != null)
        {
            foodSprite.sprite = Instantiate(Resources.Load<Sprite>(path));
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Touches outside the Game state are ignored, so the food stays in place while a menu is
        // showing.
        if(collision.gameObject.tag.Equals("Player") && GameController.gameState == GameController.GameState.Game)
        {
            AudioUtil.PlaySpaceKing("daoju");
            FoodManager._Instance.ReduceFood(this.gameObject);
            PlayFoodEffect(this.transform.position);
            Destroy(this.gameObject);
        }
    }
    public void PlayFoodEffect(Vector3 pos)
    {
        // This local path hides the sprite path field; effect names map Big to red, San to green
        // and Speed to blue.
        string path = "Effects/prop_";
        if (foodType == FoodType.Big)
        {
            path += "red";
        }else if(foodType == FoodType.San)
        {
            path += "green";
        }
        else if(foodType == FoodType.Speed)
        {
            path += "blue";
        }
        ParticleSystem particle = Instantiate(Resources.Load<GameObject>(path), pos, Quaternion.identity, effectParent).GetComponentInChildren<ParticleSystem>();
        particle.Play();
    }
}
