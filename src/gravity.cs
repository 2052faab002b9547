/*
 * Each frame pulls the body down 1.2 speed units per sixtieth of a second, except while grounded
 * or charging a sling.
 */
using UnityEngine;

public class gravity : MonoBehaviour 
{
    Rigidbody rb;

    public static float grav;

    void Start ()
    {
        rb = GetComponent<Rigidbody>();
    }
	
	void Update ()
    {
	    if(movePlayer.grounded || slinging.stretching)
        {
            grav = 0;
        }

        else
        {
            grav = 1.2f;
        }

        rb.AddForce(new Vector3(0, -grav * (60 * Time.deltaTime), 0), ForceMode.VelocityChange);
	}
}
