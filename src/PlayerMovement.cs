/*
 * Moves a CharacterController from the input axes and tracks its own vertical velocity for gravity
 * and jumps, testing for ground with a sphere at groundCheck.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 12f;
    public float gravity = -10f;
    public float jumpHeight = 2;
    public float groundDistance = 0.4f;

    public CharacterController controller;
    public Transform groundCheck;
    public LayerMask groundMask;
    Vector3 velocity;
    bool isGrounded;

    // Update is called once per frame
    void Update()
    {
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");
        bool jump = Input.GetButtonDown("Jump");

        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);

        if (isGrounded && velocity.y < 0)
        {
            // A small negative value instead of zero keeps the body pressed down onto the ground
            // between frames.
            velocity.y = -2f;
        }

        Vector3 move = transform.right * x + transform.forward * z;
        controller.Move(move * speed * Time.deltaTime);

        if (jump && isGrounded)
        {
            // v = sqrt(2·h·|g|); with jumpHeight 2 and gravity -10 that is sqrt(40), about 6.32
            // upward.
            velocity.y = Mathf.Sqrt(jumpHeight * -2 * gravity);
        }

        velocity.y += gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);
    }
}
