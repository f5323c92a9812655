/*
 * Homing projectile: each physics step it flies along its forward at speed, turns toward the
 * player at about 30 degrees per second, and drops a Collis object every Time2 seconds. After 3
 * seconds it slows by 3 per second, so from 20 it stops about 6.7 seconds later, and it is
 * destroyed one second after that.
 */
using UnityEngine;

public class Ice : MonoBehaviour
{
    float t,t1,t2;
    public float Time2;
    public GameObject Collis;
    private GameObject player;
    private Vector3 offest;
    private float speed;

    // Start is called before the first frame update
    void Start()
    {
        speed = 20f;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void FixedUpdate()
    {
        transform.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * speed;

        // Aims straight at the player, height included.
        offest = (player.transform.position - transform.position).normalized;
        float AngleBulletToPlayer = Vector3.Angle(transform.forward, offest);

        if (AngleBulletToPlayer / 30 < 0.001f)
        {
            transform.forward = offest;
        }
        else
        {
            // A Slerp fraction of deltaTime/(angle/30) turns 30*deltaTime degrees whatever the
            // angle: at 60 degrees off with a 0.02 step it covers 1% of the way, which is 0.6
            // degrees. The snap below 0.03 degrees keeps the divisor from nearing zero.
            transform.forward = Vector3.Slerp(transform.forward, offest, Time.deltaTime / (AngleBulletToPlayer / 30)).normalized;
        }


        if (t < Time2)
        {
            t += Time.deltaTime;
        }
        else
        {
            Instantiate(Collis, transform.position, transform.rotation);
            t = 0;
        }
        t1 += Time.deltaTime;
        if (t1 > 3f && speed > 0)
        {
            speed -= Time.deltaTime * 3;
        }

        if(speed <= 0)
        {
            speed = 0;
            t2 += Time.deltaTime;
            if(t2>1)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
