/*
 * Drives the player's Rigidbody from the keyboard and sorts collision contacts into ground, wall
 * and ceiling. On the ground, Update sets horizontal velocity, jumps with Space and tilts the
 * velocity along the slope. In sling flight it only adds steering, and while a sling charges it
 * does nothing. Contact counts from OnCollisionStay become the static flags and normals that
 * slinging and gravity read.
 */
using UnityEngine;

public class movePlayer : MonoBehaviour 
{

    Rigidbody rb;

    /// <summary>
    /// Set again at the start of each Update from slinging.stretching, so a value from
    /// disableMovement or enableMovement lasts only until then.
    /// </summary>
    public static bool canMove;

    float walkingSpeed;
    float speed;
    float jumpStrength;
    float gravity;
    public static bool grounded;
    public static bool touchWall;
    public static bool ceiling;

    int ground, wall, ceil;
    public static Vector3 groundNormal;
    public static Vector3 wallNormal;
    public static Vector3 ceilNormal;

    void Start ()
    {
        ground = 0;
        wall = 0;
        ceil = 0;
        canMove = true;

        if(walkingSpeed == 0)
        {
            walkingSpeed = 30;
        }

        if(jumpStrength == 0)
        {
            jumpStrength = 40;
        }

        rb = GetComponent<Rigidbody>();

        grounded = false;
        touchWall = false;
        ceiling = false;

        speed = walkingSpeed;
    }

    void Update() 
    {

        if (slinging.stretching)
        {
            canMove = false;
        }

        else
        {
            canMove = true;
        }

        if (canMove)
        {
            if (!slinging.isSlinging)
            {
                Vector3 vel = rb.velocity;

                // The body's forward with its height removed and renormalized, so looking up or
                // down does not slow walking; (0.6, 0.8, 0) becomes (1, 0, 0).
                Vector3 cameraForwardNoY = new Vector3(transform.forward.x, 0, transform.forward.z).normalized;

                // The axes are added without normalizing, so with an upright body, holding both
                // axes gives about 30 × 1.414 ≈ 42 instead of 30.
                vel.x = (cameraForwardNoY.x * Input.GetAxisRaw("Vertical") + transform.right.x * Input.GetAxisRaw("Horizontal")) * speed;
                vel.z = (cameraForwardNoY.z * Input.GetAxisRaw("Vertical") + transform.right.z * Input.GetAxisRaw("Horizontal")) * speed;

                if (grounded)
                {
                    vel.y = 0;

                    if (Input.GetKey(KeyCode.Space))
                    {
                        vel.y = jumpStrength;
                    }

                    else
                    {
                        // Turns the velocity about the axis across it and up, by its angle to the
                        // normal minus 90°, laying it on the slope: with normal (-0.5, 0.866, 0)
                        // and velocity (1, 0, 0) the angle is 120°, so it turns up 30° to (0.866,
                        // 0.5, 0) at the same speed.
                        vel = Quaternion.AngleAxis(Vector3.Angle(vel, groundNormal) - 90, Vector3.Cross(vel, Vector3.up).normalized) * vel;
                    }
                }

                rb.velocity = vel;
            }  
        
            else if(!slinging.stretching)
            {
                Vector3 velChange = Vector3.zero;

                Vector3 cameraForward = new Vector3(transform.forward.x, Camera.main.transform.forward.y, transform.forward.z).normalized;

                // 20 × 0.05 is 1 unit per sixtieth of a second, and the 60 × deltaTime scale makes
                // it about 60 per second of held input at any frame rate.
                velChange.x = (cameraForward.x * Input.GetAxisRaw("Vertical") + transform.right.x * Input.GetAxisRaw("Horizontal")) * 20 * 0.05f;
                velChange.z = (cameraForward.z * Input.GetAxisRaw("Vertical") + transform.right.z * Input.GetAxisRaw("Horizontal")) * 20 * 0.05f;
                velChange.y = (cameraForward.y * Input.GetAxisRaw("Vertical") + transform.right.y * Input.GetAxisRaw("Horizontal")) * 20 * 0.05f;

                rb.velocity += velChange * (60 * Time.deltaTime);
            }
        }

        // Contacts are counted over all of a frame's collision messages and cleared once here.
        ground = 0;
        ceil = 0;
        wall = 0;
    }

    public void disableMovement()
    {
        canMove = false;
    }

    public void enableMovement()
    {
        canMove = true;
    }

    void OnCollisionStay(Collision collision)
    {
        if(collision.collider.gameObject.tag == "standable")
        {
            foreach (ContactPoint contact in collision.contacts)
            {
                // Normals within 55° of up count as ground, up to 135° as wall, and beyond that as
                // ceiling; (0, -1, 0) is 180° off, so it counts as ceiling. Each kind keeps the
                // normal of its last contact.
                if (Vector3.Angle(contact.normal, Vector3.up) < 55)
                {
                    ground ++;

                    groundNormal = contact.normal;
                }

                else if(Vector3.Angle(contact.normal, Vector3.up) < 135)
                {
                    wall ++;

                    wallNormal = contact.normal;
                }

                else
                {
                    ceil ++;

                    ceilNormal = contact.normal;
                }
            }
        }

        // Counts add up over every collider touched this frame, so ground and wall can both be set.
        checkCollisions();
    }

    /// <summary>
    /// grounded stays false while a ground bounce is running, so a bounce off the floor can leave
    /// it.
    /// </summary>
    void checkCollisions()
    {
        if(ground != 0 && !slinging.isBouncing)
        {
            grounded = true;
        }

        else
        {
            grounded = false;
        }

        if(ceil != 0)
        {
            ceiling = true;
        }

        else
        {
            ceiling = false;
        }

        if (wall != 0)
        {
            touchWall = true;
        }

        else
        {
            touchWall = false;
        }
    }

    void OnCollisionExit(Collision collision)
    {
      
       // Leaving a standable collider clears all counts, including those from colliders still
       // touched, until their next stay message.
       if(collision.transform.tag == "standable")
       {
            ground = 0;
            ceil = 0;
            wall = 0;      
       }

        checkCollisions();
    }

    public static Vector3 getWallNormal()
    {
        return wallNormal;
    }

    public static Vector3 getGroundNormal()
    {
        return groundNormal;
    }

    public static Vector3 getCeilNormal()
    {
        return ceilNormal;
    }
}
