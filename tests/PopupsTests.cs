/*
 * Covers the popups opened from the character room: help, the item shop, settings, review, the
 * video reward ball and the gallery. startInRoom boots a first launch and taps through the three
 * opening screens, leaving 200 coins. Most steps are send commands to Manager, with taps where a
 * button's own handler matters. Several tests call Scene.Restart to check what PlayerPrefs carry
 * into the next launch: help pages read, the item boost's rest time and the review reward.
 */
using UnityEngine;
using Xunit;

public class PopupsTests
{
	/// <summary>A first launch with the opening tapped through: the character room, 200 coins.</summary>
	static void startInRoom()
	{
		Scene.Start();
		for( int i = 0; i < 3; i++ ) Scene.Run( "tap UI Root/Panel5/OPTap(Clone)", "wait 2" );
	}

	static GameObject find( string strPath ) { return GameObject.Find( strPath ); }
	static string sprite( string strPath ) { return find( strPath ).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void HelpTurnsItsPagesInOrderAndRemembersThemAfterARestart()
	{
		startInRoom();
		// The first next shows help2 and records Help as read.
		Scene.Run( "send Manager openPopUp Help", "wait 1", "tap UI Root/Panel4/Help(Clone)/next", "wait 1" );
		Assert.Equal( "help2", sprite( "Help(Clone)/Contents" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Help" ) );
		// Three more reach help5, the last page, where next is removed.
		for( int i = 0; i < 3; i++ ) Scene.Run( "tap UI Root/Panel4/Help(Clone)/next", "wait 1" );
		Assert.Equal( "help5", sprite( "Help(Clone)/Contents" ) );
		Assert.Null( find( "Help(Clone)/next" ) );
		// The first close swaps in the help1_2 page with the dim background still there; only the
		// second close removes both.
		Scene.Run( "send Manager closePopUp Help", "wait 0.1" );
		Assert.Equal( "help1_2", sprite( "Help(Clone)/Contents" ) );
		Assert.NotNull( find( "Panel4/PopUpBgBlack(Clone)" ) );
		Scene.Run( "send Manager closePopUp Help", "wait 0.1" );
		Assert.Null( find( "Panel4/Help(Clone)" ) );
		Assert.Null( find( "Panel4/PopUpBgBlack(Clone)" ) );
		Scene.NoErrors();
		Scene.Restart();
		// After a restart Help opens at help2 with no next button, and nextHelpImg moves on to
		// help3 and records Help2.
		Scene.Run( "send Manager openPopUp Help", "wait 1" );
		Assert.Equal( "help2", sprite( "Help(Clone)/Contents" ) );
		Assert.Null( find( "Help(Clone)/next" ) );
		Scene.Run( "send Manager nextHelpImg" );
		Assert.Equal( "help3", sprite( "Help(Clone)/Contents" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Help2" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void ItemShopBuysAndTheBoostRunsResumesAfterARestartAndEnds()
	{
		startInRoom();
		Scene.Run( "send Manager openPopUp Item", "wait 1" );
		// The shop shows the 200 coins from startInRoom, and its Use button is enabled.
		Assert.Equal( "200枚", Scene.Label( "Shop(Clone)/HaveMoneyTxt" ) );
		Assert.True( find( "Shop(Clone)/Use" ).GetComponent<BoxCollider>().enabled );
		// Buying costs 100 coins and adds one Item; using it takes the other 100, closes the shop
		// and the dim background, and shows ItemUseBg.
		Scene.Run( "send Panel4 buyItem" );
		Assert.Equal( 100, PlayerPrefs.GetInt( "Money" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Item" ) );
		Scene.Run( "send Manager setItemUse 1", "wait 1" );
		Assert.Equal( 0, PlayerPrefs.GetInt( "Money" ) );
		Assert.Null( find( "Panel4/Shop(Clone)" ) );
		Assert.Null( find( "Panel4/PopUpBgBlack(Clone)" ) );
		Assert.NotNull( find( "Panel1/ItemUseBg(Clone)" ) );
		// While the boost runs, the food interval is the item's interval, the footer Item button
		// is locked and ItemRestTime is stored above 0.5.
		Assert.Equal( Scene.Game.fFoodAppearTimeItem, Scene.Game.fFoodInterval );
		Assert.False( find( "Footer(Clone)/Item" ).GetComponent<BoxCollider>().enabled );
		Assert.True( PlayerPrefs.GetFloat( "ItemRestTime" ) > 0.5f );
		// Raised to 500 before the restart, so that a second charge on resume would show as less
		// than 500.
		PlayerPrefs.SetInt( "Money", 500 );
		Scene.NoErrors();
		Scene.Restart();
		Scene.Run( "wait 1" );
		Assert.True( Scene.Game.bItemUseFlg );
		Assert.NotNull( find( "Panel1/ItemUseBg(Clone)" ) );
		Assert.True( PlayerPrefs.GetInt( "Money" ) >= 500 );	// resumed, not charged again
		// 60 s later the boost is over: flag off, background gone, rest time 0 and the footer
		// button tappable again.
		Scene.Run( "wait 60" );
		Assert.False( Scene.Game.bItemUseFlg );
		Assert.Null( find( "Panel1/ItemUseBg(Clone)" ) );
		Assert.Equal( 0f, PlayerPrefs.GetFloat( "ItemRestTime" ) );
		Assert.True( find( "Footer(Clone)/Item" ).GetComponent<BoxCollider>().enabled );
		Scene.NoErrors();
	}

	[Fact]
	public void SettingsSwitchTheSoundAndShowTheStaffPage()
	{
		startInRoom();
		Scene.Run( "send Manager openPopUp Setting", "wait 1" );
		Assert.Equal( "sound_on", sprite( "SettingContents/SoundOnOff" ) );
		// setAudio toggles: this call shows sound_off, stores Audio 2 and mutes AudioListener; the
		// second call below brings the volume back to 1.
		Scene.Run( "send Manager setAudio" );
		Assert.Equal( "sound_off", sprite( "SettingContents/SoundOnOff" ) );
		Assert.Equal( 2, PlayerPrefs.GetInt( "Audio" ) );
		Assert.Equal( 0f, AudioListener.volume );
		// The staff page replaces the settings contents in the same popup, and closing it removes
		// the staff contents.
		Scene.Run( "send Manager openGameStaff", "wait 1" );
		Assert.NotNull( find( "Setting(Clone)/StaffContents" ) );
		Assert.Null( find( "Setting(Clone)/SettingContents" ) );
		Scene.Run( "send Manager closeGameStaff", "wait 1" );
		Assert.Null( find( "Setting(Clone)/StaffContents" ) );
		Scene.Run( "send Manager setAudio", "send Manager closePopUp Setting", "wait 0.1" );
		Assert.Equal( 1f, AudioListener.volume );
		Assert.Null( find( "Panel4/Setting(Clone)" ) );
		Assert.Null( find( "Panel4/PopUpBgBlack(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void ReviewOpensTheStoreAndRewardsOnceOnTheNextLaunch()
	{
		startInRoom();
		Scene.Run( "send Manager openPopUp Review", "wait 1" );
		Assert.NotNull( find( "Panel4/PopUpReviewBefore(Clone)" ) );
		// Tapping Review records the store link as the last opened URL, sets Review to 1 and
		// raises iFoodMaxNum to the review value at once.
		Scene.Run( "tap UI Root/Panel4/PopUpReviewBefore(Clone)/Review", "wait 0.1" );
		Assert.Equal( "market://details?id=game", Application.lastOpenURL );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Review" ) );
		Assert.Equal( Scene.Game.iFoodMaxNumReview, Scene.Game.iFoodMaxNum );
		Assert.Null( find( "Panel4/PopUpReviewBefore(Clone)" ) );
		Assert.Null( find( "Panel4/PopUpBgBlack(Clone)" ) );
		Scene.NoErrors();
		// The next launch shows ReviewCompPopUp and keeps the raised maximum; once that popup is
		// closed, a further launch no longer shows it.
		Scene.Restart();
		Assert.NotNull( find( "Panel4/ReviewCompPopUp(Clone)" ) );
		Assert.Equal( Scene.Game.iFoodMaxNumReview, Scene.Game.iFoodMaxNum );
		Scene.Run( "send Manager closePopUpReviewComp" );
		Scene.NoErrors();
		Scene.Restart();
		Assert.Null( find( "Panel4/ReviewCompPopUp(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void VideoRewardBallPlaysTheMovieAndPaysCoins()
	{
		startInRoom();
		// Sends jadgeCMBallScreen until a CMBall appears, at most 100 times; the loop itself does
		// not fail if none appears, but the asserts after it would.
		for( int i = 0; i < 100 && find( "Panel2/CMBall(Clone)" ) == null; i++ ) Scene.Run( "send Manager jadgeCMBallScreen" );
		Scene.Run( "send Manager getCMBall" );
		Assert.Null( find( "Panel2/CMBall(Clone)" ) );
		Assert.NotNull( find( "Panel4/CMPopUp(Clone)" ) );
		// Watching the video pays 100 coins, 200 to 300, in both PlayerPrefs and the header label,
		// and swaps CMPopUp for CMCompPopUp.
		Scene.Run( "send Manager showVideoCM" );
		Assert.Null( find( "Panel4/CMPopUp(Clone)" ) );
		Assert.NotNull( find( "Panel4/CMCompPopUp(Clone)" ) );
		Assert.Equal( 300, PlayerPrefs.GetInt( "Money" ) );
		Assert.Equal( "300", Scene.Label( "Header(Clone)/Status/MoneyTxt" ) );
		Scene.Run( "send Manager closePopUpCMComp" );
		Assert.Null( find( "Panel4/CMCompPopUp(Clone)" ) );
		Assert.Null( find( "Panel4/PopUpBgBlack(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void ClosingTheGalleryKeepsTheDimBackgroundOfTheIndexItReturnsTo()
	{
		startInRoom();
		Scene.Run( "send Manager openPopUp GalleryIndex", "wait 1", "send Manager createPopUp Gallery" );
		Assert.NotNull( find( "Panel4/Gallery(Clone)" ) );
		// Closing the gallery returns to the index and keeps the PopUpBgGallery dim background
		// rather than removing it.
		Scene.Run( "send Manager closePopUp Gallery", "wait 0.1" );
		Assert.NotNull( find( "Panel4/GalleryIndex(Clone)" ) );
		Assert.NotNull( find( "Panel4/PopUpBgGallery(Clone)" ) );
		Scene.NoErrors();
	}
}
