/*
 * Shows and hides a quit-confirmation panel when Escape is pressed, and handles taps or clicks on
 * its buttons by raycasting from the main camera. The temp flag acts as a half-second cooldown:
 * each toggle clears it and schedules maketemptrue to set it again, so Escape presses inside that
 * window are ignored. Update checks Escape and starts tapManager every frame.
 */
using System.Collections;
using UnityEngine;

public class QuitGameManager : MonoBehaviour
{
    public GameObject QuitGameObj;

    /// <summary>
    /// True means the panel may be toggled; false during the cooldown after a toggle.
    /// </summary>
    public bool temp;
    private RaycastHit hitInfo;
    private Ray ray;


    private void Start()
    {
        QuitGameObj.SetActive(false);
        temp = true;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!QuitGameObj.gameObject.activeInHierarchy)
            {
                if (temp)
                {
                    QuitGameObj.SetActive(true);
                    temp = false;
                    // Invoke finds maketemptrue by its name string, so renaming the method
                    // requires changing this string too.
                    Invoke("maketemptrue", 0.5f);

                }
            }
            else
            {
                if (temp)
                {
                    QuitGameObj.SetActive(false);
                    temp = false;
                    Invoke("maketemptrue", 0.5f);

                }
            }
        }

        StartCoroutine(tapManager());
    }

    private void maketemptrue()
    {
        temp = true;
    }

    private IEnumerator tapManager()
    {

        // A touch release is checked before a mouse release; with neither, the coroutine ends
        // without raycasting.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        else
            yield break;

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject ObjectHit = hitInfo.transform.gameObject;


            // Buttons are matched by GameObject name, so these strings must equal the scene
            // objects' names.
            switch (ObjectHit.name)
            {
                case "QuitYes":
                    Application.Quit();
                    break;

                case "QuitNo":
                    // Closing through QuitNo starts the same cooldown as Escape.
                    QuitGameObj.SetActive(false);
                    temp = false;
                    Invoke("maketemptrue", 0.5f);

                    break;
            }
        }

    }
}
