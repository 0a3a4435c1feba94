/*
 * Tests the share bonus rush, its cooldown, the web view and the ad calls. startRoom writes a save
 * that is past the opening and the first helps, then launches on that folder. The bonus tests
 * compare the BonusEndTime string, held in seconds, with nowSeconds from the local clock. The web
 * view tests read UniWebView after each pause and resume, and the ads test compares the AdsManager
 * request list.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SocialTests
{
	/// <summary>A fresh save past the opening and the first helps, so the room opens at once.</summary>
	static void startRoom()
	{
		// The env variable and Engine.Reset come first, so the ints below go into this new folder.
		string strDir = Directory.CreateTempSubdirectory( "save" ).FullName;
		Environment.SetEnvironmentVariable( "GAME_SAVE_DIR", strDir );
		Engine.Reset();
		PlayerPrefs.SetInt( "Opening", 1 );
		PlayerPrefs.SetInt( "Help", 1 );
		PlayerPrefs.SetInt( "Help2", 1 );
		// Save writes the ints before Scene.Start resets the engine on that same folder.
		PlayerPrefs.Save();
		Scene.Start( strDir );
		Scene.Run( "wait 0.5" );
	}

	static GameObject socialBtn { get { return GameObject.Find( "UI Root/Panel3/BtnTwitterBoost" ); } }
	static GameObject popUp { get { return GameObject.Find( "UI Root/Panel4/PopUpSocial(Clone)" ); } }
	/// <summary>
	/// This is the local clock in whole seconds, the same unit as the BonusEndTime string.
	/// </summary>
	static long nowSeconds { get { return DateTime.Now.Ticks / TimeSpan.TicksPerSecond; } }

	[Fact]
	public void ShareStartsABonusRushOnReturnThenTheCooldownShows()
	{
		startRoom();
		// Before any share, the Twitter button is ON and can be tapped.
		Scene.Run( "send Manager nextScene" );
		Assert.Equal( "button_bg2_twitter_ON", socialBtn.GetComponent<UISprite>().spriteName );
		Assert.True( socialBtn.GetComponent<BoxCollider>().enabled );
		Scene.Run( "send Manager popupSocial", "wait 0.6" );
		Assert.NotNull( popUp );
		int iShares = SocialConnectorManager.Instance.listShares.Count;
		// The share adds one entry, closes the popup and only sets PreBonusFlg. The rush itself
		// has not started yet.
		Scene.Run( "send Manager callTwitterSocial", "wait 1.1" );
		Assert.Equal( iShares + 1, SocialConnectorManager.Instance.listShares.Count );
		Assert.Null( popUp );
		Assert.Equal( 1, PlayerPrefs.GetInt( "PreBonusFlg" ) );

		// The rush starts after a pause and resume. BonusEndTime is set about 10800 s (3 hours)
		// ahead, and the range allows a few seconds of drift.
		Scene.Run( "pause", "resume" );
		GameMng gm = Scene.Game;
		Assert.True( gm.bFoodFeaverFlg );
		Assert.Equal( 0, PlayerPrefs.GetInt( "PreBonusFlg" ) );
		Assert.NotNull( GameObject.Find( "UI Root/Panel1/ItemUseBg(Clone)" ) );
		Assert.InRange( long.Parse( PlayerPrefs.GetString( "BonusEndTime" ) ) - nowSeconds, 10795L, 10800L );
		Scene.Run( "wait 1" );
		// During the rush, food comes at the item interval, and the button shows Now with its
		// collider off.
		Assert.Equal( gm.fFoodAppearTimeItem, gm.fFoodInterval );
		Assert.Equal( "button_bg2_twitter_Now", socialBtn.GetComponent<UISprite>().spriteName );
		Assert.False( socialBtn.GetComponent<BoxCollider>().enabled );

		// About 17.5 s after the resume, the rush has ended and the normal interval is back.
		Scene.Run( "wait 16.5" );
		Assert.False( gm.bFoodFeaverFlg );
		Assert.Equal( gm.fFoodAppearTime, gm.fFoodInterval );
		Assert.Null( GameObject.Find( "UI Root/Panel1/ItemUseBg(Clone)" ) );
		Scene.Run( "wait 1" );
		Assert.Equal( "button_bg2_twitter_OFF", socialBtn.GetComponent<UISprite>().spriteName );
		// The cooldown label begins with a 3 hours 0 minutes countdown.
		Assert.StartsWith( "あと\r\n3時間0分", Scene.Label( "UI Root/Panel3/BtnTwitterBoost/NextTimeLabel" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void ARushCutByQuittingResumesWithItsRemainingTime()
	{
		startRoom();
		// This share goes through Line. Quitting 5 s into the rush saves the 11-12.1 s still left.
		Scene.Run( "send Manager nextScene", "send Manager callLineSocial", "wait 1.1", "pause", "resume", "wait 5" );
		string strEnd = PlayerPrefs.GetString( "BonusEndTime" );
		Scene.Restart();
		Assert.InRange( PlayerPrefs.GetFloat( "BonusRemainTime" ), 11f, 12.1f );
		Assert.True( Scene.Game.bFoodFeaverFlg );
		// The relaunch returns to screen 2 with BonusEndTime unchanged.
		Assert.Equal( 2, GamePropertyMng.iScreenNo );
		Assert.NotNull( GameObject.Find( "UI Root/Panel1/BgSecond(Clone)" ) );
		Assert.Equal( strEnd, PlayerPrefs.GetString( "BonusEndTime" ) );
		// The rush runs out between 11.5 and 12.5 s after the relaunch, and BonusRemainTime goes
		// back to 0.
		Scene.Run( "wait 11.5" );
		Assert.True( Scene.Game.bFoodFeaverFlg );
		Scene.Run( "wait 1" );
		Assert.False( Scene.Game.bFoodFeaverFlg );
		Assert.Equal( 0f, PlayerPrefs.GetFloat( "BonusRemainTime" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void NoSharePopupDuringAnItemBoostAndThePopupClosesItself()
	{
		startRoom();
		// While an item boost is on, popupSocial opens nothing. Clearing bItemUseFlg directly lets
		// the popup through.
		Scene.Run( "send Manager setItemUse 0", "send Manager nextScene", "send Manager popupSocial", "wait 1" );
		Assert.Null( popUp );
		Scene.Game.bItemUseFlg = false;
		Scene.Run( "send Manager popupSocial", "wait 1" );
		Assert.NotNull( popUp );
		Scene.Run( "send PopUpSocial(Clone) closeThisObj" );
		Assert.Null( popUp );
		// a cooldown that ended more than a minute ago lets the next share in
		PlayerPrefs.SetString( "BonusEndTime", "" + ( nowSeconds - 61 ) );
		Scene.Run( "send Manager weCanSocial" );
		Assert.Equal( "button_bg2_twitter_ON", socialBtn.GetComponent<UISprite>().spriteName );
		Assert.True( socialBtn.GetComponent<BoxCollider>().enabled );
		Scene.NoErrors();
	}

	[Fact]
	public void TheWebViewFetchesItsAddressFileIntoTheCache()
	{
		// The address file is reached through a file URL. finally clears the variable so later
		// launches do not fetch it.
		string strFile = Path.Combine( Directory.CreateTempSubdirectory( "web" ).FullName, "webview.txt" );
		File.WriteAllText( strFile, "file:///tmp/page.html" );
		Environment.SetEnvironmentVariable( "GAME_WEBVIEW_URL", "file://" + strFile );
		try
		{
			startRoom();
		}
		finally { Environment.SetEnvironmentVariable( "GAME_WEBVIEW_URL", null ); }
		string strCache = Path.Combine( Application.temporaryCachePath, "webview.txt" );
		// the request runs in the background: frames go on until it is done
		for( int i = 0; i < 200 && !File.Exists( strCache ); i++ ) { System.Threading.Thread.Sleep( 10 ); Engine.Step( Host.fStep ); }
		Assert.Equal( "file:///tmp/page.html", File.ReadAllText( strCache ) );
		Scene.NoErrors();
	}

	[Fact]
	public void TheWebViewShowsInTheRoomOpensTappedLinksOutsideAndComesBackOnResume()
	{
		startRoom();
		GameObject goWeb = GameObject.Find( "WebViewManager" );
		UniWebView wv = goWeb.GetComponent<UniWebView>();
		Assert.True( wv.bShown );
		Assert.Equal( "file:///dev/null", wv.url );
		// The default insets are top 200, left 50, bottom 50 and right 100.
		Assert.Equal( new[] { 200, 50, 50, 100 }, new[] { wv.insets.top, wv.insets.left, wv.insets.bottom, wv.insets.right } );

		// An address that matches the page but adds a fragment opens nothing outside.
		wv.ReceiveMessage( "file:///dev/null#x" );
		Assert.Null( Application.lastOpenURL );
		Scene.Run( "pause" );
		Assert.False( wv.bShown );
		Scene.Run( "wait 0.1", "resume", "wait 0.5" );
		// A pause removes the UniWebView component and a resume adds it again, so it is fetched
		// anew each time.
		wv = goWeb.GetComponent<UniWebView>();
		Assert.True( wv.bShown );
		// a page shown with its own address and margins comes back the same
		WebViewManager.instance.setShow( "file:///tmp/page.html", 1, 2, 3, 4 );
		Scene.Run( "pause", "resume", "wait 0.5" );
		wv = goWeb.GetComponent<UniWebView>();
		Assert.Equal( "file:///tmp/page.html", wv.url );
		Assert.Equal( new[] { 1, 2, 3, 4 }, new[] { wv.insets.top, wv.insets.left, wv.insets.bottom, wv.insets.right } );

		// Any other address is opened outside the game, and the view is removed.
		wv.ReceiveMessage( "https://127.0.0.1/info" );
		Scene.Run( "wait 0.1" );
		Assert.Equal( "https://127.0.0.1/info", Application.lastOpenURL );
		Assert.Null( goWeb.GetComponent<UniWebView>() );
		Scene.NoErrors();
	}

	[Fact]
	public void TheGameCallsReachTheAdStandIns()
	{
		// The list is cleared first, so only this launch's requests are compared.
		AdsManager.instance.listRequests.Clear();
		startRoom();
		Scene.Run( "send Manager wallOpen 1", "send Manager showInterS" );
		Assert.Equal( new[] { "showBanner 1 True", "showBanner 1 True", "showWall", "showInters True 9999" }, AdsManager.instance.listRequests );
		Scene.NoErrors();
	}
}
