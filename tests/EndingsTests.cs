// The endings: the route choice, the ending talk and its choice, after the ending (new round / data reset).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test seeds a save with startAt, steps frames through Scene.Run, then reads labels, sprite
/// names, collider flags and PlayerPrefs keys.
/// </summary>
public class EndingsTests
{
	/// <summary>
	/// Taps the talk box's Next button; the tests chain it with short waits to move through a talk
	/// one line at a time.
	/// </summary>
	const string strNext = "tap UI Root/Panel3/TextBg(Clone)/NextBtn";

	/// <summary>A save at the last chapter (level 11, help read, route chosen, all events seen), plus the given keys.</summary>
	static void startAt( params (string, int)[] arrKeys )
	{
		// The passed keys go after these defaults, so a key given twice, as NowStep and
		// isRouteSelected are in the route test, appears in the array with its default first and
		// its override last.
		Scene.StartWith( new[] { ( "Opening", 1 ), ( "Help", 1 ), ( "Help2", 1 ), ( "Help3", 1 ), ( "isRouteSelected", 1 ),
			( "NowLv", 11 ), ( "NowStep", 3 ), ( "Money", 300 ), ( "Food", 5 ) }.Concat( arrKeys ).ToArray() );
	}

	/// <summary>
	/// Every path given to find is relative to UI Root, so callers pass paths that begin at a
	/// Panel.
	/// </summary>
	static GameObject find( string strPath ) { return GameObject.Find( "UI Root/" + strPath ); }
	static string text() { return Scene.Label( "UI Root/Panel3/TextBg(Clone)/TextLabel" ); }
	static string sprite( string strPath ) { return find( strPath ).GetComponent<UISprite>().spriteName; }

