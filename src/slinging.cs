/*
 * Lets the player, while airborne, hold the left mouse button to hang still and charge, then
 * release to launch along the camera's view with an upward bias. In flight, sling() applies drag
 * and key steering and bounces off the walls and ceilings that movePlayer reports; landing ends
 * the flight unless Space allows a ground bounce. Update calls startSlinging before sling, so a
 * launch is flown the same frame, then samples velocity every 0.35 s for the ground-bounce
 * direction.
 */
using UnityEngine;

public class slinging : MonoBehaviour {

    public static bool stretching;
    public static bool isSlinging;
    public static bool isBouncing;

    /// <summary>
    /// Charge grows without limit while the button is held; only the release clamps it to 200.
    /// </summary>
    float chargeStrength;
    float slingStrength;

    Rigidbody rb;

    Vector3 slingDir;
    Vector3 previousSlingDir;
    Vector3 movingDirection;

    /// <summary>
    /// Countdowns in frames that span a fixed time at any frame rate: 18 / (60 × deltaTime) is 18
    /// frames at 60 fps and 9 at 30, 0.3 s either way.
    /// </summary>
    int bouncedOffWall, bouncedOffGround, bouncedOffCeil;

    Vector2 midAirMove;

    /// <summary>
    /// Share of horizontal speed kept per sixtieth of a second in flight; it is reset to 0.99 at
    /// each launch.
    /// </summary>
    float slingFrict;

    float sampleTimer;

    float bounciness;


    // Use this for initialization
    void Start ()
    {

        rb = GetComponent<Rigidbody>();

        isBouncing = false;

        slingFrict = 0.99f;
    }
	
	// Update is called once per frame
	void Update ()
    {
        startSlinging();
        sling();
        enableBounceOff();

        if(sampleTimer < 0.35f)
        {
            sampleTimer += Time.deltaTime;
        }

        else
        {
            previousSlingDir = rb.velocity;

            sampleTimer = 0;
        }
    }

    void startSlinging()
    {
        if (Input.GetMouseButton(0) && !movePlayer.grounded && !stretching)
        {
            stretching = true;        
            
            rb.velocity = Vector3.zero;
            slingDir = Vector3.zero;
            slingStrength = 0;
        }

        if (stretching)
        {
            // 4 per sixtieth of a second is 240 per second, so the 200 cap is reached after about
            // 0.83 s of holding.
            chargeStrength += 4 * (60 * Time.deltaTime);
        }

        if (!Input.GetMouseButton(0) && stretching)
        {
            stretching = false;

            slingFrict = 0.99f;

            // A release at 10 or less launches nothing, since slingDir is still zero from the
            // press.
            if(chargeStrength > 10)
            {
                chargeStrength = Mathf.Clamp(chargeStrength, 0, 200);
                slingStrength = chargeStrength;
                // The upward share 0.65 × (1 − charge / 210) is about 0.59 at a charge of 20 and
                // 0.03 at 200, so strong launches follow the camera more closely.
                slingDir = (Vector3.up * 0.65f * (1 - chargeStrength / 210) + Camera.main.transform.forward).normalized;
            }

            else
            {
                slingStrength = 0;
            }

            chargeStrength = 0;

            // slingDir is a unit vector and velocity was zeroed at the press, so launch speed
            // equals the charge, e.g. 120.
            rb.velocity += slingDir * slingStrength;

            previousSlingDir = rb.velocity;
        }
    }

