/*
 * Keeps a saved sound setting under "SoundValue" (1 on, 0 off), applies it to the global
 * AudioListener volume, and shows whichever of two button objects matches it. Start writes 1 when
 * the key is absent and applies the stored value. tapManager, started from Update every frame,
 * raycasts on a touch release or mouse release and flips the setting when the hit object is named
 * "SoundOn" or "SoundOff". Tapping the visible on button turns sound off and shows the off button
 * in its place, and the reverse.
 */
using System.Collections;
using UnityEngine;

public class SoundController : MonoBehaviour
{

    public GameObject SoundOnObj;
    public GameObject SoundOffObj;
    private RaycastHit hitInfo;
    private Ray ray;

    private void Start()
    {
        // Writing the default first means a fresh install reads 1 below and starts with sound on.
        if (!PlayerPrefs.HasKey("SoundValue"))
        {
            PlayerPrefs.SetInt("SoundValue", 1);
        }

        // A stored value other than 0 or 1 matches neither block, leaving both objects and the
        // volume as the scene set them.
        if (PlayerPrefs.GetInt("SoundValue") == 1)
        {
            SoundOnObj.gameObject.SetActive(true);
            SoundOffObj.gameObject.SetActive(false);
            // AudioListener.volume is global, so 0 silences every audio source.
            AudioListener.volume = 1;
        }

        if (PlayerPrefs.GetInt("SoundValue") == 0)
        {
            SoundOnObj.gameObject.SetActive(false);
            SoundOffObj.gameObject.SetActive(true);
            AudioListener.volume = 0;
        }

    }

    private void Update()
    {
        StartCoroutine(tapManager());
    }

    /// <summary>
    /// The ray comes from Camera.main, so the scene needs a camera tagged MainCamera.
    /// </summary>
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


            switch (ObjectHit.name)
            {
                case "SoundOn":
                    // The value is written before being read back, so only the second block below
                    // runs: the on button hides, the off button shows, and the volume becomes 0.
                    PlayerPrefs.SetInt("SoundValue", 0);


                    if (PlayerPrefs.GetInt("SoundValue") == 1)
                    {
                        SoundOnObj.gameObject.SetActive(true);
                        SoundOffObj.gameObject.SetActive(false);
                        AudioListener.volume = 1;
                    }

                    if (PlayerPrefs.GetInt("SoundValue") == 0)
                    {
                        SoundOnObj.gameObject.SetActive(false);
                        SoundOffObj.gameObject.SetActive(true);
                        AudioListener.volume = 0;
                    }

                    break;

                case "SoundOff":
                    // Mirror of the SoundOn case: 1 is written, so only the first block runs and
                    // the volume becomes 1.
                    PlayerPrefs.SetInt("SoundValue", 1);


                    if (PlayerPrefs.GetInt("SoundValue") == 1)
                    {
                        SoundOnObj.gameObject.SetActive(true);
                        SoundOffObj.gameObject.SetActive(false);
                        AudioListener.volume = 1;
                    }

                    if (PlayerPrefs.GetInt("SoundValue") == 0)
                    {
                        SoundOnObj.gameObject.SetActive(false);
                        SoundOffObj.gameObject.SetActive(true);
                        AudioListener.volume = 0;
                    }

                    break;
            }
        }

    }

}
