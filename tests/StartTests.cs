/*
 * Tests the launch path: the first launch with its opening, a later launch straight into the saved
 * room, taps made right after launch, and the debug buttons that edit the save. playOpening taps
 * through the three opening pages 2 s apart. Each test starts from a fresh save through
 * Scene.Start or StartWith, and Restart relaunches on the same save.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
	const string strTap = "tap UI Root/Panel5/OPTap(Clone)";

	static void playOpening()
	{
		// Three taps take the first launch through its opening to the room.
		Scene.Run( strTap, "wait 2", strTap, "wait 2", strTap, "wait 2" );
	}

	[Fact]
	public void FirstLaunchPlaysTheOpeningThenBuildsTheRoom()
	{
		Scene.Start();
		Assert.NotNull( GameObject.Find( "UI Root/Panel5/OPening(Clone)" ) );
		Scene.Run( strTap, "wait 2" );
		Assert.NotNull( GameObject.Find( "UI Root/Panel5/OP2(Clone)" ) );
		// After one tap, the tap button's argument points to page 3.
		Assert.Equal( "3", GameObject.Find( "UI Root/Panel5/OPTap(Clone)" ).GetComponent<BtnMng>().strArrArg[0] );
		Scene.Run( strTap, "wait 2", strTap, "wait 2" );
		Assert.Null( GameObject.Find( "UI Root/Panel5/OPTap(Clone)" ) );
		Assert.Null( GameObject.Find( "UI Root/Panel5/OPEDBg(Clone)" ) );
		Assert.NotNull( GameObject.Find( "UI Root/Panel2/Chara1(Clone)" ) );
		// With no save, the room starts at level 1 with 200 money and 5 food, and Opening is
		// stored as 1.
		Assert.Equal( "levelnumber01", GameObject.Find( "Header(Clone)/Status/Lv" ).GetComponent<UISprite>().spriteName );
		Assert.Equal( "200", Scene.Label( "Header(Clone)/Status/MoneyTxt" ) );
		Assert.Equal( "5", Scene.Label( "Footer(Clone)/Food/HaveFoodNo" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Opening" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void SecondLaunchGoesStraightToTheSavedRoom()
	{
		Scene.Start();
		playOpening();
		// A pause removes the web view component and a resume brings it back.
		Scene.Run( "pause" );
		Assert.Null( GameObject.Find( "WebViewManager" ).GetComponent<UniWebView>() );
		Scene.Run( "resume" );
		Assert.NotNull( GameObject.Find( "WebViewManager" ).GetComponent<UniWebView>() );
		PlayerPrefs.SetInt( "NowLv", 2 );
		PlayerPrefs.SetInt( "Money", 350 );
		PlayerPrefs.SetInt( "Food", 7 );
		// Ints set before Restart go into the same save, so the next launch shows level 2's
		// Chara2, 350 money and 7 food.
		Scene.Restart();
		// The quit stores ApplicationQuitTime.
		Assert.NotEqual( "", PlayerPrefs.GetString( "ApplicationQuitTime" ) );
		Scene.Run( "wait 1" );
		Assert.Null( GameObject.Find( "UI Root/Panel5/OPening(Clone)" ) );
		Assert.NotNull( GameObject.Find( "UI Root/Panel2/Chara2(Clone)" ) );
		Assert.Equal( "350", Scene.Label( "Header(Clone)/Status/MoneyTxt" ) );
		Assert.Equal( "7", Scene.Label( "Footer(Clone)/Food/HaveFoodNo" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void TapsAloneFeedOpenPopupsAndSwitchRoomsButALockedButtonDoesNothing()
	{
		Scene.StartWith( ( "Opening", 1 ), ( "Help", 1 ), ( "Help2", 1 ), ( "Help3", 1 ), ( "Exp", 1 ), ( "Food", 3 ) );
		// straight after launch: the scripts made at launch have started
		Scene.Run( "tap UI Root/Panel3/Footer(Clone)/Food", "wait 1.5" );
		Assert.Equal( 3, PlayerPrefs.GetInt( "Exp" ) );
		Scene.Run( "tap UI Root/Panel3/Footer(Clone)/Gallery", "wait 1", "tap UI Root/Panel4/GalleryIndex(Clone)/Diary", "tap UI Root/Panel4/GalleryP1(Clone)/Detail2" );
		Assert.NotNull( GameObject.Find( "UI Root/Panel4/Gallery(Clone)" ) );
		// Detail2 is locked, so its tap opens no detail.
		Assert.Null( GameObject.Find( "UI Root/Panel4/GalleryDetailBg(Clone)" ) );
		Scene.Run( "tap UI Root/Panel4/Gallery(Clone)/Close", "tap UI Root/Panel4/GalleryIndex(Clone)/Close", "tap UI Root/Panel3/Btn_NextRoom", "wait 2" );
		Assert.Null( GameObject.Find( "UI Root/Panel4/PopUpBgGallery(Clone)" ) );
		// Next room shows BgSecond and removes Chara1.
		Assert.NotNull( GameObject.Find( "UI Root/Panel1/BgSecond(Clone)" ) );
		Assert.Null( GameObject.Find( "UI Root/Panel2/Chara1(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void DebugButtonsChangeTheSaveAndReloadTheScene()
	{
		// GAME_DEBUG shows the debug buttons. finally clears it so other launches run without
		// them.
		Environment.SetEnvironmentVariable( "GAME_DEBUG", "1" );
		try
		{
			Scene.Start();
			playOpening();
			Assert.True( GameObject.Find( "UI Root/DebugBtns" ).activeSelf );
			Scene.Run( "send Manager Jozai100", "send Manager Kusuri100", "send Manager releaseAll" );
			// The money is 200 + 1000 = 1200 and the food is 5 + 100 = 105.
			Assert.Equal( 1200, PlayerPrefs.GetInt( "Money" ) );
			Assert.Equal( 105, PlayerPrefs.GetInt( "Food" ) );
			Assert.Equal( 1, PlayerPrefs.GetInt( "Gal1132" ) + PlayerPrefs.GetInt( "CharaGet_11" ) - PlayerPrefs.GetInt( "CompEnd03" ) );
			GameObject goOldManager = Scene.Manager;
			Scene.Run( "send Manager progress", "wait 1" );
			// progress reloads the scene, so the old manager is destroyed and the level becomes
			// 10.
			Assert.True( goOldManager == null );
			Assert.Equal( 10, Scene.PP.iNowlv );
			Assert.Equal( "1200", Scene.Label( "Header(Clone)/Status/MoneyTxt" ) );
			// progressPlusOne stops one level before the last
			PlayerPrefs.SetInt( "NowLv", 11 );
			Scene.Restart();
			goOldManager = Scene.Manager;
			Scene.Run( "send Manager progressPlusOne", "wait 1" );
			// At level 11 the manager is not replaced and NowLv stays 11.
			Assert.True( goOldManager != null );
			Assert.Equal( 11, PlayerPrefs.GetInt( "NowLv" ) );
			Scene.Run( "send Manager DebugSet" );
			// DebugSet removes the Money key from the save.
			Assert.False( PlayerPrefs.HasKey( "Money" ) );
		}
		finally { Environment.SetEnvironmentVariable( "GAME_DEBUG", null ); }
	}
}
