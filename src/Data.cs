using UnityEngine;
using UnityEngine.UI;

public class Data : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only logs the amount; it changes no stored state.
	/// </summary>
	public void CoinsAddition(int a)
	{
		Debug.Log(a + " coins added");
	}

	/// <summary>
	/// Grants the premium unlocks, both on a new purchase and when a later inventory query finds
	/// the pack already owned.
	/// </summary>
	public static void PremiumPurchased()
	{
		PlayerPrefs.SetInt("Truck2", 1);
		PlayerPrefs.SetInt("Truck3", 1);
		PlayerPrefs.SetInt("Truck4", 1);
		PlayerPrefs.SetInt("UnlockedLevel", 12);
		PlayerPrefs.SetInt("UnlockedLevell", 22);
		PlayerPrefs.Save();
	}
}
