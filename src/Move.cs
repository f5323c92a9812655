/*
 * Makes an enemy chase a point near the player: it faces the player, turning at a rate that
 * SetSpeed scales. It moves toward the player's position plus a random offset of -10 to 9 on x and
 * z, and picks a new offset once within 2 units of that point. Every velocity assignment has y at
 * 0, so the body's vertical velocity is reset each frame.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    private GameObject player;
    private Vector3 offest1;
    private Vector3 offest;
    private Vector3 target;
    private Vector3 offest2;
    private float angleSpeed = 1;
    private float allSpeed = 1;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        target = new Vector3(Random.Range(-10, 10), 0, Random.Range(-10, 10));       
    }

    // Update is called once per frame
    void Update()
    {
        this.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(offest2.x, 0, offest2.z).normalized * 5;

        offest1 = (player.transform.position - this.transform.position).normalized;
        offest = new Vector3(offest1.x, 0, offest1.z);
        // When the target point is within 2 units, this assignment is the one that stands for the
        // frame, moving the body toward the player at 2.
        transform.gameObject.GetComponent<Rigidbody>().velocity = offest*2;

        float AngleToPlayer = Vector3.Angle(transform.forward, offest);

        // At full speed it turns 150 degrees per second; SetSpeed scales that.
        if (AngleToPlayer / (150 * angleSpeed) < 0.001f)
        {
            transform.forward = offest;
        }
        else
        {
            transform.forward = Vector3.Slerp(transform.forward, offest, Time.deltaTime / (AngleToPlayer / (150 * angleSpeed))).normalized;
        }

        if (Vector3.Distance(player.transform.position + target, this.transform.position) > 2)
        {
            offest2 = player.transform.position + target - this.transform.position;
            // Speed equals the distance to the point, capped at 10 and scaled by allSpeed, so it
            // eases in as it arrives: 4 units away gives 4 per second, and 25 gives 10.
            float dis = Mathf.Clamp(Vector3.Distance(player.transform.position + target, this.transform.position), 0, 10);

            transform.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(offest2.x, 0, offest2.z).normalized * dis * allSpeed;

        }
        else
        {
            target = new Vector3(Random.Range(-10, 10), 0,
            Random.Range(-10, 10));
        }
    }

    public void SetSpeed(float sp)
    {
        // One factor scales both the turn rate and the chase speed; 0.01, for example, makes the
        // enemy nearly still and slow to turn.
        angleSpeed = sp;
        allSpeed = sp;
    }
}
