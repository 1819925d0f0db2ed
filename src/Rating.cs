/*
 * Downloads a property-list document when the object starts and stores its CanRate value in
 * PlayerPrefs. startRating runs as a coroutine, waits for the WWW request and, if it succeeds,
 * passes the text to manipulateXMLString, a string-splitting parser that pairs keys with values by
 * their order. A failed download leaves PlayerPrefs unchanged.
 */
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
		StartCoroutine (startRating (serverUrl));
	}

	IEnumerator startRating(string url)
	{
		www = new WWW (url);
		yield return www;
		if (String.IsNullOrEmpty(www.error))
		{	
			ratingDictionary =  manipulateXMLString(www.text);
			// Throws KeyNotFoundException if the document has no CanRate key, which ends the
			// coroutine before anything is stored.
			PlayerPrefs.SetString("CanRate",ratingDictionary["CanRate"]);
		}
	}

	Dictionary<string, string> manipulateXMLString(string xmlFile)
	{
		List<string> keysList = new List<string>();
		List<string> valuesList = new List<string>();
		Dictionary<string, string> dictionary =  new Dictionary<string, string>();
		string key = string.Empty;
		string value = string.Empty;
		// Splitting on opening tags leaves each piece as element text followed by its closing tag.
		// For example, "<key>CanRate</key><string>1</string>" yields "CanRate</key>" and
		// "1</string>".
		string[] keyValuesFromXml = xmlFile.Split(new string[] { "<key>", "<string>","<integer>"}, StringSplitOptions.None);
		foreach (string s in keyValuesFromXml) {
			if (s.Contains("</key>")) {
				key = s.Replace("</key>", string.Empty);
				key = key.Trim();
				keysList.Add (key);
			} 
			if (s.Contains("</string>")) {
				// The last value in a dict is followed by more closing tags, so it is cut at the
				// first "</" instead of having one tag replaced. An empty value there (index 0) is
				// not added.
				if (s.Contains("</dict>")) {
					int index = s.IndexOf("</");
					if (index > 0) {
						value = s.Substring(0,index);
						value = value.Trim ();
						valuesList.Add (value);
					}
				}
				else {
					value = s.Replace ("</string>", string.Empty);
					value = value.Trim ();
					valuesList.Add (value);
				}
			} 
			else if(s.Contains ("</integer>"))
			{
				if (s.Contains("</dict>")) {
					int index = s.IndexOf("</");
					if (index > 0) {
						value = s.Substring(0,index);
						value = value.Trim ();
						valuesList.Add (value);
					}
				}
				else{
					value = s.Replace ("</integer>", string.Empty);
					value = value.Trim ();
					valuesList.Add (value);
				}
			}
		}
		// Pairs the i-th key with the i-th value; fewer values than keys makes the index throw,
		// and a repeated key makes Add throw.
		for (int i = 0; i < keysList.Count; i++) {
			dictionary.Add (keysList [i], valuesList [i]);
		}
		return dictionary;

	}

}
