/*
 * Swaps between two guns when the scroll wheel moves down. On Q, it parents a shrunken copy of the
 * active gun into the next free GunPos slot until all slots are used.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShuangChi : MonoBehaviour
{
    public List<GameObject> Gun;
    float x, y, z;
    public List<Transform> GunPos;
    int n;
    public GameObject Change;
    Vector3 SelfScale;
    // Start is called before the first frame update
    void Start()
    {
        Gun[1].SetActive(false);
        Gun[0].SetActive(true);
        // Captured once from the first gun at start, then reused for every copy.
        x = Gun[0].transform.localPosition.x;
        y = Gun[0].transform.localPosition.y;
        z = Gun[0].transform.localPosition.z;
        SelfScale = Gun[0].transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetAxis("Mouse ScrollWheel") < -0.01f)
        {
            // Change serves as a temporary holder while the two list entries are swapped.
            Change = Gun[1];
            Gun[1] = Gun[0];
            Gun[0] = Change;
            Gun[1].SetActive(false);
            Gun[0].SetActive(true);

        }
        if(Input.GetKeyDown(KeyCode.Q)&&n<GunPos.Count)
        {
            // After parenting, the spawn position is replaced by a zero local position, and the
            // scale is one fifth of the captured scale.
            var a = Instantiate(Gun[0], new Vector3(x - 9, y, z), Gun[0].transform.rotation);
            a.transform.SetParent(GunPos[n]);
            a.transform.localPosition = Vector3.zero;
            a.transform.localScale = SelfScale * 0.2f;
            n++;
        }
    }
}
