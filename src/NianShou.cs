/*
 * Boss that fires projectile patterns through public methods and tracks its own health in a
 * Slider. A Bullet collision reads the damage from the bullet's Destory component, shows it as
 * floating text, subtracts it, and switches Change from 2 to 3, which adds one fireball to
 * ShootHuo and one arrow to ShootSanSheJianTou. The first drop below half health bursts 50 enegy
 * objects outward, and ShootBigFireBall only fires below half. SetXiT and SetXiF turn on and off a
 * pull of the player toward the boss.
 */
using UnityEngine;
using UnityEngine.UI;

public class NianShou : MonoBehaviour
{
    public GameObject FireBall;
    public Transform FireBallPos;

    public GameObject SmallFierBall, BigFierBall;

    public GameObject SanSheJianTou;

    public GameObject XiYin;
    public Transform BigFierBallPos;

    public Transform SmallFierBallPos;

    /// <summary>
    /// Starts at 2 and becomes 3 after the first bullet hit; it sets how many fireballs and arrows
    /// the patterns fire.
    /// </summary>
    int Change = 2;

    public GameObject ZhenDi;
    public Transform ZhenDiPos;

    public int currentHealth;
    public int maxHealth;
    public GameObject dam;
    public Transform damPos;

    public bool isChange;
    public GameObject enegy;

    public Slider HealthSL;

    private GameObject Player;
    private bool isX;
    // Start is called before the first frame update
    void Start()
    {
        HealthSL.maxValue = maxHealth;
        // currentHealth is not reset here, so it starts at its Inspector value.
        HealthSL.value = currentHealth;
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Update()
    {
        // While isX is set, pulls the player horizontally toward the boss at 10 per second, since
        // offest points from the boss to the player.
        if(isX)
        {
            Vector3 offest = (Player.transform.position - this.transform.position).normalized;
            Vector3 offest2 = new Vector3(offest.x, 0, offest.z);
            Player.gameObject.GetComponent<CharacterController>().Move(-offest2 * 10 * Time.deltaTime);
        }
    }

    public void ShootSmallFireBall()
    {
       
        // 24 fireballs 15 degrees apart make a full ring flying out at 20.
        for (int i = 0; i < 24; i++)
        {
            GameObject a = Instantiate(SmallFierBall, SmallFierBallPos.position, SmallFierBallPos.rotation);
            a.transform.Rotate(Vector3.up * 15 * i);
            a.gameObject.GetComponent<Rigidbody>().velocity = a.transform.forward * 20;
        }
    }

    public void ShootBigFireBall()
    {
        Debug.Log("1");
        // maxHealth / 2 is integer division, so with maxHealth 101 this fires only when health is
        // between 1 and 49.
        if (currentHealth < maxHealth / 2 && currentHealth > 0)
        {
            Debug.Log("2");
            for (int i = 0; i < 24; i++)
            {
                GameObject a = Instantiate(BigFierBall, BigFierBallPos.position, BigFierBallPos.rotation);
                a.transform.Rotate(Vector3.up * 15 * i);
                a.gameObject.GetComponent<Rigidbody>().velocity = a.transform.forward * 20;
            }
        }
    }

    public void ShootHuo()
    {
        if (currentHealth > 0)
        {
            // i runs from -1 to Change - 1: with Change 2, three balls go out at -30, 0 and 30
            // degrees, and with Change 3 a fourth goes at 60. Their speed is half the distance to
            // the player, so 20 units away gives 10.
            for (int i = -1; i < Change; i++)
            {
                GameObject a = Instantiate(FireBall, FireBallPos.position, FireBallPos.rotation);

                float distance = Vector3.Distance(this.transform.position, Player.transform.position);

                a.transform.Rotate(Vector3.up * 30 * i);
                a.gameObject.GetComponent<Rigidbody>().velocity = a.transform.forward * (distance/2);
            }
        }
    }
    public void ShootSanSheJianTou()
    {
        if (currentHealth > 0)
        {
            for (int i = 0; i < Change+1; i++)
            {
                // The arrows make an even ring: 120 degrees apart for 3, 90 for 4.
                Instantiate(SanSheJianTou, BigFierBallPos.position, BigFierBallPos.rotation).transform.Rotate(Vector3.up*(360/(Change+1))*i);
            }
        }
    }

    public void ShootZhenDi()
    {
        if (currentHealth > 0)
        {
            // ZhenDi spawns at ZhenDiPos only while the boss is alive.
            Instantiate(ZhenDi, ZhenDiPos.position, ZhenDiPos.rotation);
        }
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

    public void LoseHealth(int x)
    {
        currentHealth -= x;
        HealthSL.value = currentHealth;
    }

    public void AddHealth(int x)
    {
        currentHealth += x;
        HealthSL.value = currentHealth;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            // The damage text is parented to damPos, turned toward the main camera, and removed
            // after 0.4 seconds.
            GameObject Damage = Instantiate(dam, damPos);
            Damage.GetComponent<Text>().text = "-"+collision.gameObject.GetComponent<Destory>().dam.ToString();
            Damage.transform.LookAt(Camera.main.transform);
            Destroy(Damage, 0.4f);
            Change = 3;
            // The damage is the bullet's Destory.dam, the same value shown in the text.
            LoseHealth(collision.gameObject.GetComponent<Destory>().dam);

            // isChange makes the burst happen once, on the first hit that takes health below half.
            if (currentHealth < maxHealth/2 && isChange == false)
            {
                isChange = true;
                for (int i = 0; i < 50; i++)
                {
                    GameObject E = Instantiate(enegy, transform.position + Vector3.up * 5, transform.rotation);
                    // The offsets are whole numbers from -4 to 3, -5 to 2 and -4 to 3, so each
                    // piece is pushed from a different nearby point with a force of 300 to 499.
                    // Setting localPosition places E at the boss's position, since it has no
                    // parent.
                    Vector3 posX = new Vector3(Random.Range(-4, 4), Random.Range(-5, 3), Random.Range(-4, 4));
                    E.transform.localPosition = transform.position;
                    E.GetComponent<Rigidbody>().AddExplosionForce(Random.Range(300, 500), transform.position + posX, 0);
                }

                
            }

            if (currentHealth <= 0)
            {
                // At zero health the boss is set to unit scale and moved to height 1.2 at its
                // current x and z.
                transform.localScale = new Vector3(1, 1, 1);
                transform.position = new Vector3(transform.position.x, 1.2f, transform.position.z);
            }
        }
    }
}
