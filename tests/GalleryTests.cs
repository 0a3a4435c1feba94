/*
 * Covers the screens reached from the gallery index: the character diary, the story list, the
 * story item popup and the ending list. openGalleryIndex boots a first launch, taps through the
 * opening and opens the index; tests set unlock keys in PlayerPrefs before opening a page, and the
 * page then shows them. Lock state is read back as a button's sprite name and whether its
 * BoxCollider is enabled. A story or ending replayed from a list is expected to return to that
 * list and leave story progress as it was.
 */
using UnityEngine;
using Xunit;

public class GalleryTests
{
	const string P4 = "UI Root/Panel4/";

	/// <summary>A first launch with the opening tapped through, then the gallery index open.</summary>
	static void openGalleryIndex()
	{
		Scene.Start();
		Scene.Run( "tap UI Root/Panel5/OPTap(Clone)", "wait 2", "tap UI Root/Panel5/OPTap(Clone)", "wait 2", "tap UI Root/Panel5/OPTap(Clone)", "wait 2" );
		Scene.Run( "send Manager openPopUp GalleryIndex", "wait 1" );
		Assert.NotNull( GameObject.Find( P4 + "GalleryIndex(Clone)" ) );
	}

	/// <summary>
	/// An enabled collider is what tells a tappable, unlocked entry from a locked one.
	/// </summary>
	static bool collider( string strPath ) { return GameObject.Find( strPath ).GetComponent<BoxCollider>().enabled; }
	static string sprite( string strPath ) { return GameObject.Find( strPath ).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void DiaryTurnsPagesUnlocksObtainedCharactersAndPlaysAVoice()
	{
		openGalleryIndex();
		// Set before the diary opens, so the page built next shows character 6 as obtained;
		// Detail1 is unlocked on a first launch with no key set here.
		PlayerPrefs.SetInt( "CharaGet_6", 1 );
		Scene.Run( "send Manager openPopUp Gallery", "wait 1" );
		Assert.Null( GameObject.Find( P4 + "GalleryIndex(Clone)" ) );
		Assert.Equal( "1 / 3", Scene.Label( P4 + "Gallery(Clone)/PageNum" ) );
		// Page 1 of 3 has its Left button disabled.
		Assert.False( collider( P4 + "Gallery(Clone)/Left" ) );
		Assert.Equal( "diary01_1", sprite( P4 + "GalleryP1(Clone)/Detail1" ) );
		Assert.True( collider( P4 + "GalleryP1(Clone)/Detail1" ) );
		Assert.False( collider( P4 + "GalleryP1(Clone)/Detail2" ) );

		// Moving one page forward destroys the page 1 object and builds page 2 in its place.
		Scene.Run( "send Manager setGalleryPageMove 1" );
		Assert.Equal( "2 / 3", Scene.Label( P4 + "Gallery(Clone)/PageNum" ) );
		Assert.Null( GameObject.Find( P4 + "GalleryP1(Clone)" ) );
		// On page 2 only Detail6, the obtained one, can be tapped; Detail5 stays locked.
		Assert.False( collider( P4 + "GalleryP2(Clone)/Detail5" ) );
		Assert.Equal( "diary06_1", sprite( P4 + "GalleryP2(Clone)/Detail6" ) );
		Assert.True( collider( P4 + "GalleryP2(Clone)/Detail6" ) );

		// Opening a detail adds a background object and a character object; Voice then sets the
		// character and speech-bubble sprites, of which only the Chara06_serif0 prefix is checked.
		Scene.Run( "tap " + P4 + "GalleryP2(Clone)/Detail6" );
		Assert.NotNull( GameObject.Find( P4 + "GalleryDetailBg(Clone)" ) );
		Assert.NotNull( GameObject.Find( P4 + "GalleryDetailChara6(Clone)/Chara" ) );
		Scene.Run( "tap " + P4 + "GalleryDetailBg(Clone)/Voice" );
		Assert.Equal( "chara06_00", sprite( P4 + "GalleryDetailChara6(Clone)/Chara" ) );
		Transform trSerif = GameObject.Find( P4 + "GalleryDetailChara6(Clone)" ).transform.Find( "Serif" );
		Assert.StartsWith( "Chara06_serif0", trSerif.GetComponent<UISprite>().spriteName );
		// Close removes both detail objects and leaves page 2 open beneath.
		Scene.Run( "tap " + P4 + "GalleryDetailBg(Clone)/Close", "wait 0.1" );
		Assert.Null( GameObject.Find( P4 + "GalleryDetailBg(Clone)" ) );
		Assert.Null( GameObject.Find( P4 + "GalleryDetailChara6(Clone)" ) );
		Assert.NotNull( GameObject.Find( P4 + "GalleryP2(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void StoryListUnlocksSavedTalksAndReplaysOneWithoutChangingProgress()
	{
		openGalleryIndex();
		// Gal112 unlocks only the second button on list page 1; Btn1 stays story_Lock and page 2's
		// Btn2 is locked.
		PlayerPrefs.SetInt( "Gal112", 1 );
		// Kept to show that the replay below leaves story progress as it was.
		int iStep = PlayerPrefs.GetInt( "NowStep" ), iLv = PlayerPrefs.GetInt( "NowLv" );
		Scene.Run( "send Manager createPopUp GalleryStory" );
		string strList = P4 + "GalleryStory(Clone)/";
		Assert.Equal( "1/11", Scene.Label( strList + "PageNum" ) );
		Assert.Equal( "story_button_01_1", sprite( strList + "Page01/Chapter" ) );
		Assert.Equal( "story_button_01_3", sprite( strList + "Page01/Btn2" ) );
		Assert.True( collider( strList + "Page01/Btn2" ) );
		Assert.Equal( "story_Lock", sprite( strList + "Page01/Btn1" ) );
		Assert.False( collider( strList + "Page01/Btn1" ) );

		Scene.Run( "tap " + strList + "Right" );
		Assert.Equal( "2/11", Scene.Label( strList + "PageNum" ) );
		// Turning right dims the chapter sprite to story_button_off1 and locks Btn2, since the
		// same slots now show page 2.
		Assert.Equal( "story_button_off1", sprite( strList + "Page01/Chapter" ) );
		Assert.Equal( "story_Lock", sprite( strList + "Page01/Btn2" ) );
		Scene.Run( "tap " + strList + "Left" );

		// Tapping the unlocked story closes the list; the talk box is up about 8 s later.
		Scene.Run( "tap " + strList + "Page01/Btn2", "wait 2" );
		Assert.Null( GameObject.Find( P4 + "GalleryStory(Clone)" ) );
		Scene.Run( "wait 6" );
		Assert.NotNull( GameObject.Find( "UI Root/Panel3/TextBg(Clone)" ) );
		// Skipping ends the replay and rebuilds the list at page 1, with NowStep and NowLv
		// unchanged and isTalking 0.
		Scene.Run( "tap UI Root/Panel3/TextBg(Clone)/SkipBtn", "wait 3" );
		Assert.Null( GameObject.Find( "UI Root/Panel3/TextBg(Clone)" ) );
		Assert.Equal( "1/11", Scene.Label( strList + "PageNum" ) );
		Assert.Equal( iStep, PlayerPrefs.GetInt( "NowStep" ) );
		Assert.Equal( iLv, PlayerPrefs.GetInt( "NowLv" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "isTalking" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void StoryBallPopupShowsItsLinesThenNextCloses()
	{
		openGalleryIndex();
		// With the index closed, the level 1 story ball is shown and tapped; picking it up sets
		// Lv1Ball1 and opens the StoryLv01 popup.
		Scene.Run( "send Manager closePopUp GalleryIndex", "send Manager screenStryBall", "tap UI Root/Panel2/StoryBall(Clone)" );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Lv1Ball1" ) );
		string strPopUp = P4 + "StoryLv01(Clone)/";
		Assert.Equal( "story01_1", sprite( strPopUp + "Image" ) );
		// Four Next taps reach the last text, text04, where Next shows the Button_No sprite; the
		// fifth tap closes the popup and its dim background.
		for( int i = 0; i < 4; i++ ) Scene.Run( "tap " + strPopUp + "Next" );
		Assert.Equal( "text04", Scene.Label( strPopUp + "TextBox/Text" ) );
		Assert.Equal( "Button_No", sprite( strPopUp + "Next" ) );
		Scene.Run( "tap " + strPopUp + "Next" );
		Assert.Null( GameObject.Find( P4 + "StoryLv01(Clone)" ) );
		Assert.Null( GameObject.Find( P4 + "PopUpBgBlack(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void StoryPopupClosesByItsArgumentCount()
	{
		// Two arguments (a gallery-marked Close turns Next into that): the popup just closes.
		openGalleryIndex();
		// getStoryBall2 with 1 1 opens the StoryLv01 popup directly, without a ball.
		Scene.Run( "send Manager getStoryBall2 1 1" );
		string strPopUp = P4 + "StoryLv01(Clone)/";
		GameObject.Find( strPopUp + "Close" ).GetComponent<BtnMng>().strArrArg = new string[] { "Story", "GalleryStoryClose" };
		// Five Next taps run past text04, and the last one closes the popup.
		for( int i = 0; i < 5; i++ ) Scene.Run( "tap " + strPopUp + "Next" );
		Assert.Null( GameObject.Find( P4 + "StoryLv01(Clone)" ) );
		Scene.NoErrors();

		// Three arguments: back to the story list at that page, the popup gone.
		Scene.Run( "send Manager getStoryBall2 1 1", "send Manager closeStoryItemPopUp Story GalleryStoryClose 2" );
		// The third argument, 2, is the page the story list reopens at.
		Assert.Null( GameObject.Find( P4 + "StoryLv01(Clone)" ) );
		Assert.Equal( "2/11", Scene.Label( P4 + "GalleryStory(Clone)/PageNum" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void EndingIndexUnlocksOnlyCompletedEndingsAndReplaysOne()
	{
		openGalleryIndex();
		// CompEnd02 is 2, not 1, and its button stays locked below: only the value 1 counts as
		// completed.
		PlayerPrefs.SetInt( "CompEnd01", 1 );
		PlayerPrefs.SetInt( "CompEnd02", 2 );
		Scene.Run( "send Manager createPopUp GalleryEDIndex" );
		string strIndex = P4 + "GalleryEDIndex(Clone)/";
		// Btn01's sprite and collider show ending 1 unlocked; Btn03 has no key set and stays
		// locked.
		Assert.Equal( "record_ending_button1", sprite( strIndex + "Btn01" ) );
		Assert.True( collider( strIndex + "Btn01" ) );
		Assert.Equal( "record_ending_button_Lock", sprite( strIndex + "Btn02" ) );
		Assert.False( collider( strIndex + "Btn02" ) );
		Assert.False( collider( strIndex + "Btn03" ) );

		// Replaying from the list sets bEDinGallery and closes the list; skipping the talk brings
		// the list back with Btn01.
		Scene.Run( "tap " + strIndex + "Btn01", "wait 2" );
		Assert.True( Scene.Game.bEDinGallery );
		Assert.Null( GameObject.Find( P4 + "GalleryEDIndex(Clone)" ) );
		Scene.Run( "wait 6" );
		Assert.NotNull( GameObject.Find( "UI Root/Panel3/TextBg(Clone)" ) );
		Scene.Run( "tap UI Root/Panel3/TextBg(Clone)/SkipBtn", "wait 3" );
		Assert.Null( GameObject.Find( "UI Root/Panel3/TextBg(Clone)" ) );
		Assert.NotNull( GameObject.Find( strIndex + "Btn01" ) );
		Scene.NoErrors();
	}
}
