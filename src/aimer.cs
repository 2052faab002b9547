using UnityEngine;

/// <summary>
/// Draws a dotted aim preview from the player while slinging.stretching is set, reading the charge
/// from the slinging component on the same object.
/// </summary>
public class aimer : MonoBehaviour 
{    
    public GameObject prefab;
    slinging sling;

    GameObject[] circle;

    bool aimEnabled;

	// Use this for initialization
	void Start ()
    {
        aimEnabled = false;

        sling = GetComponent<slinging>();

        // Index 0 is never filled or used; only slots 1 to 9 hold preview dots.
        circle = new GameObject[10];

        for(int i = 1; i < 10; i ++)
        {
            circle[i] = Instantiate(prefab, transform.position, Quaternion.identity);

            circle[i].GetComponent<MeshRenderer>().enabled = false;
        }
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(slinging.stretching)
        {
            if(!aimEnabled)
            {
                aimEnabled = true;

                for(int i = 1; i < 10; i ++)
                {
                    circle[i].GetComponent<MeshRenderer>().enabled = true;
                }
            }

            // Clamped as the launch clamps it on release, and the launch's direction with its
            // upward bias.
            float charge = Mathf.Clamp(sling.getChargeStrength(), 0, 200);
            Vector3 launchDir = (Vector3.up * 0.65f * (1 - charge / 210) + Camera.main.transform.forward).normalized;

            for (int i = 1; i < 10; i ++)
            {
                // Adding the body forward to the camera forward gives a vector up to length 2.
                float vec = (transform.forward + Camera.main.transform.forward).magnitude;
                
                print(vec);
                
                // Dot i is where the launch carries the player i frames on: along the launch
                // direction at the charge, dropping (5.98 * t)^2, about gravity's 0.5 * 72 * t^2.
                circle[i].transform.position = transform.position +
                launchDir * (i * Time.deltaTime)
                 * (charge - (i * (0.5f * Time.deltaTime))) 
                 - new Vector3(0, Mathf.Pow(5.98f * i * Time.deltaTime, 2), 0);
            }
        }

        else if(aimEnabled)
        {
            aimEnabled = false;

            for (int i = 1; i < 10; i++)
            {
                circle[i].GetComponent<MeshRenderer>().enabled = false;
            }
        }
	
	}
}
