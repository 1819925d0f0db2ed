// Stand-ins for the ad services, the AdMob banner and the rewarded ads: not rebuilt; each prints what the
// device would show.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void HideAd()
	{
		Debug.Log("AdMob banner hidden");
	}
}

public class AdsManager : MonoBehaviour
{
	public void ShowRewardedAd()
	{
		Debug.Log("Rewarded ad shown");
	}
}
