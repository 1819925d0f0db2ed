using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Rating : MonoBehaviour {

	private WWW www;
	private string serverUrl = "https://config.example/rating.plist";
	Dictionary<string, string> ratingDictionary =  new Dictionary<string, string>();


	void Start() 
	{
		StartCoroutine (startRatting (serverUrl));
	}

	IEnumerator startRatting(string url)
	{
		www = new WWW (url);
		yield return www;
		if (String.IsNullOrEmpty(www.error))
		{	
			ratingDictionary =  manipulateXMLString(www.text);
			PlayerPrefs.SetString("CanRate",ratingDictionary["CanRate"].ToString());
		}
	}

	Dictionary<string, string> manipulateXMLString(string xmlFile)
	{
		List<string> keysList = new List<string>();
		List<string> valuesList = new List<string>();
		Dictionary<string, string> returnsDictionary =  new Dictionary<string, string>();
		string tempstring = string.Empty;
		string catchString = string.Empty;
		string[] tempvalue = xmlFile.Split(new string[] { "<key>", "<string>","<integer>"}, StringSplitOptions.None);
		foreach (string s in tempvalue) {
			if (s.Contains("</key>")) {
				tempstring = s.Replace("</key>", string.Empty);
				tempstring = tempstring.Trim();
				keysList.Add (tempstring);
			} 
			if (s.Contains("</string>")) {
				if (s.Contains("</dict>")) {
					int indexOfString = s.IndexOf("</");
					string newString = s;
					if (indexOfString > 0) {
						newString = newString.Substring(0,indexOfString);
						newString = newString.Trim();
						valuesList.Add (newString);
					}
				}
				else {
					catchString = s.Replace ("</string>", string.Empty);
					catchString = catchString.Trim ();
					valuesList.Add (catchString);
				}
			} 
			else if(s.Contains ("</integer>"))
			{
				if (s.Contains("</dict>")) {
					int indexOfString = s.IndexOf("</");
					string newString = s;
					if (indexOfString > 0) {
						newString = newString.Substring(0,indexOfString);
						newString = newString.Trim();
						valuesList.Add (newString);
					}
				}
				else{
					catchString = s.Replace ("</integer>", string.Empty);
					catchString = catchString.Trim ();
					valuesList.Add (catchString);
				}
			}
		}
		for (int i = 0; i < keysList.Count; i++) {
			returnsDictionary.Add (keysList [i], valuesList [i]);
		}
		return returnsDictionary;

	}

}
