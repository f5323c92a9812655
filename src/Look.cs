/*
 * First-person camera control: mouse Y pitches this transform, clamped between straight up and
 * straight down, and mouse X yaws the player body, so the camera turns with the body. Start caches
 * the Animator of the first direct child tagged "Wapen".
 */
using UnityEngine;
using UnityEngine.UI;

public class Look : MonoBehaviour
{
    //相机绕鼠标旋转的速度
    public float RotaSpeed = 1f;
    public Transform player;
    float xpos;

    //枪模型
    private GameObject Wapen;
    public Animator WapenAni;
    private Animator CamAni;

    // Start is called before the first frame update
    void Start()
    {
        CamAni = this.gameObject.GetComponent<Animator>();
        //**Transform通过foreach循环，输出子物体的名称
        foreach (Transform child in transform)
        {
            //判断指定标签的所有游戏物体、
            if(child.gameObject.tag == "Wapen" && Wapen == null)
            {
                Wapen = child.gameObject;
                Debug.Log(Wapen.name);
                WapenAni = Wapen.GetComponent<Animator>();
            }
                

        }
    }

    // Update is called once per frame
    void Update()
    {
        float x = Input.GetAxis("Mouse X") * RotaSpeed * Time.deltaTime;
        float y = Input.GetAxis("Mouse Y") * RotaSpeed * Time.deltaTime;

        //**mouse X表示屏幕水平位置，mouse Y表示屏幕垂直位置
        xpos -= y;
        // Subtracting Mouse Y means moving the mouse up gives a negative pitch, which looks up;
        // the clamp stops at -90 and 90.
        xpos = Mathf.Clamp(xpos, -90f, 90f);

        //**小于90度往下看，
        transform.localRotation = Quaternion.Euler(xpos, 0, 0);

        // Yaw is applied to the player rather than the camera, so movement based on the camera's
        // world yaw turns with it.
        player.Rotate(new Vector3(0, x, 0), Space.Self);
    }
}
