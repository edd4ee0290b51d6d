using UnityEngine;

public class BgManager : MonoBehaviour
{
    public GameObject bg1;
    public GameObject bg2;
    public float bgSpeed = 5;
   

    private void Update()
    {
        // Uses the frame time, so the scroll speed per second is the same at any frame rate.
        bg1.transform.Translate(Vector3.down * bgSpeed * Time.deltaTime);
        bg2.transform.Translate(Vector3.down * bgSpeed * Time.deltaTime);


        // Two backgrounds leapfrog: once one drops to -25.68 it jumps to +25.68, a span of 51.36,
        // so the pair must be laid out 25.68 apart.
        if (bg1.transform.position.y <= -25.68f)
        {
            bg1.transform.position = new Vector3(bg1.transform.position.x, 25.68f,bg1.transform.position.z);
        }
        if (bg2.transform.position.y <= -25.68f)
        {
            bg2.transform.position = new Vector3(bg2.transform.position.x, 25.68f, bg2.transform.position.z);
        }
    }
    private void FixedUpdate()
    {
    }
}
