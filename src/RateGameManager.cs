/*
 * Shows a rate-the-game prompt at start when the saved "showncomplete" counter equals 4, 8 or 13,
 * and handles taps on its buttons through a main-camera raycast started from Update every frame.
 * "RateNow" adds 100 to the counter and opens a store page; "NotNow" adds 1. Either choice hides
 * the prompt.
 */
using System.Collections;
using UnityEngine;

public class RateGameManager : MonoBehaviour
{
    public GameObject RateGameObj;

    public bool temp;
    private RaycastHit hitInfo;
    private Ray ray;

    private void Start()
    {
        RateGameObj.SetActive(false);
        temp = true;
        // GetInt returns 0 for a missing key, so with no saved counter none of the three values
        // matches and the prompt stays hidden.
        if (PlayerPrefs.GetInt("showncomplete") == 4)
            RateGameObj.SetActive(true);
        else if (PlayerPrefs.GetInt("showncomplete") == 8)
            RateGameObj.SetActive(true);
        else if (PlayerPrefs.GetInt("showncomplete") == 13)
            RateGameObj.SetActive(true);
    }

    private void Update()
    {
        StartCoroutine(tapManager());
    }

    private void maketemptrue()
    {
        temp = true;
    }

    private IEnumerator tapManager()
    {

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


            // Buttons are matched by the hit object's name.
            switch (ObjectHit.name)
            {
                case "RateNow":
                    // Adding 100 lifts the counter past every trigger value, e.g. 4 becomes 104.
                    PlayerPrefs.SetInt("showncomplete", PlayerPrefs.GetInt("showncomplete") + 100);
                    Application.OpenURL("market://details?id=com.example.soccergame");
                    RateGameObj.SetActive(false);
                    break;

                case "NotNow":
                    // Adding 1 moves the counter off the current trigger value, e.g. 8 becomes 9.
                    PlayerPrefs.SetInt("showncomplete", PlayerPrefs.GetInt("showncomplete") + 1);
                    RateGameObj.SetActive(false);
                    temp = false;
                    Invoke("maketemptrue", 0.5f);
                    break;
            }
        }

    }

}
