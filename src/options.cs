using UnityEngine;

public class options : MonoBehaviour 
{
	// Use this for initialization
	void Awake ()
    {
        // Many per-frame values elsewhere use 60 * deltaTime, which is 1 at this rate.
        Application.targetFrameRate = 60;	
	}

    // Update is called once per frame
    void Update()
    {
        checkRestart();

        checkClose();
    }

    void checkRestart()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            // A press of R reloads scene 0 once, however long it is held.
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }
    }

    void checkClose()
    {
        if(Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
