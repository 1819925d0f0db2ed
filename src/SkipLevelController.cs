/*
 * Stops time while the skip-level dialog is open. No resumes time and closes the dialog, while Yes
 * only asks AdsManager for a rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipLevelController : MonoBehaviour {
	public GameObject skipLevelDialog;
	public void skipLevelButton(){
		Time.timeScale = 0;
		skipLevelDialog.SetActive (true);
	}
	public void skipLevelDialogYesButton(){
		Singleton<AdsManager>.Instance.ShowRewardedAd();
	}
	public void skipLevelDialogNoButton(){
		Time.timeScale = 1;
		skipLevelDialog.SetActive (false);
	}
	// Use this for initialization
	void Start () {
	
	}
	

}
