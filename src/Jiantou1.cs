/*
 * Moves forward at 10 and spawns a Bullet at its own position every 0.2 seconds through a
 * self-rescheduling Invoke. Every 2 seconds it snaps its heading to the player's horizontal
 * direction plus a random offset.
 */
using UnityEngine;

public class Jiantou1 : MonoBehaviour
{
    public GameObject Bullet;
    private GameObject target;
    private Vector3 offest, offest2;
    float t;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        Invoke("Spanw", 0.2f);
    }

    // Update is called once per frame
    void Update()
    {
        offest = (target.transform.position - this.transform.position).normalized;
        offest2 = new Vector3(offest.x, 0, offest.z);
        transform.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * 10;
        if (t < 2)
        {
            t += Time.deltaTime;
        }
        else
        {
            t = 0;
            // x is a whole number from -3 to 2 added to both x and z, so it can outweigh the unit
            // direction: with the player straight along +x, x = 2 gives a heading of (3,0,2), and
            // x = 0 aims exactly.
            int x = Random.Range(-3, 3);
            transform.forward = offest2 + new Vector3(x, 0, x);
        }
    }

    public void Spanw()
    {
        Instantiate(Bullet, this.transform.position, this.transform.rotation);
        // Each call queues the next one, so spawning repeats every 0.2 seconds without a loop.
        Invoke("Spanw", 0.2f);
    }
}
