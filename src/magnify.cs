using UnityEngine;

public class magnify : MonoBehaviour {

	public Camera MagnifyCam;
	private Rect rctWindow;

	public float posx;
	public float posy;
	// Update is called once per frame
	void Update () {
		// Runs every frame while held, so the view keeps following the pointer until release.
		if (Input.GetMouseButton (0)) {//pressing left click
			posx = Input.mousePosition.x;
			posy = Input.mousePosition.y;

			rctWindow = new Rect (posx / Screen.width, posy / Screen.height, 1f, 1f);
			MagnifyCam.rect = rctWindow;
	
		}
	}
} 
