/*
 * Keeps the object turned toward the "Wkn"-tagged object and, every two seconds, fires a Danmu
 * clone from DanmuPos at 20 units per second.
 */
using UnityEngine;

public class QingLong : MonoBehaviour
{
    private GameObject Target; 
    public GameObject Danmu;
    public Transform DanmuPos;
    private float t;
    // Start is called before the first frame update
    void Start()
    {
        Target = GameObject.FindGameObjectWithTag("Wkn");
    }

    // Update is called once per frame
    void Update()
    {
        // Uses the object's own height, so LookAt turns it only about the vertical axis.
        Vector3 tar = new Vector3(Target.transform.position.x, transform.position.y, Target.transform.position.z);
        transform.LookAt(tar);
        // Aims the muzzle five units above the target's position.
        DanmuPos.transform.LookAt(Target.transform.position + Vector3.up*5);
        t += Time.deltaTime;
        if(t > 2)
        {
            Instantiate(Danmu, DanmuPos.position, DanmuPos.rotation).GetComponent<Rigidbody>().velocity = DanmuPos.forward * 20;
            t = 0;
        }
    }
}
