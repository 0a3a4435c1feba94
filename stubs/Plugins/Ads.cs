// Stand-in for the ad services (AdsManager with ShowTo, DeliBannerType, C_AdsDeviceInfo; movieReward over AdfurikunMovieRewardUtility): records and prints every request.
using System.Collections.Generic;
using UnityEngine;

public enum ShowTo { STORY }

public enum DeliBannerType { BANNER_TRANSITION }

public class C_AdsDeviceInfo
{
	public float fWDIP = 1f;
	public float fRatioCalc = 1f;
}

public class AdsManager
{
	static AdsManager mInstance;

	public static AdsManager instance
	{
		get
		{
			if( mInstance == null ) mInstance = new AdsManager();
			return mInstance;
		}
	}

	public C_AdsDeviceInfo C_AdsDeviceInfo = new C_AdsDeviceInfo();
	public List<string> listRequests = new List<string>();

	void record( string strRequest )
	{
		listRequests.Add( strRequest );
		Debug.Log( "Ads: " + strRequest );
	}

	public void ctrlShowBanner( int iPlace, bool bShow ) { record( "showBanner " + iPlace + " " + bShow ); }
	public void ctrlShowBanner( ShowTo eTo, bool bShow ) { record( "showBanner " + eTo + " " + bShow ); }
	public void ctrlShowBanner( DeliBannerType eType, bool bShow ) { record( "showBanner " + eType + " " + bShow ); }
	public void ctrlShowIcon( ShowTo eTo, bool bShow ) { record( "showIcon " + eTo + " " + bShow ); }
	public void ctrlShowWall() { record( "showWall" ); }
	public void ctrlShowInters( bool bShow, float fTime ) { record( "showInters " + bShow + " " + fTime ); }
}

/// <summary>The video reward: a movie is always ready; playing it pays at once, as the SDK does when the movie ends.</summary>
public static class movieReward
{
	static GameObject goSrc;

	public static void setMovieRewardSrcObject( GameObject go ) { goSrc = go; }

	public static bool isPreparedMovieReward() { return true; }

	/// <summary>Sends the game's reward method (GameMng.setVideoReward) to the registered object.</summary>
	public static void playMovieReward()
	{
		AdsManager.instance.listRequests.Add( "playMovieReward" );
		Debug.Log( "Ads: playMovieReward" );
		if( goSrc != null ) goSrc.SendMessage( "setVideoReward" );
	}
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
}
