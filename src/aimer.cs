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

            for (int i = 1; i < 10; i ++)
            {
                // Adding the body forward to the camera forward gives a vector up to length 2, so
                // the dots spread further when both look the same way.
                float vec = (transform.forward + Camera.main.transform.forward).magnitude;
                
                print(vec);
                
                // The vertical drop grows as (5.98 * deltaTime)^i; at 60 fps the base is about
                // 0.1, so later dots fall less, not more.
                circle[i].transform.position = transform.position +
                (transform.forward + Camera.main.transform.forward) * (i/sling.getChargeStrength())
                 * (sling.getChargeStrength() - (i * (0.5f * Time.deltaTime))) 
                 - new Vector3(0, Mathf.Pow(5.98f * Time.deltaTime, (float)i), 0);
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
