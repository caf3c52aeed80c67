// Stand-in for the Android Native plug-in's AdMob controller: no ads are served; an interstitial
// shows and closes at once.
using System;

public enum GoogleGenger
{
	Unknown
}

public class AndroidAdMobController : EventDispatcher
{
	public bool IsInited;
	public int interstitialsShown;

	public void Init(string bannersUnitID)
	{
		IsInited = true;
	}

	/// <summary>
	/// The unit ID is ignored.
	/// </summary>
	public void SetInterstisialsUnitID(string interstisialsUnitID)
	{
	}

	public void SetGender(GoogleGenger gender)
	{
	}

	public void StartInterstitialAd()
	{
		interstitialsShown++;
		dispatch("on_interstitial_ad_closed", null);
	}
}
