using UnityEngine;

public class NianShouHuoQiu : MonoBehaviour
{
    public GameObject Fire;
    public GameObject FirePartical;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Only a hit on an object tagged "Ground" spawns the burst and fire; other collisions leave
    /// the fireball alive.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Ground")
        {
            Instantiate(FirePartical, transform.position, Quaternion.identity);
            // The fire is pinned at height 0.5 so it sits on the floor whatever height the impact
            // happened at.
            Instantiate(Fire, new Vector3(transform.position.x, 0.5f, transform.position.z), Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
