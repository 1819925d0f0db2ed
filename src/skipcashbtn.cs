using UnityEngine;

public class skipcashbtn : MonoBehaviour {

	public GameObject skipbtn;
	// Use this for initialization
	void Start () { 
		// GetInt returns 0 when the key was never set, so the button stays until ads are removed.
		if (PlayerPrefs.GetInt ("RemoveAds") != 0) {
			skipbtn.SetActive(false);		
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
