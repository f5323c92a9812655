/*
 * Boss attack patterns: each call to shoot picks one random pattern, and SetHalf widens the pool
 * from three to five outcomes. SetXiT shows XiYin and makes Update pull the player toward the boss
 * until SetXiF undoes it. Female starts hidden and is shown by setFemaleT.
 */
using UnityEngine;

public class ManTuoLuoHua : MonoBehaviour
{
    public GameObject yeZi;
    public GameObject Huan;
    public GameObject DuCi;
    public GameObject DuWu;
    public GameObject Female;
    public GameObject hua;
    int skillNum;
    private GameObject Player;
    private bool isX;

    public GameObject XiYin;


    private void Start()
    {
        SetXiF();   
        isX = false;
        Player = GameObject.FindGameObjectWithTag("Player");
        // Random.Range(0, skillNum) gives 0, 1 or 2 at first. After SetHalf it gives 0 to 4, and 3
        // and 4 both take the last branch, so the four-shot hua attack gets a 2 in 5 chance.
        skillNum = 3; 
        Female.SetActive(false);
        
    }

    private void Update()
    {
        if (isX)
        {
            // offest points from the boss to the player, so moving by -offest2 pulls the player
            // toward the boss horizontally at 10 units per second.
            Vector3 offest = (Player.transform.position - this.transform.position).normalized;
            Vector3 offest2 = new Vector3(offest.x, 0, offest.z);
            Player.gameObject.GetComponent<CharacterController>().Move( - offest2*10 * Time.deltaTime);
        }
    }


    public void shoot()
    {
        // Only after SetHalf do half of the calls also start the pull before the pattern; the pull
        // stays on until SetXiF runs.
        if(Random.value>0.5f && skillNum == 5)
        {
            SetXiT();
        }
        int x = Random.Range(0, skillNum);
        if (x == 0)
        {
            // Places 36 Huan copies one unit up, 10 degrees apart, in a full ring; no velocity is
            // set on them here.
            for (int i = 0; i < 36; i++)
            {
                GameObject a = Instantiate(Huan, this.transform.position + Vector3.up, this.transform.rotation);
                a.transform.Rotate(Vector3.up, i * 10);
            }
        }

        if (x == 1)
        {
            Instantiate(DuWu, this.transform.position, DuWu.transform.rotation);
            // DuWu keeps its prefab rotation, while 18 DuCi shots 20 degrees apart fly out at 30.
            for (int i = 0; i < 18; i++)
            {
                GameObject a = Instantiate(DuCi, this.transform.position + Vector3.up, this.transform.rotation);
                a.transform.Rotate(Vector3.up, i * 20);
                a.GetComponent<Rigidbody>().velocity = a.transform.forward * 30;
            }
        }

        if (x == 2)
        {
            Instantiate(yeZi, this.transform.position+Vector3.up, this.transform.rotation);
        }

        if (x >= 3)
        {
            // Four hua shots leave at 45, 135, 225 and 315 degrees, moving at 10.
            for (int i = 0; i < 4; i++)
            {
                GameObject a = Instantiate(hua, this.transform.position+Vector3.up, this.transform.rotation);
                a.transform.Rotate(Vector3.up, i*90+45);
                a.GetComponent<Rigidbody>().velocity = a.transform.forward * 10;
            }
        }
    }

    public void setFemaleT()
    {
        Female.SetActive(true);
    }

    public void SetHalf()
    {
        skillNum = 5;
    }

    public void SetXiT()
    {
        XiYin.SetActive(true);
        isX = true;
    }

    public void SetXiF()
    {
        XiYin.SetActive(false);
        isX = false;
    }
}
