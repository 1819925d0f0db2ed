/*
 * Shows a rotating promoted-game icon that can be dragged and closed, fetching and parsing the
 * plist as MoreGamesForEnd does. Each OnEnable starts GetUrl, which also saves CanshowCustomPopup,
 * and advances the icon at once. Update then advances it every 15 seconds. The slot counter is
 * static, so all panels share one rotation, while shownIcon and same record what this panel last
 * showed so a click opens the matching link.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine.UI;


public class MoreGamesForMenu : MonoBehaviour
{
	float timer;
	/// <summary>
	/// Time.deltaTime is scaled, so the count stops while Time.timeScale is 0, as
	/// SkipLevelController sets it.
	/// </summary>
	float changeIconTimer = 15;
	/// <summary>
	/// Shared by all instances, so with two panels enabled each change steps it twice.
	/// </summary>
	static int currentIcon = 0;
	int shownIcon; // the slot this panel chose last
	Image render;
	bool same = false;
	WWW www;
	string mainServerUrl = "https://config.example/moregames.plist"; // mainUrl
	string myRatingUrl = "https://play.google.com/store/apps/details?id=com.example.offroaddriving"; //yourUrl
	
	Dictionary<string,string> moreGamesDictionary = new Dictionary<string, string>();
	
	// Use this for initialization
	void Awake(){
		if (PlayerPrefs.GetString("CanshowCustomPopup")=="NO" || PlayerPrefs.GetInt("RemoveAds")!=0) {
			gameObject.SetActive (false);
		}
	}
	void OnEnable () 
	{
		
		// GetUrl yields on the download first, so ChangeIcon below still reads the URLs saved
		// earlier, and the fetch refreshes them for later changes.
		StartCoroutine (GetUrl (mainServerUrl));
		render = GetComponent<Image> ();
		
		ChangeIcon ();
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (timer >= changeIconTimer) {
			timer = 0;
			ChangeIcon ();
		}
		
	}
	public void Drag() {
		// Sets the panel's position to the value Utility.touchPosition returns.
		transform.position = Utility.touchPosition ();
	}
	public void Cross(){
		// Hiding stops Update's rotation; enabling the panel again reruns OnEnable, which fetches
		// and advances the icon.
		gameObject.SetActive (false);
	}
	void ChangeIcon() // changing icons according to main server info
	{
		same = false;
		// Cycles slots 1 to 6: from 0 the first call gives 1, and after 6 it wraps to 1, so slot 7
		// appears only as the replacement below.
		if (currentIcon < 6) {
			currentIcon++;
		}else {
			currentIcon = 1;
		}
		shownIcon = currentIcon;
		// When the slot's link equals myRatingUrl, slot 7's image and link are used instead.
		if(PlayerPrefs.GetString("Game"+currentIcon+"Url") == myRatingUrl)
		{
			same=true;
			Debug.Log("Caught Same");
		}
		if(!same)
		{
			StartCoroutine(downloadImg(PlayerPrefs.GetString("Image"+currentIcon+"Url")));
		}
		else 
		{
			Debug.Log("Get Image 7");
			StartCoroutine(downloadImg(PlayerPrefs.GetString("Image7Url")));
		}
	}
	//=========Reading the xml file==============
	IEnumerator GetUrl(string url)
	{
		www = new WWW(url);
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			
			moreGamesDictionary = manipulateXMLString(www.text);
			PlayerPrefs.SetString("Game1Url",moreGamesDictionary["Game1Url"]);
			PlayerPrefs.SetString("Game2Url",moreGamesDictionary["Game2Url"]);
			PlayerPrefs.SetString("Game3Url",moreGamesDictionary["Game3Url"]);
			PlayerPrefs.SetString("Game4Url",moreGamesDictionary["Game4Url"]);
			PlayerPrefs.SetString("Game5Url",moreGamesDictionary["Game5Url"]);
			PlayerPrefs.SetString("Game6Url",moreGamesDictionary["Game6Url"]);
			PlayerPrefs.SetString("Game7Url",moreGamesDictionary["Game7Url"]);
			// Stored as sent; on a later load, either panel's Awake hides it when this reads "NO".
			PlayerPrefs.SetString("CanshowCustomPopup",moreGamesDictionary["CanshowCustomPopup"]);
			PlayerPrefs.SetString("Image1Url",moreGamesDictionary["Image1Url"]);
			PlayerPrefs.SetString("Image2Url",moreGamesDictionary["Image2Url"]);
			PlayerPrefs.SetString("Image3Url",moreGamesDictionary["Image3Url"]);
			PlayerPrefs.SetString("Image4Url",moreGamesDictionary["Image4Url"]);
			PlayerPrefs.SetString("Image5Url",moreGamesDictionary["Image5Url"]);
			PlayerPrefs.SetString("Image6Url",moreGamesDictionary["Image6Url"]);
			PlayerPrefs.SetString("Image7Url",moreGamesDictionary["Image7Url"]);
		}
	}
	//=========Manipulationg the xml string to make it to dictionary================
	private Dictionary<string,string> manipulateXMLString( string xmlFile)
	{
		//Parse plist
		List<string> keyList = new List<string>();
		List<string> valueList = new List<string>();
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		
		string key = string.Empty;
		string value = string.Empty;
		
		string[] xmlTags =  new string[]{"<key>", "<string>", "<integer>" };
		
		// Pieces between opening tags lose their closing tag and are trimmed, and the value before
		// "</dict>" is cut at the first "</".
		string[] keyValuesFromXml = xmlFile.Split(xmlTags, StringSplitOptions.None);
		
		foreach(string s in keyValuesFromXml)
		{
			
			if(s.Contains("</key>"))
			{
				key = s.Replace("</key>", string.Empty);
				key = key.Trim();
				keyList.Add(key);
			}
			
			if(s.Contains("</string>"))
			{
				
				if(s.Contains("</dict>"))
				{
					int index = s.IndexOf ("</");
					string st = s;
					if(index > 0)
					{
						st = st.Substring(0, index);
						st = st.Trim();
						valueList.Add(st);
						
					}
				}
				else
				{
					value = s.Replace("</string>", string.Empty);
					value = value.Trim();
					valueList.Add(value);
					
				}
				
				
			}
			
			else if(s.Contains("</integer>"))
			{
				
				if(s.Contains("</dict>"))
				{
					int index = s.IndexOf ("</");
					string st = s;
					if(index > 0)
					{
						st = st.Substring(0, index);
						st = st.Trim();
						valueList.Add(st);
						
					}
				}
				else
				{
					value = s.Replace("</integer>", string.Empty);
					value = value.Trim();
					valueList.Add(value);
					
				}
			}
			
			
		}
		
		// Pairing is by position; a key with another value type shifts later pairs, and too few
		// values or a repeated key throws.
		for(int i =0; i < keyList.Count; i++)
		{
			
			dictionary.Add(keyList[i], valueList[i]);
		}
		
		
		return dictionary;
		
	}
	
	public void ImageClicked() // open link on image click
	{
		Debug.Log ("Image Clicked");
		// Opens the slot this panel's ChangeIcon chose last, so the link matches its icon.
		if(!same)
			Application.OpenURL(PlayerPrefs.GetString("Game"+shownIcon+"Url"));
		else
			Application.OpenURL(PlayerPrefs.GetString("Game7Url"));
	}
	//=========Function to downloadImage for my app=========
	IEnumerator downloadImg(string url)
	{
		// LoadImageIntoTexture resizes this 1x1 holder before the sprite is cut from the whole
		// texture.
		Texture2D texture = new Texture2D (1, 1);
		WWW www = new WWW( url );
		yield return www;
		// A failed download leaves the icon shown before.
		if(!string.IsNullOrEmpty(www.error))
			yield break;
		www.LoadImageIntoTexture (texture);
		Sprite image = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),new Vector2(0.5f,0.5f));
		// Textures made at run time are not collected, so the icon it replaces is freed.
		if(render.overrideSprite != null)
		{
			Destroy(render.overrideSprite.texture);
			Destroy(render.overrideSprite);
		}
		render.overrideSprite = image;
		
	}
}
