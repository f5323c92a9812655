/*
 * Holds the boss's health, its health slider and its attack spawns. Each Shoot method clones
 * projectiles at a spawn transform and sets their Rigidbody velocity. ShootTantiao and ShootShiZi
 * add the ShootHuotuan ring once health is under half. A hit from a bullet tagged "SlefBullet"
 * shows a damage number and lowers health. The first time health falls under half, a one-time
 * phase change sets "IsChange", widens the BaoZha fan and scatters energy pieces.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShaChong : MonoBehaviour
{
    public GameObject Tudui;

    public GameObject ShiZi;
    public Transform ShiZiPos;
    public GameObject BaoZha;
    public Transform BaoZhaPos;
    public GameObject Tantiao;
    public Transform TantiaoPos;
    public int currentHealth;
    public int maxHealth;
    public GameObject dam;
    public Transform damPos;
    /// <summary>
    /// Width of the BaoZha fan; the phase change raises it from 1 to 3.
    /// </summary>
    private int changetime = 1;
    public bool isChange;
    public GameObject enegy;
    public Slider HealthSL;
    public bool isAddHealth;
    public GameObject ZuanDi;
    public List<GameObject> Faguang;
    private Animator ani;
    public GameObject Huotuan;
    // Start is called before the first frame update
    void Start()
    {
        ani = gameObject.GetComponent<Animator>();
        HealthSL.maxValue = maxHealth;
        // The slider starts in sync here, and LoseHealth and AddHealth keep it in sync.
        HealthSL.value = currentHealth;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetTuDuiT()
    {
        Tudui.SetActive(true);
    }
    public void SetTuDuiF()
    {
        Tudui.SetActive(false);
    }
    public void ShootTantiao()
    {
        Instantiate(ZuanDi, TantiaoPos.position, TantiaoPos.rotation);
        // 24 clones at 15° steps cover the full circle, and each is pitched 15° upward before
        // launch.
        for (int i = 0; i < 24; i++)
        {
            GameObject a = Instantiate(Tantiao, TantiaoPos.position, TantiaoPos.rotation);
            a.transform.Rotate(Vector3.up * 15 * i);
            a.transform.Rotate(Vector3.left * 15);
            a.gameObject.GetComponent<Rigidbody>().velocity = a.transform.forward * 20;
        }
        // Uses integer division, so a maxHealth of 101 gives a threshold of 50.
        if (currentHealth < maxHealth / 2)
        {
            ShootHuotuan();
        }
    }

    public void ShootHuotuan()
    {
        Debug.Log("12315");
        // 36 clones at 10° steps make a flat full ring moving at speed 10.
        for (int i = 0; i < 36; i++)
        {
            GameObject a = Instantiate(Huotuan, TantiaoPos.position, TantiaoPos.rotation);
            a.transform.Rotate(Vector3.up * i * 10);

            a.gameObject.GetComponent<Rigidbody>().velocity = a.transform.forward * 10;
        }
    }

    public void ShootBaoZha()
    {
        // With changetime 1 the range is 0..0, which is one shot. With 3 it is -1..2, which is
        // four shots at -30°, 0°, 30° and 60°.
        for (int i = -changetime / 2; i < changetime; i++)
        {
            GameObject a = Instantiate(BaoZha, BaoZhaPos.position, BaoZhaPos.rotation);
            a.transform.Rotate(Vector3.up * 30 * i);
            a.gameObject.GetComponent<Rigidbody>().velocity = a.transform.forward * 30;
        }
    }

    public void ShootShiZi()
    {
        Instantiate(ShiZi, ShiZiPos.position, ShiZiPos.rotation);
        Instantiate(ZuanDi, ShiZiPos.position, ShiZiPos.rotation);
        if (currentHealth < maxHealth / 2)
        {
            ShootHuotuan();
        }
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
    public void setIsAddTrue()
    {
        isAddHealth = true;
    }
    public void setIsAddFalse()
    {
        isAddHealth = false;
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "SlefBullet")
        {
            // Created as a child of damPos and removed after 0.4 s.
            var a = Instantiate(dam, damPos);
            a.GetComponent<Text>().text = "-"+collision.gameObject.GetComponent<Destory>().dam.ToString();
            a.transform.LookAt(Camera.main.transform);
            Destroy(a, 0.4f);
            LoseHealth(collision.gameObject.GetComponent<Destory>().dam);
            // isChange limits this phase change to the first hit that drops health under half.
            if(currentHealth < maxHealth/2 && !isChange)
            {
                ani.SetBool("IsChange", true);
                for (int i= 0; i<Faguang.Count; i++)
                {
                    Faguang[i].GetComponent<ChangeMateria>().change();
                }
                changetime = 3;
                isChange = true;
                for (int i = 0; i < 50; i++)
                {
                    var e = Instantiate(enegy, transform.position + Vector3.up * 5, transform.rotation);

                    Vector3 pos = new Vector3(Random.Range(-4, 4), Random.Range(-5, 3), Random.Range(-4, 4));
                    // The clone has no parent, so localPosition is its world position, and this
                    // moves it from five units up back to the body's own position.
                    e.transform.localPosition = transform.position;

                    e.GetComponent<Rigidbody>().AddExplosionForce(Random.Range(300, 500), transform.position + pos, 0);
                    
                }
            }
            // At exactly zero health the body remains.
            if(currentHealth < 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
