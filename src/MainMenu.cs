/*
 * Runs a main menu whose buttons are 3D objects with colliders. Each frame, Update casts a ray
 * from the main camera through the pointer. On a left-button release over a collider,
 * buttonFunctions matches the hit object against the assigned fields and calls that handler.
 * playbutton and moreapp also play clickSound through the main camera's audio source.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public GameObject playButton;
	public GameObject moreappsButton;
	public GameObject feedbackButton;
	public GameObject facebook;
	public GameObject exitDialog;
	public GameObject exitDialogYesButton;
	public GameObject exitDialogNoButton;
	public AudioClip clickSound;

	RaycastHit hit;
	Ray myRay;

	void Awake()
	{
	}

	void Start ()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Only on Android, the screen is kept from dimming while the game runs.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
	void Update () 
	{
		myRay = Camera.main.ScreenPointToRay (Input.mousePosition);
		// Physics.Raycast hits only 3D colliders, so each button needs one, and a release counts
		// only if the pointer is over it in that frame.
		if (Physics.Raycast (myRay, out hit)) {
			if (Input.GetMouseButtonUp (0))
				buttonFunctions (hit);		
		} 
		if (Input.GetKey (KeyCode.Escape)) {
			Application.Quit(); 
			exitDialog.SetActive(true);
		}
	}
	public void playbutton(){
		Camera.main.audio.PlayOneShot(clickSound);
		Application.LoadLevel("Vehicle Selection");
	}
	public void moreapp(){
		
		Camera.main.audio.PlayOneShot(clickSound);
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void facebookbutton(){
		Application.OpenURL("https://www.facebook.com/examplestudiogames");
	}	
	public void rateusbutton(){
		Application.OpenURL(" market://details?id=               .");			
	}	
	public void dialognobutton(){
		exitDialog.SetActive (false);
	}	
	public void dialogyesbutton(){
		Application.Quit ();
	}
	void buttonFunctions(RaycastHit mhit)
	{
		GameObject button = mhit.collider.gameObject;
		// Matching is by reference to the collider's GameObject, and a hit on any object not
		// assigned to one of these fields does nothing.
		if (button == playButton)
			playbutton ();
		else if (button == moreappsButton)
			moreapp ();
		else if (button == feedbackButton)
			SendFeedbackMail ();
		else if (button == facebook)
			facebookbutton ();
		else if (button == exitDialogYesButton)
			dialogyesbutton ();
		else if (button == exitDialogNoButton)
			dialognobutton ();
	}
	
	public void SendFeedbackMail(){
		
		AndroidJavaObject androidJavaObject;

		var androidJavaClass = new AndroidJavaClass ("com.oas.emailcompose.EmailActivity");
		// Gets the Java object from the class's static instance method, then calls its sendEmail
		// with four strings; AndroidJavaClass reaches Java only on Android.
		androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject> ("instance");
		
		androidJavaObject.Call ("sendEmail", "Garbage Truck Simulator","com.example.garbagetrucksimulator"," 1, 1.0 ", "feedback@mail.example");
	}
	
	
}
