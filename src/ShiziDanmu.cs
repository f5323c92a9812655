using UnityEngine;

public class ShiziDanmu : MonoBehaviour
{
    public GameObject DamMu;
    private float t = 0.2f;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Every 0.2 seconds four shots fire 90 degrees apart, a rotating cross if the object
        // turns.
        if(t > 0)
        {
            t -= Time.deltaTime;
        }
        else
        {
            for(int i =0;i<4;i++)
            {
                GameObject a = Instantiate(DamMu, transform.position, transform.rotation);
                a.transform.Rotate(Vector3.up * 90 * i);
                a.gameObject.GetComponent<Rigidbody>().velocity = a.transform.forward * 20;
            }
            t = 0.2f;
        }
    }
}
