using UnityEngine;

public class RandomizeGround : MonoBehaviour {

    public GameObject[] AllGrountTex;
    public int RandomNum;

	// Use this for initialization
	void Start () {

        // Picks index 0 to 3, since the upper bound is excluded; the array needs at least four
        // entries.
        RandomNum = Random.Range(0, 4);
        AllGrountTex[RandomNum].gameObject.SetActive(true);

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
