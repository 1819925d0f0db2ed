/*
 * Shows one promoted game's icon in an Image and opens that game's link on click, using URLs
 * fetched from a plist and kept in PlayerPrefs. Start launches GetUrl, which downloads the plist,
 * parses it with manipulateXMLString and saves the Game and Image URLs. ChangeIcon then picks a
 * slot, and downloadImg loads its picture. GetUrl yields on the download first, so ChangeIcon
 * reads URLs saved by an earlier fetch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine.UI;


public class MoreGamesForEnd : MonoBehaviour
{
	
	public int itemNumber;
	private int alternateItemNumber;
	private int originalItemNumber;
	/// <summary>
	/// Static and never reset, this counts Awake calls, including those of hidden panels, since
	/// Awake keeps running after SetActive(false).
	/// </summary>
	public static int number = 0;
	Image render;
	bool same = false;
	WWW www;
	string mainServerUrl = "https://config.example/moregames.plist"; // mainUrl
	string myRatingUrl = "https://play.google.com/store/apps/details?id=com.example.farmsimulator"; //yourUrl
	
	Dictionary<string,string> moreGamesDictionary = new Dictionary<string, string>();

	// Use this for initialization
	void Awake(){
		if (PlayerPrefs.GetString("CanshowCustomPopup")=="NO" || PlayerPrefs.GetInt("RemoveAds")!=0) {
			gameObject.SetActive (false);
		}
		originalItemNumber = itemNumber;
		alternateItemNumber = itemNumber + 3;
		number++;
	}
	void Start () 
	{

		// Start follows the Awake calls of the scene's objects, so an even count picks the
		// alternate slot; e.g. itemNumber 2 becomes 5.
		if(number%2==0)
			itemNumber = alternateItemNumber;
		else
			itemNumber = originalItemNumber;
		StartCoroutine (GetUrl (mainServerUrl));
		render = GetComponent<Image> ();
		
		ChangeIcon ();
	}

	// Update is called once per frame
	void Update () {
	}

	void ChangeIcon() // changing icons according to main server info
	{
		same = false;
		// If the slot's game link equals myRatingUrl, slot 7 is shown instead, and same makes
		// ImageClicked follow it.
		if(PlayerPrefs.GetString("Game"+itemNumber+"Url") == myRatingUrl)
		{
			same=true;
		}
		if(!same)
		{
			StartCoroutine(downloadImg(PlayerPrefs.GetString("Image"+itemNumber+"Url")));
		}
		else 
		{
			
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
			// Every key read here must be in the plist; a missing one makes the indexer throw, and
			// the keys after it are not saved.
			PlayerPrefs.SetString("Game1Url",moreGamesDictionary["Game1Url"]);
			PlayerPrefs.SetString("Game2Url",moreGamesDictionary["Game2Url"]);
			PlayerPrefs.SetString("Game3Url",moreGamesDictionary["Game3Url"]);
			PlayerPrefs.SetString("Game4Url",moreGamesDictionary["Game4Url"]);
			PlayerPrefs.SetString("Game5Url",moreGamesDictionary["Game5Url"]);
			PlayerPrefs.SetString("Game6Url",moreGamesDictionary["Game6Url"]);
			PlayerPrefs.SetString("Game7Url",moreGamesDictionary["Game7Url"]);
	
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
		
		// Splitting on opening tags leaves each piece holding one element's text plus its closing
		// tag, e.g. "Game1Url</key>" followed by whitespace; the header before the first tag
		// matches no branch.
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
					// The last value runs on into "</dict></plist>", so it is cut at the first
					// closing tag; an empty last value gives index 0 and adds nothing.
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
		
		// Keys and values pair by position, so a key whose value is neither a string nor an
		// integer shifts later pairs; too few values or a repeated key throws.
		for(int i =0; i < keyList.Count; i++)
		{
			
			dictionary.Add(keyList[i], valueList[i]);
		}
		
		
		return dictionary;
		
	}

	public void ImageClicked() // open link on image click
	{
	
		if(!same)
			Application.OpenURL(PlayerPrefs.GetString("Game"+itemNumber+"Url"));
		else
			Application.OpenURL(PlayerPrefs.GetString("Game7Url"));
	}
	//=========Function to downloadImage for my app=========
	IEnumerator downloadImg(string url)
	{
		// LoadImageIntoTexture resizes this 1x1 holder to the downloaded image.
		Texture2D texture = new Texture2D (1, 1);
		WWW www = new WWW( url );
		yield return www;
		// A failed download shows no icon.
		if(!string.IsNullOrEmpty(www.error))
			yield break;
		www.LoadImageIntoTexture (texture);
		Sprite image = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),new Vector2(0.5f,0.5f));
		render.overrideSprite = image;
		
	}
}
