/*
 * Tests the character room: feeding, story events, level-up, share rewards, the story ball,
 * tapping the character and the idle walk. startRoom builds a save from Opening, Help and Money
 * 200 plus the given ints, launches the game and waits. Each test then drives taps and "send
 * Manager" commands through Scene.Run. The asserts check PlayerPrefs ints, UI labels and which
 * clones exist under UI Root.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using EnumCharaState = MyLibrary.MyDataType.EnumCharaState;

public class RoomTests
{
	/// <summary>Launches straight into the character room on a save holding these ints ("Key=Value ...").</summary>
	static void startRoom( string strPrefs, string strWait = "wait 1" )
	{
		// For example, "Food=2 Exp=10" becomes ("Food", 2) and ("Exp", 10) after the base pairs.
		// The ints are set in order, so a key repeated in strPrefs overrides its base value. Empty
		// entries from extra spaces are skipped.
		Scene.StartWith( ( "Opening=1 Help=1 Money=200 " + strPrefs ).Split( ' ', StringSplitOptions.RemoveEmptyEntries )
			.Select( strPair => ( strPair.Split( '=' )[0], int.Parse( strPair.Split( '=' )[1] ) ) ).ToArray() );
		Scene.Run( strWait );
	}

	const string strFood = "tap UI Root/Panel3/Footer(Clone)/Food";
	static GameObject find( string strPath ) { return GameObject.Find( strPath ); }

	[Fact]
	public void FeedingUsesOneFoodThenAddsExp()
	{
		// One food is taken at once on the tap, but the exp only arrives later.
		startRoom( "Food=2 Exp=10" );
		Scene.Run( strFood, "wait 0.1" );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Food" ) );
		Assert.Equal( "1", Scene.Label( "UI Root/Panel3/Footer(Clone)/Food/HaveFoodNo" ) );
		Assert.Equal( "chara01_3", Scene.Game.S_ObjChara.uisObjImgChara.spriteName );
		Assert.Equal( 10, PlayerPrefs.GetInt( "Exp" ) );
		Scene.Run( "wait 1" );
		// The feed adds 2 exp, 10 to 12. The label shows what is left to the 70 needed: 70 - 12 =
		// 58.
		Assert.Equal( 12, PlayerPrefs.GetInt( "Exp" ) );
		Assert.Equal( "58/70", Scene.Label( "UI Root/Panel3/Header(Clone)/Status/ExpTxt" ) );
		// the last food greys the button; with none left a tap does nothing
		Scene.Run( strFood, "wait 1.5" );
		Assert.Equal( 0, PlayerPrefs.GetInt( "Food" ) );
		// The greyed button's color is 70/255 on each channel.
		Assert.Equal( new Color( 70f / 255f, 70f / 255f, 70f / 255f, 1f ), find( "UI Root/Panel3/Footer(Clone)/Food" ).GetComponent<UISprite>().color );
		Scene.Run( strFood, "wait 1.5" );
		// Exp rises once more to 14 from the last food. The third tap leaves both exp and food
		// unchanged.
		Assert.Equal( 14, PlayerPrefs.GetInt( "Exp" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "Food" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void StoryEventHidesTheRoomForTheTalkAndBringsItBack()
	{
		// 16 + 2 exp of 70 leaves 74% to go: the first event (75%)
		startRoom( "Food=5 Exp=16" );
		Scene.Run( strFood, "wait 2" );
		// NowStep 1 and isTalking 1 mark the first event as running. The footer and character are
		// removed during the talk.
		Assert.Equal( 1, PlayerPrefs.GetInt( "NowStep" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "isTalking" ) );
		Assert.Null( find( "UI Root/Panel3/Footer(Clone)" ) );
		Assert.Null( find( "UI Root/Panel2/Chara1(Clone)" ) );
		// skipTalk ends the talk, and the room is rebuilt with a Mark on Bar2.
		Scene.Run( "wait 6", "send Manager skipTalk", "wait 5" );
		Assert.Equal( 0, PlayerPrefs.GetInt( "isTalking" ) );
		Assert.NotNull( find( "UI Root/Panel3/Footer(Clone)" ) );
		Assert.NotNull( find( "UI Root/Panel2/Chara1(Clone)" ) );
		Assert.NotNull( find( "UI Root/Panel3/Header(Clone)/Status/Bar2/Mark" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void LevelUpEvolvesTheCharacterAndCarriesExpOver()
	{
		// 69 + 2 exp passes the 70 needed, so the level goes to 2 with 1 exp carried over and
		// NowStep reset to 0.
		startRoom( "Food=5 Exp=69 NowStep=3" );
		Scene.Run( strFood, "wait 1.5" );
		Assert.True( Scene.Game.bLvUp );
		Assert.NotNull( find( "UI Root/Panel2/LvUpBeforeWhiteFade(Clone)" ) );
		Scene.Run( "wait 5" );
		Assert.Equal( 2, PlayerPrefs.GetInt( "NowLv" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Exp" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "NowStep" ) );
		Assert.Null( find( "UI Root/Panel2/Chara1(Clone)" ) );
		Assert.NotNull( find( "UI Root/Panel2/Chara2(Clone)" ) );
		Assert.Equal( "levelup_02", find( "UI Root/Panel4/LvUpResult(Clone)/GrowMongon" ).GetComponent<UISprite>().spriteName );
		// Assert.False uses the object's bool conversion and passes when AllNoneActive is not
		// found.
		Assert.False( find( "UI Root/AllNoneActive" ) );
		Scene.Run( "send Manager closeLvUpResult" );
		Assert.Null( find( "UI Root/Panel4/LvUpResult(Clone)" ) );
		Assert.False( Scene.Game.bLvUp );
		Assert.Equal( EnumCharaState.Move, Scene.Game.E_CharaState );
		// the next launch opens the new level's chapter head
		Scene.Restart();
		Scene.Run( "wait 2" );
		Assert.Equal( "『第2章』", Scene.Label( "UI Root/Panel5/TalkTitle(Clone)/TalkTitleLabel" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void ShareRewardsPayOncePerLevelAndTheChapterFollows()
	{
		// With 68 + 2 = 70 exp the level-up runs. The Line result then pays 100 money (200 to 300)
		// and sets LineLv to 2.
		startRoom( "Food=5 Exp=68 NowStep=3" );
		Scene.Run( strFood, "wait 7", "send Manager callLineResult", "wait 2" );
		Assert.Equal( 300, PlayerPrefs.GetInt( "Money" ) );
		Assert.Equal( 2, PlayerPrefs.GetInt( "LineLv" ) );
		Assert.Equal( "line://msg/text/", Application.lastOpenURL );
		Assert.Equal( "『第2章』", Scene.Label( "UI Root/Panel5/TalkTitle(Clone)/TalkTitleLabel" ) );
		Scene.Run( "wait 4", "send Manager skipTalk", "wait 5", "send Manager callLineResult" );
		Assert.NotNull( find( "UI Root/Panel3/Footer(Clone)" ) );
		// A second Line result at the same level leaves the money at 300.
		Assert.Equal( 300, PlayerPrefs.GetInt( "Money" ) );
		int iShares = SocialConnectorManager.Instance.listShares.Count;
		Scene.Run( "send Manager callTwitterResult", "wait 2" );
		// The Twitter result adds 100 food to the 4 left after the feed: 104.
		Assert.Equal( 104, PlayerPrefs.GetInt( "Food" ) );
		Assert.Equal( 2, PlayerPrefs.GetInt( "TwitterLv" ) );
		Assert.Equal( iShares + 1, SocialConnectorManager.Instance.listShares.Count );
		Assert.Equal( "『第2章』", Scene.Label( "UI Root/Panel5/TalkTitle(Clone)/TalkTitleLabel" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void HalfTheLevelsExpSetsOutTheStoryBallUntilItIsCollected()
	{
		// 34 + 2 exp of 70 is past half, and the events of this exp are done
		startRoom( "Food=5 Exp=34 NowStep=2" );
		Scene.Run( strFood, "wait 1.5" );
		Scene.Run( "tap UI Root/Panel2/StoryBall(Clone)" );
		Assert.Equal( "text 1", Scene.Label( "UI Root/Panel4/StoryLv01(Clone)/TextBox/Text" ) );
		Scene.Run( "tap UI Root/Panel4/StoryLv01(Clone)/Close", strFood, "wait 1.5" );
		// After the ball is collected, another feed makes the exp 38 and the ball does not come
		// back.
		Assert.Equal( 38, PlayerPrefs.GetInt( "Exp" ) );
		Assert.Null( find( "UI Root/Panel2/StoryBall(Clone)" ) );
		Scene.NoErrors();
	}

	[Fact]
	public void TappingTheCharacterPlaysAVoiceThenRestoresTheRoom()
	{
		// Tapping the character dims Panel3 to 0.3, shows the blocker, enters Serif and picks one
		// of the three serif sprites. All of this is undone 0.1 s later.
		startRoom( "Food=5" );
		GameObject goImg = find( "UI Root/Panel2/Chara1(Clone)/ImgChara" );
		goImg.SendMessage( "OnClick" );
		Assert.Equal( 0.3f, Scene.Game.goPanel3.GetComponent<UIPanel>().alpha );
		Assert.True( Scene.Game.goAllNoneActive.activeSelf );
		Assert.Equal( EnumCharaState.Serif, Scene.Game.E_CharaState );
		Assert.Matches( "^Chara01_serif0[1-3]$", Scene.Game.S_ObjChara.uisObjImgSerif.spriteName );
		Assert.True( Scene.Game.S_ObjChara.goObjImgSerif.activeSelf );
		Scene.Run( "wait 0.1" );
		Assert.Equal( 1f, Scene.Game.goPanel3.GetComponent<UIPanel>().alpha );
		Assert.False( Scene.Game.goAllNoneActive.activeSelf );
		Assert.False( Scene.Game.S_ObjChara.goObjImgSerif.activeSelf );
		Assert.Equal( EnumCharaState.Move, Scene.Game.E_CharaState );
		Scene.NoErrors();
	}

	[Fact]
	public void IdleWalkGoesToARandomPointRestsThenWalksAgain()
	{
		// A 0.02 s wait catches the first walk tween just after it starts. Its target lies within
		// ±234 on x and from -249 to 400 on y.
		startRoom( "Food=5", "wait 0.02" );
		TweenPosition twp = Scene.Game.S_ObjChara.twpObj;
		Vector3 v3To = twp.to;
		Assert.InRange( v3To.x, -234f, 234f );
		Assert.InRange( v3To.y, -400f + 151f, 400f );
		// The invariant culture keeps the decimal point in the "wait" command whatever the
		// machine's locale.
		Scene.Run( "wait " + ( twp.duration + 0.1f ).ToString( System.Globalization.CultureInfo.InvariantCulture ) );
		Assert.Equal( v3To, Scene.Game.S_ObjChara.goObj.transform.localPosition );
		Assert.Equal( EnumCharaState.Idoling, Scene.Game.E_CharaState );
		Assert.Equal( "chara01_0", Scene.Game.S_ObjChara.uisObjImgChara.spriteName );
		// After a 2 s rest the character walks again, toward a new target.
		Scene.Run( "wait 2" );
		Assert.Equal( EnumCharaState.Move, Scene.Game.E_CharaState );
		Assert.True( twp.enabled );
		Assert.NotEqual( v3To, twp.to );
		Scene.NoErrors();
	}
}