    void sling()
    {
        if(slingStrength > 10 && !movePlayer.grounded)
        {
            isSlinging = true;

            slingFrict -= (slingFrict * 0.0001f) * (60 * Time.deltaTime);

            // At 60 fps this leaves horizontal speed × slingFrict and vertical speed × 0.995; a
            // horizontal 100 becomes 99.
            rb.velocity -= ( rb.velocity - new Vector3(rb.velocity.x * slingFrict, rb.velocity.y * 0.995f, rb.velocity.z * slingFrict)) * (60 * Time.deltaTime);
            // The steering impulses are horizontal speed too, so they wear off alike.
            midAirMove *= 1 - (1 - slingFrict) * (60 * Time.deltaTime);

            moveWhileSling();

            if(Input.GetKey(KeyCode.Space))
            {
                bounciness = 0.50f;
            }

            else
            {
                bounciness = 0.1f;
            }
            
            if (movePlayer.touchWall)
            {
               // Bounces only if slingDir points into the surface: head-on is 180° from the
               // normal, giving 90 > 0, while grazing at 90° gives 0.
               if(Vector3.Angle(slingDir.normalized, movePlayer.getWallNormal()) - 90 > 0)
               {
                    Debug.DrawRay(transform.position, slingDir.normalized, Color.red, 5, false);

                    // Reflects the launch direction rather than the current velocity, at
                    // slingStrength × bounciness, e.g. 150 × 0.5 = 75.
                    rb.velocity = Vector3.Reflect(slingDir.normalized, movePlayer.getWallNormal()) * slingStrength * bounciness;

                    slingDir = Vector3.Reflect(slingDir.normalized, movePlayer.getWallNormal());

                    previousSlingDir = slingDir;

                    // Each bounce weakens later ones; once strength is 10 or less, the next frame
                    // stops the body and ends the flight.
                    slingStrength *= bounciness;

                    bouncedOffWall = (int)(18 / (60 * Time.deltaTime));

                    // The bounce replaced the velocity, so a later key release must not take back
                    // a steering impulse that is no longer in it.
                    midAirMove = Vector2.zero;
                }

            }

            if(movePlayer.ceiling)
            {
                if(Vector3.Angle(slingDir.normalized, movePlayer.getCeilNormal()) - 90 > 0)
                {
                    Debug.DrawRay(transform.position, slingDir.normalized, Color.red, 5, false);

                    rb.velocity = Vector3.Reflect(slingDir.normalized, movePlayer.getCeilNormal()) * slingStrength * bounciness;

                    slingDir = Vector3.Reflect(slingDir.normalized, movePlayer.getCeilNormal());

                    previousSlingDir = slingDir;

                    slingStrength *= bounciness;

                    bouncedOffCeil = (int)(16 / (60 * Time.deltaTime));

                    midAirMove = Vector2.zero;
                }
            }
        }

        else if(isSlinging)
        {
            // Reached on landing or once strength has fallen to 10; bounciness still holds the
            // value from the last airborne frame, so it is 0.5 only if Space was held then too.
            if (Input.GetKey(KeyCode.Space) && movePlayer.grounded && slingStrength > 75)
            {
                print(Vector3.Angle(previousSlingDir.normalized, movePlayer.getGroundNormal()) - 90);

                // Uses the velocity sampled up to 0.35 s earlier, or the last launch or bounce
                // direction, rather than the velocity at landing.
                if(Vector3.Angle(previousSlingDir.normalized, movePlayer.getGroundNormal()) - 90 > 0)
                {
                    Debug.DrawRay(transform.position, previousSlingDir.normalized, Color.magenta, 5, false);

                    rb.velocity = Vector3.Reflect(previousSlingDir.normalized, movePlayer.getGroundNormal()) * slingStrength * bounciness;

                    slingDir = Vector3.Reflect(previousSlingDir.normalized, movePlayer.getGroundNormal());

                    previousSlingDir = slingDir;

                    slingStrength *= bounciness;

                    Debug.DrawRay(transform.position, rb.velocity.normalized, Color.yellow, 5, false);

                    Debug.DrawRay(transform.position, movePlayer.getGroundNormal(), Color.grey, 5, false);

                    // 13 frames at 60 fps, about 0.22 s, during which isBouncing keeps grounded
                    // false.
                    bouncedOffGround = (int)(13 / (60 * Time.deltaTime));

                    isBouncing = true;

                    midAirMove = Vector2.zero;

                    // Clearing grounded here keeps the check just below from stopping the body
                    // this frame; each flag is recomputed by its own script later.
                    gravity.grav = 0;
                    movePlayer.grounded = false;
                }                
            }

            // Landing without a ground bounce stops the body dead.
            if(movePlayer.grounded || slingStrength <= 10)
            {
                rb.velocity = Vector3.zero;

                isSlinging = false;

                slingStrength = 0;
            }
        }

        if (bouncedOffCeil > 0)
        {
            bouncedOffCeil--;
        }

        if (bouncedOffWall > 0)
        {
            bouncedOffWall--;
        }

        if (bouncedOffGround > 0)
        {
            bouncedOffGround--;
        }

        else
        {
            isBouncing = false;
        }
    }

    /// <summary>
    /// Key down adds an impulse of 20 along a flat direction and key up removes what drag has left
    /// of it.
    /// </summary>
    void moveWhileSling()
    {
        Vector3 cameraForwardNoY = new Vector3(transform.forward.x, 0, transform.forward.z).normalized;

        if(Input.GetKeyDown(KeyCode.S))
        {
            midAirMove.x = 20;
            rb.velocity -= new Vector3(cameraForwardNoY.x * midAirMove.x, 0, cameraForwardNoY.z * midAirMove.x) * (60 * Time.deltaTime);
        }

        if (Input.GetKeyUp(KeyCode.S))
        {
            rb.velocity += new Vector3(cameraForwardNoY.x * midAirMove.x, 0, cameraForwardNoY.z * midAirMove.x) * (60 * Time.deltaTime);
        }

        if(Input.GetKeyDown(KeyCode.W))
        {
            midAirMove.x = 20;
            rb.velocity += new Vector3(cameraForwardNoY.x * midAirMove.x, 0, cameraForwardNoY.z * midAirMove.x) * (60 * Time.deltaTime);
        }

        if(Input.GetKeyUp(KeyCode.W))
        {
            rb.velocity -= new Vector3(cameraForwardNoY.x * midAirMove.x, 0, cameraForwardNoY.z * midAirMove.x) * (60 * Time.deltaTime);
        }

        if(Input.GetKeyDown(KeyCode.A))
        {
            midAirMove.y = 20;
            rb.velocity -= new Vector3(transform.right.x * midAirMove.y, 0, transform.right.z * midAirMove.y) * (60 * Time.deltaTime);
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            rb.velocity += new Vector3(transform.right.x * midAirMove.y, 0, transform.right.z * midAirMove.y) * (60 * Time.deltaTime);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            midAirMove.y = 20;
            rb.velocity += new Vector3(transform.right.x * midAirMove.y, 0, transform.right.z * midAirMove.y) * (60 * Time.deltaTime);
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            rb.velocity -= new Vector3(transform.right.x * midAirMove.y, 0, transform.right.z * midAirMove.y) * (60 * Time.deltaTime);
        }
    }

    void OnCollisionEnter()
    {
        
    }    

    void enableBounceOff()
    {
    }

    /// <summary>
    /// Returns the running, unclamped charge.
    /// </summary>
    public float getChargeStrength()
    {
        return chargeStrength;
    }
}
