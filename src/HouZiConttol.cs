/*
 * Drives the player: each frame it reads keyboard and mouse input and moves a CharacterController
 * relative to the camera's yaw. It applies its own gravity and sets Animator flags for dash,
 * attack and movement. Health and dash energy are mirrored into UI Sliders whenever they change;
 * dash energy refills in FixedUpdate and is spent by Dash. Hits from layer 7 objects go through
 * Hurt, which flashes a post-processing Volume and, once health reaches zero, shows the lose
 * screen and sets IsDead so Update stops handling movement. Start must run first to fill health
 * and dash and lock the cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HouZiConttol : MonoBehaviour
{
    //让Player移动的组件控制器    
    public CharacterController controller;
    //Player的摄像机（主体） 
    public Transform cam;
    //旋转角度  
    public float turnTime = 0.1f;
    /// <summary>
    /// turnSpeed is the velocity state SmoothDampAngle carries from frame to frame, so it has to
    /// persist as a field rather than a local.
    /// </summary>
    private float turnSpeed, dashTime = 0.5f;
    //控制Player移动的速度   
    public float speed = 6f;
    private Animator ani;

    public Slider Health;
    public int maxHealth;
    public int currentHealth;

    public Slider DashSL;
    public float maxDash;
    public float currentDash;

    bool isDash = false;

    public Collider[] a;
    public LayerMask enegy;

    float gravity = 0f;//重力下坠速度
    public bool isA=false;
    public GameObject DamShoot;
    public Transform DamShootPos;
    /// <summary>
    /// Each hit deals 1 minus this value, so 0 means a 1-point hit and 1 means a 0-point hit.
    /// </summary>
    public int Shild;

    public GameObject DashEffect;
    public GameObject Volum;

    /// <summary>
    /// Once set, Update skips everything except the Escape check, and Hurt no longer reruns the
    /// death sequence.
    /// </summary>
    bool IsDead = false;
    public GameObject Lose;

    // Start is called before the first frame update
    void Start()
    {
        Lose.SetActive(false);
        ani = this.gameObject.GetComponent<Animator>();
        //锁定指针到屏幕中心并隐藏指针
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        currentHealth = maxHealth;
        Health.maxValue = maxHealth;
        Health.value = maxHealth;

        // maxDash is forced to 15 here, overriding any Inspector value; with a dash costing 10, a
        // full bar allows one dash, and a second needs a refill first.
        maxDash = 15;
        currentDash = maxDash;
        DashSL.maxValue = maxDash;
        DashSL.value = currentDash;
    }

    private void FixedUpdate()
    {
        // Refills 3 per second, since deltaTime here is the fixed step, so going from empty to 15
        // takes 5 seconds. The check comes before the add, so the value can end slightly above
        // maxDash, e.g. 14.99 + 0.06.
        if (currentDash < maxDash)
        {
            currentDash += Time.deltaTime * 3;
            DashSL.value = currentDash;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape returns to scene 0 even after death, because this check sits outside the IsDead
        // guard.
        if(Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
        if (!IsDead)
        {
            // After a hit sets the weight to 1, it fades at 2 per second and stops at 0.2, so the
            // flash lasts about 0.4 seconds.
            if (Volum.GetComponent<UnityEngine.Rendering.Volume>().weight > 0.2f)
            {
                Volum.GetComponent<UnityEngine.Rendering.Volume>().weight -= Time.deltaTime * 2;
            }
            //判断空格键是否被按下
            if (Input.GetKey(KeyCode.Space) && currentDash >= 10)
            {
                // The dash animation only starts with at least 10 energy, which matches the cost
                // Dash subtracts; releasing Space clears the flag whatever the energy.
                ani.SetBool("IsDash", true);
            }
            if (Input.GetKeyUp(KeyCode.Space))
            {
                ani.SetBool("IsDash", false);
            }

            if (Input.GetMouseButtonDown(0))
            {
                ani.SetTrigger("Attack");
            }
            //重力
            if (!controller.isGrounded)
            {
                // Fall speed grows by 20 per second while airborne, so after half a second the
                // player drops 10 units per second. Resetting it to 0 on the ground keeps the next
                // fall from starting fast.
                gravity += Time.deltaTime * 20;
                controller.Move(-this.transform.up * gravity * Time.deltaTime);
            }
            else
            {
                gravity = 0;
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    controller.Move(-this.transform.up * 30 * Time.deltaTime);
                }
            }

            //**cam.forward获取摄像机z轴方向的向量值   
            //**cam.right获取摄像机x轴方向的向量值
            //控制player朝移动方向旋转
            float hor = Input.GetAxisRaw("Horizontal");
            float ver = Input.GetAxisRaw("Vertical");

            Vector3 dir = new Vector3(hor, 0, ver);
            // Raw axes are -1, 0 or 1, so any key press passes the 0.1 threshold. Diagonals have a
            // magnitude of about 1.41, but Direction is normalized below, so they are not faster.
            if (dir.magnitude >= 0.1f)
            {
                //判断鼠标是否被按下
                ani.SetBool("IsMove", true);
                // The input angle is added to the camera yaw: pressing right (hor 1, ver 0) gives
                // atan2(1,0) = 90 degrees, so with the camera at yaw 90 the target is 180. With
                // the left button up, the body turns smoothly toward that angle and moves that
                // way.
                if (Input.GetMouseButton(0) == false)
                {
                    //主角的旋转角度修改为相机朝向的角度
                    float TargetAngel = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg + cam.eulerAngles.y;
                    //Mathf.rad2Deg:指以度返回弧度
                    //EulerAngles:欧拉角最直观的表现就是pitch,yaw,roll
                    //Smooth:让移动更加圆滑，渐渐过渡

                    //**以弧度为单位返回角度，范围为[-π,π]。
                    float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y,//当前老的角度
                        TargetAngel,//目标的角度
                        ref turnSpeed,//当前的速度    
                        turnTime);//旋转的时间

                    //面向哪里主体旋转到哪
                    transform.rotation = Quaternion.Euler(0, angle, 0);
                    //面向哪里主体的移动
                    Vector3 Direction = Quaternion.Euler(0, TargetAngel, 0) * Vector3.forward;
                    // speed is 6 by default, and Hurt sets it to 0 on death.
                    controller.Move(Direction.normalized * speed * Time.deltaTime);
                }
                else
                {
                    // While the left button is held, the body keeps its facing: the smoothed angle
                    // is not applied and only turnSpeed advances, but movement still follows the
                    // camera-relative direction.
                    float TargetAngel = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg + cam.eulerAngles.y;
                    Mathf.SmoothDampAngle(transform.eulerAngles.y, TargetAngel, ref turnSpeed, turnTime);

                    Vector3 Direction = Quaternion.Euler(0, TargetAngel, 0) * Vector3.forward;
                    controller.Move(Direction.normalized * speed * Time.deltaTime);
                }
            }
            else
            {
                ani.SetBool("IsMove", false);
            }
        }
    }


    private void OnCollisionEnter(Collision collision)
    {
        // Physical collisions and trigger overlaps with layer 7 objects both go through Hurt in
        // the same way.
        if (collision.gameObject.layer == 7)
        {
            Hurt(1-Shild);
        }
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 7)
        {
            Hurt(1 - Shild);
        }
    }

    public void setShild(int x)
    {
        Shild = x;
    }

    public void ShootDam()
    {
        // Spawns DamShoot at DamShootPos with that transform's rotation; nothing here gives it a
        // velocity.
        Instantiate(DamShoot, DamShootPos.position, DamShootPos.rotation);
    }

    /// <summary>
    /// Only positive damage flashes the Volume, but the death check runs on every call, including
    /// shielded ones, until the player is dead.
    /// </summary>
    public void Hurt(int x)
    {
        if (x > 0)
        {
            Volum.GetComponent<UnityEngine.Rendering.Volume>().weight = 1;
        }
        LoseHealth(x);
        if (currentHealth <= 0 && !IsDead)
        {
            Lose.SetActive(true);
            // Zeroing speed together with IsDead stops movement, and the Dead trigger fires only
            // once because IsDead blocks re-entry.
            speed = 0;
            IsDead = true;
            ani.SetTrigger("Dead");
        }
    }

    public void LoseHealth(int x)
    {
        
        // There is no lower bound, so health can go negative while the Slider, limited to
        // 0..maxHealth, simply shows empty.
        currentHealth-=x;
        Health.value = currentHealth;
    }
    
    public void AddHealth(int x)
    {
        // There is no cap at maxHealth; above it the Slider just shows full.
        currentHealth += x;
        Health.value = currentHealth;
    }
    public void Dash()
    {
        // The effect is parented to the player so it follows the dash, sitting 0.02 above the
        // pivot at unit local scale.
        GameObject Go = Instantiate(DashEffect, transform.position,transform.rotation);
        Go.transform.SetParent(this.transform);
        Go.transform.localPosition = new Vector3(0,0.02f,0);
        Go.transform.localScale =Vector3.one;
        // Subtracts 10 with no check of its own; the only gate is the 10-energy condition on the
        // IsDash animation flag in Update.
        currentDash -= 10;
        DashSL.value = currentDash;
    }
}
