/*
 * Xunit tests that drive the game's talk, log, sister-pose and story-popup scenes through a
 * scripted harness. Each test seeds a save with startWith, feeds Scene.Run command strings
 * ("wait", "tap", "send"), then checks labels, sprite names, depths and whether objects exist,
 * looked up by hierarchy path. The box path and the Next tap are built once as constants. Every
 * test ends with Scene.NoErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TalksTests
{
	/// <summary>
	/// Hierarchy path of the spawned talk text box; the name, text, skip and log paths below all
	/// hang off it.
	/// </summary>
	const string strBox = "UI Root/Panel3/TextBg(Clone)";
	/// <summary>
	/// Both parts are const, so this is a compile-time constant holding a ready "tap" command for
	/// the box's NextBtn.
	/// </summary>
	const string strNext = "tap " + strBox + "/NextBtn";

	/// <summary>Starts on a fresh save that holds these ints (the opening and help already seen).</summary>
	static void startWith( params (string, int)[] arrPrefs )
	{
		// The five defaults come first and the caller's pairs are appended after them, so each
		// test only lists the keys it cares about.
		Scene.StartWith( new[] { ( "Opening", 1 ), ( "Help", 1 ), ( "Help2", 1 ), ( "Help3", 1 ), ( "isTutorailEnd", 1 ) }.Concat( arrPrefs ).ToArray() );
	}

	/// <summary>
	/// GameObject.Find returns null when no active object has that path, so an Assert.Null on it
	/// means the object is gone or inactive.
	/// </summary>
	static GameObject find( string strPath ) { return GameObject.Find( strPath ); }
	/// <summary>
	/// Throws if the path is not found or the object has no UISprite, which fails the test instead
	/// of comparing a null.
	/// </summary>
	static string sprite( string strPath ) { return find( strPath ).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void ChapterHeadTalkTypesEachRowThenEndsTheChapter()
	{
		startWith( ( "NowLv", 2 ), ( "NowStep", 0 ), ( "isTalking", 1 ) );
		Scene.Run( "wait 1.3" );
		// After 1.3 seconds the chapter title label is up, before any row is typed.
		Assert.Equal( "『第2章』", Scene.Label( "UI Root/Panel5/TalkTitle(Clone)/TalkTitleLabel" ) );
		Scene.Run( "wait 5.5" );
		// Five and a half seconds later the first row is still typing, so the label is not yet the
		// full text.
		Assert.NotEqual( "text 1", Scene.Label( strBox + "/TextLabel" ) );
		Scene.Run( strNext );	// a tap while typing completes the row
		Assert.Equal( "text 1", Scene.Label( strBox + "/TextLabel" ) );
		Assert.Equal( "妹", Scene.Label( strBox + "/Name/NameLabel" ) );
		// Once the row is complete, the next tap moves on to the second row, which has a different
		// speaker.
		Scene.Run( "wait 0.5", strNext, "wait 1" );
		Assert.Equal( "text 2", Scene.Label( strBox + "/TextLabel" ) );
		Assert.Equal( "俺", Scene.Label( strBox + "/Name/NameLabel" ) );
		Scene.Run( strNext, "wait 3" );	// END: the chapter ends and the room comes back
		Assert.Null( find( strBox ) );
		Assert.NotNull( find( "UI Root/Panel2/Chara2(Clone)" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "isTalking" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void EventTalkColumnsChangeTheSceneAndSkipBringsTheRoomBack()
	{
		startWith( ( "NowLv", 3 ), ( "NowStep", 1 ), ( "isTalking", 1 ) );
		Scene.Run( "wait 1.3" );
		Assert.Equal( "title 3-1-1", Scene.Label( "UI Root/Panel5/TalkTitle(Clone)/TalkTitleLabel" ) );
		Scene.Run( "wait 5", strNext, "wait 0.5" );
		Assert.Equal( "text 1", Scene.Label( strBox + "/TextLabel" ) );
		Assert.NotNull( find( "UI Root/Panel1/Bg_1(Clone)" ) );
		Scene.Run( strNext, "wait 1" );	// the doctor speaks; back chara and masks shown
		Assert.Equal( "医者", Scene.Label( strBox + "/Name/NameLabel" ) );
		Assert.Equal( "sub_0", sprite( "UI Root/Panel3/CharaSub(Clone)" ) );
		Assert.Equal( "doctor_face_2", sprite( "UI Root/Panel3/CharaSub(Clone)/Eyes" ) );
		// While the doctor speaks, the main character's sprite depth is expected to be 3.
		Assert.Equal( 3, find( "UI Root/Panel3/CharaMain(Clone)" ).GetComponent<UISprite>().depth );
		Assert.Equal( "bg_s_2", sprite( "UI Root/Panel3/CharaBack(Clone)" ) );
		Assert.NotNull( find( "UI Root/Panel3/CharaBack(Clone)/Mask" ) );
		Scene.Run( strNext, "wait 1" );	// new background; both masks hidden by "99"
		Assert.Equal( "ナース", Scene.Label( strBox + "/Name/NameLabel" ) );
		Assert.NotNull( find( "UI Root/Panel1/Bg_3(Clone)" ) );
		Assert.Equal( "main_1", sprite( "UI Root/Panel3/CharaMain(Clone)" ) );
		Assert.Equal( "sister_face_8", sprite( "UI Root/Panel3/CharaMain(Clone)/Eyes" ) );
		Assert.Equal( "nurse_face_1", sprite( "UI Root/Panel3/CharaSub(Clone)/Eyes" ) );
		Assert.Null( find( "UI Root/Panel3/CharaMain(Clone)/Mask" ) );
		Assert.Null( find( "UI Root/Panel3/CharaBack(Clone)/Mask" ) );	// its own mask state counts, not the main one's
		// the last row ends with a colour tag: no frame shows a half-typed tag
		Scene.Run( strNext );
		List<string> listTyped = new List<string>();
		// Steps 100 single frames and records the label after each, so every intermediate typed
		// state can be inspected.
		for( int i = 0; i < 100; i++ ) { Engine.Step( Host.fStep ); listTyped.Add( Scene.Label( strBox + "/TextLabel" ) ); }
		Assert.Contains( "[FF0000]text 4", listTyped );
		// A frame ending in "[" or "[-" would mean a colour tag was cut mid-type.
		Assert.DoesNotContain( listTyped, s => s.EndsWith( "[" ) || s.EndsWith( "[-" ) );
		Assert.Equal( "nurse_face_1", sprite( "UI Root/Panel3/CharaSub(Clone)/Eyes" ) );	// "99" leaves the nurse's face alone
		Scene.Run( "tap " + strBox + "/SkipBtn", "wait 5" );
		Assert.Null( find( strBox ) );
		Assert.NotNull( find( "UI Root/Panel2/Chara3(Clone)" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "isTalking" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void LogListsTheRowsReadAndTheTextBoxHidesUntilTapped()
	{
		startWith( ( "NowLv", 2 ), ( "NowStep", 0 ), ( "isTalking", 1 ) );
		Scene.Run( "wait 8", strNext, "wait 1.5", "tap " + strBox + "/LogBtn" );
		// transform.Find is used because the box is inactive here, and GameObject.Find would not
		// return it.
		Assert.False( find( "UI Root/Panel3" ).transform.Find( "TextBg(Clone)" ).gameObject.activeSelf );
		// The newest row read sits in TextLabel4 and the older one in TextLabel5.
		Assert.Equal( "text 2", Scene.Label( "UI Root/Panel5/Log(Clone)/TextLabel4" ) );
		Assert.Equal( "text 1", Scene.Label( "UI Root/Panel5/Log(Clone)/TextLabel5" ) );
		// Only two rows have been read, so no third log label exists.
		Assert.Null( find( "UI Root/Panel5/Log(Clone)/TextLabel3" ) );
		Scene.Run( "tap UI Root/Panel5/Log(Clone)/TextLabel5", "send Manager closeLog" );
		Assert.Null( find( "UI Root/Panel5/Log(Clone)" ) );
		Scene.Run( "send Manager hideText" );
		// hideText turns off the box sprite and removes its text label.
		Assert.False( find( strBox ).GetComponent<UISprite>().enabled );
		Assert.Null( find( strBox + "/TextLabel" ) );
		Scene.Run( "tap UI Root/Panel1/UnderCollider" );
		Assert.True( find( strBox ).GetComponent<UISprite>().enabled );
		// The tap restores the box with the row that was showing before.
		Assert.Equal( "text 2", Scene.Label( strBox + "/TextLabel" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void SisterTakesARandomPoseWhenTappedThenRests()
	{
		// Only the default keys are set, so the sister starts from her resting pose.
		startWith();
		Scene.Run( "wait 0.5" );
		Assert.Equal( "bg_game_1", sprite( "UI Root/Panel1/Sister(Clone)" ) );
		Scene.Run( "tap UI Root/Panel1/Sister(Clone)" );
		// The pose is random, so either of the two sprites is accepted.
		Assert.Contains( sprite( "UI Root/Panel1/Sister(Clone)" ), new[] { "bg_game_2", "bg_game_3" } );
		Scene.Run( "wait 1.5" );
		Assert.Equal( "bg_game_1", sprite( "UI Root/Panel1/Sister(Clone)" ) );
		Scene.NoErrors();

		// level 7 from step 2 on rests on the second pose, and from step 3 on a tap does nothing
		startWith( ( "NowLv", 7 ), ( "NowStep", 3 ) );
		// A second run inside the same test on a fresh save.
		Scene.Run( "wait 0.5", "tap UI Root/Panel1/Sister(Clone)" );
		Assert.Equal( "bg_game_2", sprite( "UI Root/Panel1/Sister(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void StorySerifPopupShowsEachRowUntilEnd()
	{
		startWith( ( "NowLv", 2 ), ( "NowStep", 1 ) );
		Scene.Run( "wait 0.5", "send Manager screenStryBall", "tap UI Root/Panel2/StoryBall(Clone)" );
		Assert.Equal( "text 1", Scene.Label( "UI Root/Panel4/StoryLv02(Clone)/TextBox/Text" ) );
		Scene.Run( "tap UI Root/Panel4/StoryLv02(Clone)/Next" );
		Assert.Equal( "text 2", Scene.Label( "UI Root/Panel4/StoryLv02(Clone)/TextBox/Text" ) );
		Scene.Run( "tap UI Root/Panel4/StoryLv02(Clone)/Next" );	// the End row closes it
		Assert.Null( find( "UI Root/Panel4/StoryLv02(Clone)" ) );
		// Once the popup closes, the TextChange singleton's tag is back to "Manager".
		Assert.Equal( "Manager", TextChange.Instance.tag );
		Scene.NoErrors();
	}
}
