/*
 * While the left mouse button is held, eases the body's yaw toward the camera's yaw over about
 * turnTime and sets the weapon's "IsShoot" animator flag. The flag is cleared on release.
 */
using UnityEngine;

public class Shoot : MonoBehaviour
{
    public float speed = 6f;
    public float turnTime = 0.1f;
    public Transform cam;
    public GameObject wapenPos; //武器出现的位置
    GameObject wapen;//武器，从wapenPos中获
    float turnSpeed;
    void Start()
    {
        // Cached once at start as the first child of wapenPos.
        wapen = wapenPos.transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            float targetAngle = cam.eulerAngles.y;

            // turnSpeed carries SmoothDampAngle's velocity from one frame to the next.
            float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref turnSpeed, turnTime);

            transform.rotation = Quaternion.Euler(0f, angle, 0f); //武器或人物旋转跟随相机

            if (wapen.GetComponent<Animator>() != null)
            {
                wapen.GetComponent<Animator>().SetBool("IsShoot", true); //射击动画触发
            }
        }
        else if (wapen.GetComponent<Animator>() != null)
        {
            wapen.GetComponent<Animator>().SetBool("IsShoot", false);
        }
    }
}
