/*
 * Projectile that flies forward at 30 for one second, then slows by 10 per second and destroys
 * itself when its speed reaches 0.
 */
using UnityEngine;

public class LieDi : MonoBehaviour
{
    float t;
    public float speed;

    private void Start()
    {
        speed = 30;
    }

    private void Update()
    {
        // Slowing starts at t = 1, so speed reaches 0 at t = 4, before the t < 5 cutoff, and the
        // object lives about 4 seconds.
        if (t < 5)
        {
            t += Time.deltaTime;
            if (t > 1)
            {
                speed -= Time.deltaTime * 10;
            }
        }

        if(speed<=0)
        {
            speed = 0;
            Destroy(this.gameObject);
        }

        transform.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }
}
