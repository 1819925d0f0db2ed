using UnityEngine;
using UnityEngine.UI;

public class timeee : MonoBehaviour {
	public Text txt; //text attached to timer
	public float mytime = 20f; 
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Cast truncates toward zero: 19.7 shows 19; a time below zero shows 0.
		txt.text = "" + (int)Mathf.Max (mytime, 0f); //timer
		mytime -= Time.deltaTime; //- 1 each sec
	}
}
