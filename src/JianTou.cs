/*
 * Arrow that homes on the player in the horizontal plane: each frame it moves forward at 10 and
 * turns toward the player's flattened direction at about 100 degrees per second.
 */
using UnityEngine;

public class JianTou : MonoBehaviour
{
    public GameObject Bullet;
    private GameObject target;
    private Vector3 offest,offest2;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        offest = (target.transform.position - this.transform.position).normalized;
        offest2 = new Vector3(offest.x, 0, offest.z);
        transform.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * 10;
        float Angle = Vector3.Angle(transform.forward, offest2);

        // Below 0.1 degrees it snaps to the full direction, height included, so a player above or
        // below tilts it. Otherwise Slerp by deltaTime/(angle/100) turns it 100*deltaTime degrees
        // regardless of the angle.
        if (Angle / 100 < 0.001f)
        {
            transform.forward = offest;
        }
        else
        {
            transform.forward = Vector3.Slerp(transform.forward, offest2, Time.deltaTime / (Angle / 100)).normalized;
        }
    }
}
