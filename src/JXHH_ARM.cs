/*
 * Runs the boss arm's attack patterns, which public methods start and stop in pairs, alongside the
 * one-shot attacks Attack2 and Attack4. Update fires a volley from every LeftHandPos point every
 * 0.2 seconds, depending on attackNum and isAttack, and these modes share the timer t. FixedUpdate
 * spins the arm while isRotate is set and times the spin in t1. Attack1 and Attack5T both set
 * isRotate, and their stop methods clear it along with attackNum.
 */
using System.Collections.Generic;
using UnityEngine;

public class JXHH_ARM : MonoBehaviour
{
    public GameObject Ray;
    public GameObject RayShort;
    public GameObject ZiMu;
    public GameObject Normal;
    public GameObject ZhuiZong;
    public List<Transform> LeftHandPos;
    public List<Transform> RightHandPos;
    public Transform FrontPos;

    bool isAttack=false, isRotate;
    float t,t1;
    /// <summary>
    /// 0 means no stream; Attack1 sets 1, Attack5T sets 2, and both stop methods set it back to 0.
    /// </summary>
    public int attackNum;

    private void Start()
    {
        isAttack = false;
        isRotate = false;
        attackNum = 0;
    }

    void Update()
    {
        if(attackNum == 1)
        {
            // Every 0.2 seconds, each left-hand point fires one Normal shot, yawed by a random
            // whole number of degrees from -10 to 9 and sent along its own forward at 20.
            t += Time.deltaTime;
            if (t > 0.2f)
            {
                for (int i = 0; i < LeftHandPos.Count; i++)
                {
                    GameObject B = Instantiate(Normal, LeftHandPos[i].position, LeftHandPos[i].rotation);
                    int x = Random.Range(-10, 10);
                    B.transform.Rotate(Vector3.up, x);
                    B.GetComponent<Rigidbody>().velocity = B.transform.forward * 20;
                }
                t = 0;
            }
        }

        if (attackNum == 2)
        {
            t += Time.deltaTime;
            if (t > 0.2f)
            {
                for (int i = 0; i < LeftHandPos.Count; i++)
                {
                    GameObject B = Instantiate(Normal, LeftHandPos[i].position, LeftHandPos[i].rotation);
                    int x = Random.Range(-10, 10);
                    B.transform.Rotate(Vector3.up, x);
                    // Unlike mode 1, the velocity follows the arm's forward, so the random yaw
                    // only turns the shot's model, not its path.
                    B.GetComponent<Rigidbody>().velocity = transform.forward * 20;
                }
                t = 0;
            }
        }

        if (isAttack == true)
        {
            
            // Uses the same t as the modes above; ZhuiZong shots are spawned with no velocity set
            // here.
            t += Time.deltaTime;
            if (t > 0.2f)
            {
                for (int i = 0; i < LeftHandPos.Count; i++)
                {
                    GameObject B = Instantiate(ZhuiZong, LeftHandPos[i].position, LeftHandPos[i].rotation);
                    int x = Random.Range(-10, 10);
                    B.transform.Rotate(Vector3.up, x);
                }
                t = 0;
            }
        }
    }

    private void FixedUpdate()
    {
        if (isRotate == true)
        {
            // Turns 1.2 degrees per physics step, which is 60 degrees per second at 50 steps per
            // second; t1 counts the spin time that Attack1F logs.
            transform.Rotate(Vector3.up, 1.2f);
            t1 += Time.deltaTime;
            
        }
        else
        {
            t1 = 0;
        }
    }

    public void Attack4()
    {
        for (int i = 0; i < RightHandPos.Count; i++)
        {
            // Instantiate with a parent already places the beam under the hand, and zeroing
            // localPosition puts it exactly on the hand point.
            GameObject A = Instantiate(RayShort, RightHandPos[i]);
            A.transform.SetParent(RightHandPos[i]);
            A.transform.localPosition = Vector3.zero;
        }
    }

    public void Attack1()
    {

        isRotate = true;
        // Random.Range(0, 2) returns 0 or 1, so half the time beams attach to every left hand, and
        // otherwise the timed Normal stream of mode 1 starts; the arm spins either way.
        if (Random.Range(0, 2) == 0)
        {
            for (int i = 0; i < LeftHandPos.Count; i++)
            {
                GameObject A = Instantiate(Ray, LeftHandPos[i]);
                A.transform.SetParent(LeftHandPos[i]);
                A.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            attackNum = 1;
        }

    }

    public void Attack1F()
    {
        attackNum = 0;
        isRotate = false;
        Debug.Log(t1.ToString() + " " + transform.rotation.y.ToString());
    }

    public void Attack2()
    {
        GameObject A = Instantiate(ZiMu, FrontPos.position,FrontPos.rotation);
        // ZiMu leaves FrontPos at 15 along its own forward.
        A.GetComponent<Rigidbody>().velocity = A.transform.forward * 15;

    }

    public void Attack3T()
    {
        isAttack = true;
    }

    public void Attack3F()
    {
        isAttack = false;
    }

    public void Attack5T()
    {
        isRotate = true;
        attackNum = 2;
    }

    public void Attack5F()
    {
        isRotate = false;
        attackNum = 0;
    }
}