	[Theory]
	[InlineData( 0, "BtnNoUse", "text 1", 0, "Chara11" )]	// the plain route, the true-end button still locked
	[InlineData( 1, "BtnUse", "text 2", 1, "Chara11_2" )]	// endings 1 and 2 done: the true-end route
	public void RouteChoiceBeforeTheLastLevelPlaysTheChosenBranch( int iEndsDone, string strBtn, string strText, int iTrueEnd, string strChara )
	{
		// NowStep 0, isTalking 1 and isRouteSelected 0 put the save at the start of the talk
		// before the route choice; both CompEnd keys take the row's value, so in row 1 endings 1
		// and 2 are complete.
		startAt( ( "NowStep", 0 ), ( "isTalking", 1 ), ( "isRouteSelected", 0 ), ( "CompEnd01", iEndsDone ), ( "CompEnd02", iEndsDone ) );
		Scene.Run( "wait 10", strNext, "wait 2", strNext, "wait 3" );
		Assert.Equal( "どうしよう…", text() );
		// BtnUse's collider is enabled only in the row with both earlier endings done; in row 0
		// the true-end button is shown but cannot be tapped, so that row taps BtnNoUse.
		Assert.Equal( iEndsDone == 1, find( "Panel3/UseSelect(Clone)/BtnUse" ).GetComponent<BoxCollider>().enabled );
		Scene.Run( "tap UI Root/Panel3/UseSelect(Clone)/" + strBtn, "wait 3" );
		Assert.Null( find( "Panel3/UseSelect(Clone)" ) );
		Assert.Equal( strText, text() );
		// Either choice marks the route as selected; only BtnUse sets bTrueEndFlg to 1.
		Assert.Equal( 1, PlayerPrefs.GetInt( "isRouteSelected" ) );
		Assert.Equal( iTrueEnd, PlayerPrefs.GetInt( "bTrueEndFlg" ) );
		// One more Next ends the talk: isTalking drops to 0 and the chosen route's character,
		// Chara11 or Chara11_2, is in Panel2.
		Scene.Run( strNext, "wait 4" );
		Assert.Equal( 0, PlayerPrefs.GetInt( "isTalking" ) );
		Assert.NotNull( find( "Panel2/" + strChara + "(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void FinalEvolutionPlaysTheEndingChosenAfterEDPre()
	{
		// Exp starts at 2319, so the single point added below brings it to 2320, which this test
		// expects to set iEndingType to 9999 at once.
		startAt( ( "Exp", 2319 ) );
		Scene.Run( "wait 1" );
		Scene.Game.addExp( 1 );	// what the fox's eating calls
		Assert.Equal( 9999, PlayerPrefs.GetInt( "iEndingType" ) );
		Scene.Run( "wait 2" );
		Assert.Equal( "『退院』", Scene.Label( "UI Root/Panel5/TalkTitle(Clone)/TalkTitleLabel" ) );
		Scene.Run( "wait 4" );
		// By the time the ending talk shows its first line, the Chara11 clone is gone from Panel2.
		Assert.Null( find( "Panel2/Chara11(Clone)" ) );
		Assert.Equal( "text 1", text() );
		Assert.False( find( "Panel3/TextBg(Clone)/SkipBtn" ).GetComponent<BoxCollider>().enabled );	// no ending done yet: no skip
		// Two Next taps reach the ending choice; BtnNoUse there picks ending 1, stored as
		// StoryED1Now in EndingState, and the ending talk restarts at text 1.
		Scene.Run( strNext, "wait 2", strNext, "wait 1", "tap UI Root/Panel3/UseEDSelect(Clone)/BtnNoUse", "wait 3" );
		Assert.Equal( "StoryED1Now", PlayerPrefs.GetString( "EndingState" ) );
		Assert.Equal( "text 1", text() );
		Scene.Run( strNext, "wait 2" );
		Assert.Equal( "text 2", text() );	// ED rows tagged 0 and 3 only
		Scene.Run( strNext, "wait 1" );
		// After the last line the End1 logo appears, and both completion keys for ending 1,
		// CompEnd01 and EndingCmp01, are 1.
		Assert.Equal( "End1", sprite( "Panel5/EDLogo(Clone)" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "CompEnd01" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "EndingCmp01" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void QuittingInTheEndingResumesItOnTheNextLaunch()
	{
		// iEndingType 9999 with isTalking 1 launches straight into the ending talk, without the
		// evolution step of the test above.
		startAt( ( "iEndingType", 9999 ), ( "isTalking", 1 ) );
		Scene.Run( "wait 6" );
		Assert.Equal( "text 1", text() );
		Scene.Run( strNext, "wait 2", strNext, "wait 1", "tap UI Root/Panel3/UseEDSelect(Clone)/BtnUse", "wait 3" );
		Assert.Equal( "StoryED2Now", PlayerPrefs.GetString( "EndingState" ) );
		// Restart relaunches on the saved prefs; with EndingState naming ED2, the test expects no
		// footer and iEndingType 2 instead of 9999.
		Scene.Restart();
		Scene.Run( "wait 6" );
		Assert.Null( find( "Panel3/Footer(Clone)" ) );
		Assert.Equal( 2, PlayerPrefs.GetInt( "iEndingType" ) );
		// The resumed ending replays from its first line, so the same two Next taps bring the
		// ending choice back.
		Scene.Run( strNext, "wait 2", strNext, "wait 1" );
		Assert.NotNull( find( "Panel3/UseEDSelect(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void SkipGoesToTheChoiceThenToTheEndOnceAnEndingIsDone()
	{
		// CompEnd01 1 is what makes SkipBtn usable here, unlike the locked skip in the evolution
		// test.
		startAt( ( "iEndingType", 9999 ), ( "isTalking", 1 ), ( "CompEnd01", 1 ) );
		// The first skip stops on the ending choice line rather than running past it.
		Scene.Run( "wait 6", "tap UI Root/Panel3/TextBg(Clone)/SkipBtn", "wait 1" );
		Assert.Equal( "どうしよう…", text() );
		// After BtnUse picks ending 2, a second skip runs to the end: the talk box is gone, the
		// End2 logo shows over the Bg_11 background and CompEnd02 is 1.
		Scene.Run( "tap UI Root/Panel3/UseEDSelect(Clone)/BtnUse", "wait 3", "tap UI Root/Panel3/TextBg(Clone)/SkipBtn", "wait 1" );
		Assert.Null( find( "Panel3/TextBg(Clone)" ) );
		Assert.Equal( "End2", sprite( "Panel5/EDLogo(Clone)" ) );
		Assert.NotNull( find( "Panel1/Bg_11(Clone)" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "CompEnd02" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void TrueEndThenANewRoundKeepsMoneyAndFood()
	{
		// With bTrueEndFlg 1 no ending choice is offered: four Next taps run straight through to
		// the End3 logo and the StoryED3Now state.
		startAt( ( "iEndingType", 9999 ), ( "isTalking", 1 ), ( "bTrueEndFlg", 1 ), ( "NowRound", 1 ) );
		Scene.Run( "wait 6", strNext, "wait 2", strNext, "wait 3", strNext, "wait 2", strNext, "wait 1" );
		Assert.Equal( "End3", sprite( "Panel5/EDLogo(Clone)" ) );
		Assert.Equal( "StoryED3Now", PlayerPrefs.GetString( "EndingState" ) );
		// Tapping the logo removes it; tapping the ending message then shows the after-ending
		// menu, whose back button has the ending_button3 sprite.
		Scene.Run( "tap UI Root/Panel5/EDLogo(Clone)", "wait 1" );
		Assert.Null( find( "Panel5/EDLogo(Clone)" ) );
		Scene.Run( "tap UI Root/Panel3/EDMsg(Clone)", "wait 1" );
		Assert.Equal( "ending_button3", sprite( "Panel3/UseDetaSelect(Clone)/BtnBack" ) );
		// BtnBack starts a new round: the opening plays again, NowRound goes from 1 to 2 and NowLv
		// back to 1, while Money 300 and Food 5 from startAt are kept and CompEnd03 stays 1.
		Scene.Run( "tap UI Root/Panel3/UseDetaSelect(Clone)/BtnBack", "wait 8" );
		Assert.NotNull( find( "Panel5/OPening(Clone)" ) );
		Assert.Equal( 2, PlayerPrefs.GetInt( "NowRound" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "NowLv" ) );
		Assert.Equal( 300, PlayerPrefs.GetInt( "Money" ) );
		Assert.Equal( 5, PlayerPrefs.GetInt( "Food" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "CompEnd03" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void ResetAfterTheEndingAsksThenStartsAFreshSave()
	{
		startAt( ( "iEndingType", 9999 ), ( "isTalking", 1 ), ( "CompEnd01", 1 ) );
		// Reaches the after-ending menu by the shortest path: skip to the choice, pick ending 1,
		// skip to the logo, tap it, then BtnAllClear.
		Scene.Run( "wait 6", "tap UI Root/Panel3/TextBg(Clone)/SkipBtn", "wait 1", "tap UI Root/Panel3/UseEDSelect(Clone)/BtnNoUse", "wait 3",
			"tap UI Root/Panel3/TextBg(Clone)/SkipBtn", "wait 1", "tap UI Root/Panel5/EDLogo(Clone)", "wait 1",
			"tap UI Root/Panel3/UseDetaSelect(Clone)/BtnAllClear", "wait 1" );
		Assert.NotNull( find( "Panel5/ResetConfirm(Clone)" ) );
		// No only closes the confirmation; the menu stays, so BtnAllClear can be tapped again.
		Scene.Run( "tap UI Root/Panel5/ResetConfirm(Clone)/No", "wait 1" );
		Assert.Null( find( "Panel5/ResetConfirm(Clone)" ) );
		// Yes wipes the save: level and round back to 1, Money 0 instead of 300, ending 1 no
		// longer complete, and the opening plays again.
		Scene.Run( "tap UI Root/Panel3/UseDetaSelect(Clone)/BtnAllClear", "wait 1", "tap UI Root/Panel5/ResetConfirm(Clone)/Yes", "wait 8" );
		Assert.NotNull( find( "Panel5/OPening(Clone)" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "NowLv" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "NowRound" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "Money" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "CompEnd01" ) );
		Assert.Equal( "", PlayerPrefs.GetString( "EndingState" ) );
		Scene.NoErrors();
	}
}
