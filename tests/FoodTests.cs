/*
 * Drives the second room, where food wanders and drops coins when tapped. toFoodRoom taps through
 * the three opening screens, seeds UnityEngine.Random and moves there; each test then steps frames
 * with Scene.Run and compares the Food and Money tagged objects, the header labels and the Food,
 * Food1 to Food3 and Money PlayerPrefs keys. Food is counted both as live objects and as the
 * stored sum from foodCount, so spawning and eating have to keep the two equal. Leaving the room
 * logs errors from Food.Update, so a test that leaves calls Scene.NoErrors before leaving and
 * noErrorsButLeaving after.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FoodTests
{
	/// <summary>A first launch with the opening tapped through, then the food room with a seeded Random.</summary>
	static void toFoodRoom( int iSeed = 1 )
	{
		Scene.Start();
		Scene.Run( "tap UI Root/Panel5/OPTap(Clone)", "wait 2", "tap UI Root/Panel5/OPTap(Clone)", "wait 2", "tap UI Root/Panel5/OPTap(Clone)", "wait 2" );
		// Seeded right before the room is entered, so the room's random draws start from the same
		// state on every run; every test here uses the default seed 1.
		UnityEngine.Random.InitState( iSeed );
		Scene.Run( "send Manager nextScene", "wait 0.1" );
	}

	static GameObject[] foods() { return GameObject.FindGameObjectsWithTag( "Food" ); }
	static GameObject[] coins() { return GameObject.FindGameObjectsWithTag( "Money" ); }
	static string money() { return Scene.Label( "UI Root/Panel3/HeaderNextScene(Clone)/Status/NextMoneyNo" ); }
	static string food() { return Scene.Label( "UI Root/Panel3/HeaderNextScene(Clone)/Status/NextStockMobNo" ); }
	/// <summary>
	/// Leaving the food room throws once from each food's Update in that frame (clearFood empties the list
	/// while the foods live to the frame's end, as in Unity); nothing else may throw.
	/// </summary>
	static void noErrorsButLeaving()
	{
		// Assert.All passes on an empty list, so this also holds when nothing threw; every logged
		// error must have Food.Update in its stack trace.
		Assert.All( Engine.errors, e => Assert.Contains( "Food.Update", e.StackTrace ) );
	}
	/// <summary>
	/// Stored food over the three kinds, compared with the number of Food-tagged objects to show
	/// that the saved and the shown food agree.
	/// </summary>
	static int foodCount() { return PlayerPrefs.GetInt( "Food1" ) + PlayerPrefs.GetInt( "Food2" ) + PlayerPrefs.GetInt( "Food3" ); }

	[Fact]
	public void NextRoomShowsTheStarterFoodAndFirstRoomGoesBack()
	{
		toFoodRoom();
		Assert.NotNull( GameObject.Find( "UI Root/Panel1/BgSecond(Clone)" ) );
		Assert.Equal( "200", money() );
		Assert.Equal( "5", food() );
		// The starter set is ten Food1 and one Food3, 11 foods in all, and FirstFoodGen 1 records
		// that it was made.
		Assert.Equal( 10, foods().Count( go => go.name == "Food1(Clone)" ) );
		Assert.Equal( 1, foods().Count( go => go.name == "Food3(Clone)" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "FirstFoodGen" ) );
		Assert.Equal( 10, PlayerPrefs.GetInt( "Food1" ) );
		Assert.True( GameObject.Find( "UI Root/Panel3/Btn_FirstRoom" ).activeSelf );
		Scene.Run( "tap UI Root/Panel2/Food1(Clone)", "wait 0.1" );
		// Tapping one Food1 drops exactly one coin; the reference is kept to look at its sprite
		// after the room changes.
		GameObject goCoin = coins().Single();
		Assert.True( goCoin.GetComponent<UISprite>().enabled );

		// Checked before leaving, because leaving adds the Food.Update errors that
		// noErrorsButLeaving allows.
		Scene.NoErrors();
		Scene.Run( "send Manager firstScene", "wait 0.5" );
		Assert.Empty( foods() );
		// Going back to the first room removes every food, while the coin object outlives the room
		// with its sprite hidden.
		Assert.False( goCoin.GetComponent<UISprite>().enabled );
		Assert.NotNull( GameObject.Find( "UI Root/Panel2/Chara1(Clone)" ) );
		Assert.NotNull( GameObject.Find( "UI Root/Panel1/BgFirst(Clone)" ) );
		Assert.Null( GameObject.Find( "UI Root/Panel3/Btn_FirstRoom" ) );
		noErrorsButLeaving();
	}

	[Fact]
	public void FoodAppearsOverTimeWandersAndComesBack()
	{
		toFoodRoom();
		Vector3 v3Start = foods()[0].transform.localPosition;
		Scene.Run( "wait 8" );
		// every tween that ran out has picked a new target through its onFinished (Food.stopMove)
		Assert.NotEqual( v3Start, foods()[0].transform.localPosition );
		Assert.All( foods(), go => Assert.True( go.GetComponent<TweenPosition>().enabled ) );
		// Wandering keeps every food within x -248 to 248 and y -300 to 170 in local coordinates.
		Assert.All( foods(), go => Assert.InRange( go.transform.localPosition.x, -248f, 248f ) );
		Assert.All( foods(), go => Assert.InRange( go.transform.localPosition.y, -300f, 170f ) );
		// 11 foods after 8 s and 12 after 10.1 s: one food is added in between, matching the one
		// food every 10 s noted below, and the stored count rises with it.
		Assert.Equal( 11, foods().Length );
		Scene.Run( "wait 2.1" );
		Assert.Equal( 12, foods().Length );
		Assert.Equal( 12, foodCount() );
		Scene.NoErrors();

		// A round trip to the first room rebuilds the same 12 foods from the stored counts and
		// adds none.
		Scene.Run( "send Manager firstScene", "wait 1", "send Manager nextScene", "wait 0.1" );
		Assert.Equal( 12, foods().Length );
		Assert.Equal( 12, foodCount() );

		// 35 s away at one food every 10 s
		Scene.Run( "pause" );
		// LastFoorAppearTime holds DateTime ticks; moving it 35 s back while paused makes resume
		// add 35 / 10 = 3 foods, so 12 + 3 = 15.
		PlayerPrefs.SetString( "LastFoorAppearTime", ( DateTime.Now.Ticks - 35 * TimeSpan.TicksPerSecond ).ToString() );
		Scene.Run( "resume" );
		Assert.Equal( 15, foods().Length );
		Assert.Equal( 15, foodCount() );
		noErrorsButLeaving();
	}

	[Fact]
	public void FoodSpawnsStopAtTheMaximum()
	{
		toFoodRoom();
		Scene.Run( "pause" );
		// An hour back owes 360 foods at one per 10 s, but the count stops at 20 and stays there
		// through 25 more seconds.
		PlayerPrefs.SetString( "LastFoorAppearTime", ( DateTime.Now.Ticks - 3600 * TimeSpan.TicksPerSecond ).ToString() );
		Scene.Run( "resume" );
		Assert.Equal( 20, foods().Length );
		Scene.Run( "wait 25" );
		Assert.Equal( 20, foods().Length );
		Assert.Equal( 20, foodCount() );
	}

	[Fact]
	public void EatingFoodDropsCoinsAndAddsFood()
	{
		toFoodRoom();
		// Food3 drops 5 coins and clears Food3 at once, but the food label goes from 5 to 8 only
		// after about 0.9 s, and the Food3 object lingers until about 1.1 s, leaving the 10 Food1.
		Scene.Run( "tap UI Root/Panel2/Food3(Clone)", "wait 0.5" );
		Assert.Equal( 5, coins().Length );
		Assert.Equal( 0, PlayerPrefs.GetInt( "Food3" ) );
		Assert.Equal( "5", food() );
		Assert.NotNull( GameObject.Find( "UI Root/Panel2/Food3(Clone)" ) );
		Scene.Run( "wait 0.4" );
		Assert.Equal( "8", food() );
		Assert.Equal( 8, PlayerPrefs.GetInt( "Food" ) );
		Scene.Run( "wait 0.2" );
		Assert.Null( GameObject.Find( "UI Root/Panel2/Food3(Clone)" ) );
		Assert.Equal( 10, foods().Length );

		// A Food1 adds one coin to the 5 still lying there and lowers Food1 from 10 to 9.
		Scene.Run( "tap UI Root/Panel2/Food1(Clone)", "wait 0.5" );
		Assert.Equal( 6, coins().Length );
		Assert.Equal( 9, PlayerPrefs.GetInt( "Food1" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void CaughtCoinsComboAndFloorCoinsPayTheBase()
	{
		toFoodRoom();
		// Catching the coin 0.02 s after it drops starts a combo of 1: the base of 2 coins times
		// the ×2 rate gives 200 + 4 = 204, and the food label reads 7 a second later.
		Scene.Run( "tap UI Root/Panel2/Food1(Clone)", "wait 0.02", "tap UI Root/Panel2/Money(Clone)" );
		Assert.Empty( coins() );
		Assert.Equal( "204", money() );
		Assert.Equal( 204, PlayerPrefs.GetInt( "Money" ) );
		Assert.Equal( "1", Scene.Label( "UI Root/Panel3/Combo/Num" ) );
		Assert.Equal( "×2", Scene.Label( "UI Root/Panel2/goAddMobNo(Clone)" ) );
		Scene.Run( "wait 1" );
		Assert.Equal( "7", food() );

		// the next coin falls onto the floor: the combo ends, the coin bounces aside and pays the base
		Scene.Run( "tap UI Root/Panel2/Food1(Clone)", "wait 1.5" );
		Assert.False( GameObject.Find( "UI Root/Panel3" ).transform.Find( "Combo" ).gameObject.activeSelf );
		Assert.Equal( 0, PlayerPrefs.GetInt( "iSuccessionNum" ) );
		// A nonzero x velocity shows the landed coin was pushed sideways; that floor coin then
		// pays only the base, 204 + 2 = 206.
		Assert.NotEqual( 0f, coins().Single().GetComponent<Rigidbody>().velocity.x );
		Scene.Run( "tap UI Root/Panel2/Money(Clone)" );
		Assert.Equal( "206", money() );
		Assert.Equal( "8", food() );

		// an uncaught coin is gone after 12.4 s
		Scene.Run( "tap UI Root/Panel2/Food1(Clone)", "wait 12" );
		// Still there at 12 s and gone by 12.5 s, which fits the 12.4 s lifetime above.
		Assert.Single( coins() );
		Scene.Run( "wait 0.5" );
		Assert.Empty( coins() );
		Scene.NoErrors();
	}

	[Fact]
	public void ComboRateStopsAtSix()
	{
		toFoodRoom();
		Scene.Run( "tap UI Root/Panel2/Food3(Clone)", "wait 0.02" );
		// Food3's 5 coins are caught 0.08 s apart for combos 1 to 5, then one Food1 coin makes
		// combo 6; the rate climbs by one from ×2 to ×6 and the sixth catch still pays ×6.
		for( int i = 0; i < 5; i++ ) Scene.Run( "tap UI Root/Panel2/Money(Clone)", "wait 0.08" );
		Scene.Run( "tap UI Root/Panel2/Food1(Clone)", "wait 0.02", "tap UI Root/Panel2/Money(Clone)" );
		Assert.Equal( "6", Scene.Label( "UI Root/Panel3/Combo/Num" ) );
		// 2 x (2 + 3 + 4 + 5 + 6 + 6)
		Assert.Equal( "252", money() );
		Scene.NoErrors();
	}
}
