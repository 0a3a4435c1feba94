// MainScene as the start builds it: the scene's objects, their inspector values, and the prefab table.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using MyLibrary.MyDataType;

public static class MainScene
{
	/// <summary>Builds the scene's objects; Awake runs once every script has its inspector values.</summary>
	public static void Build()
	{
		// The root is created with placeholder set, and every Find below dereferences .gameObject
		// at once, so each named child must come back non-null or Build stops with a
		// NullReferenceException.
		GameObject goUIRoot = new GameObject( "UI Root" ) { placeholder = true };
		Transform trRoot = goUIRoot.transform;
		trRoot.localScale = Vector3.one * ( 2f / 720f );	// NGUI's UI Root: 720 pixels are 2 world units
		GameObject goPanel3 = trRoot.Find( "Panel3" ).gameObject;
		// The social button is also tagged SocialBtn, so scripts can reach it by tag instead of by
		// its path under Panel3.
		button( goPanel3, "BtnTwitterBoost", "popupSocial" ).gameObject.tag = "SocialBtn";
		// These buttons keep the default target, so their messages go to the object tagged Manager
		// that is created further down.
		button( goPanel3, "Btn_NextRoom", "nextScene" );
		button( goPanel3, "Btn_FirstRoom", "firstScene" );
		// Four colliders tagged Wall enclose a 600 by 800 area in UI pixels: 300 to each side and
		// 400 up and down, each 2000 long and 10 thick. With the root's scale, 400 pixels is 400 ×
		// 2 / 720 ≈ 1.11 world units.
		wall( trRoot, "WallTop", new Vector3( 0f, 400f, 0f ), new Vector3( 2000f, 10f, 10f ) );
		wall( trRoot, "WallDown", new Vector3( 0f, -400f, 0f ), new Vector3( 2000f, 10f, 10f ) );
		wall( trRoot, "WallLeft", new Vector3( -300f, 0f, 0f ), new Vector3( 10f, 2000f, 10f ) );
		wall( trRoot, "WallRight", new Vector3( 300f, 0f, 0f ), new Vector3( 10f, 2000f, 10f ) );
		new GameObject( "CharaVoice" );
		trRoot.Find( "NextTime" ).GetComponent<UILabel>();
		Transform trUnder = trRoot.Find( "Panel1/UnderCollider" );
		trUnder.GetComponent<BtnMng>().strFuncName = "OnText";	// talks: a tap on the screen brings the hidden text box back
		trUnder.GetComponent<BoxCollider>().enabled = false;	// on only while hideText has hidden the text box

		// The object is inactive while its component is added and filled, so WebViewManager's
		// Awake runs only at the SetActive(true) below, after the margins and URLs are set.
		// Activating it first would let Awake see the default field values.
		GameObject goWebView = new GameObject( "WebViewManager" );
		goWebView.SetActive( false );
		WebViewManager gcWeb = goWebView.AddComponent<WebViewManager>();
		gcWeb.NativeADMargin = new int[] { 200, 50, 50, 100 };
		gcWeb.URL_Android_Default = "file:///dev/null";
		// GetEnvironmentVariable returns null when GAME_WEBVIEW_URL is unset, and the ?? keeps the
		// field a string instead of null.
		gcWeb.GetFileURL = Environment.GetEnvironmentVariable( "GAME_WEBVIEW_URL" ) ?? "";
		goWebView.SetActive( true );

		// The Manager tag is what buttons with the default EnumBtnTarget.Manager target look up.
		// The object is kept inactive for the same reason as the web view, so no manager script
		// wakes before every field below is set.
		GameObject goManager = new GameObject( "Manager" ) { tag = "Manager" };
		goManager.SetActive( false );
		goManager.AddComponent<AudioManager>();
		goManager.AddComponent<PPMng>();
		goManager.AddComponent<SocialMng>();
		goManager.AddComponent<AppMng>();
		goManager.AddComponent<TextChange>();	// its Start runs before GameMng's, which may already use it
		GameMng gcGame = goManager.AddComponent<GameMng>();

		// Each panel is a direct child of the UI root, found by name; a renamed child makes Find
		// return null and the .gameObject access throw.
		gcGame.goPanel1 = trRoot.Find( "Panel1" ).gameObject;
		gcGame.goPanel2 = trRoot.Find( "Panel2" ).gameObject;
		gcGame.goPanel3 = trRoot.Find( "Panel3" ).gameObject;
		gcGame.goPanel4 = trRoot.Find( "Panel4" ).gameObject;
		gcGame.goPanel5 = trRoot.Find( "Panel5" ).gameObject;
		gcGame.goDebugBtns = trRoot.Find( "DebugBtns" ).gameObject;
		// The debug buttons start hidden whatever the GAME_DEBUG setting read further down says.
		gcGame.goDebugBtns.SetActive( false );
		gcGame.goFoodParticle = trRoot.Find( "FoodParticle" ).gameObject;
		gcGame.goCoinParticle = trRoot.Find( "CoinParticle" ).gameObject;
		gcGame.goKitsuneParticle = trRoot.Find( "KitsuneParticle" ).gameObject;
		gcGame.goAllNoneActive = trRoot.Find( "AllNoneActive" ).gameObject;
		gcGame.goAllNoneActive.SetActive( false );
		gcGame.goAllNoneActiveHalf = trRoot.Find( "AllNoneActiveHalf" ).gameObject;
		gcGame.goAllNoneActiveHalf.SetActive( false );
		// AddComponent returns a new AudioSource on each call, so background music and one-shot
		// sounds have separate sources with their own clip and volume.
		gcGame.asBgm = goManager.AddComponent<AudioSource>();
		gcGame.asOneShot = goManager.AddComponent<AudioSource>();
		// The as cast leaves the field null, with no error here, if the resource is missing or is
		// not a TextAsset.
		gcGame.taTextCSV1 = Resources.Load( "Text/Serif1" ) as TextAsset;
		gcGame.taTextCSV2 = Resources.Load( "Text/Serif2" ) as TextAsset;
		gcGame.taTextCSV3 = Resources.Load( "Text/Serif3" ) as TextAsset;
		gcGame.taTextCSVLvUp = Resources.Load( "Text/SerifLvUp" ) as TextAsset;
		// These folder prefixes end in a slash so they can be joined to a resource name; the
		// prefab table's keys begin with the same three folders.
		gcGame.strCommonResPath = "Common/";
		gcGame.strOpeningResPath = "Opening/";
		gcGame.strGameResPath = "Game/";
		// The level maximum here and the one on AppMng are both 12, the same count as the Chara1
		// to Chara12 prefab entries, so changing one means checking the others.
		gcGame.iMaxLv = 12;
		gcGame.iMaxVoice = 3;
		gcGame.iOpeningNum = 3;
		gcGame.iHaveMaxMoney = 99999;
		gcGame.iHaveMaxItem = 99;
		// At iItemPrice 100, a full purchase of iMaxItemBuyNum 10 items costs 1000, well under the
		// 99999 money cap.
		gcGame.iItemPrice = 100;
		gcGame.iMaxItemBuyNum = 10;
		gcGame.iMaxHelpNum = 5;
		gcGame.iCMBallDrop = 5;
		gcGame.iGetCMCoin = 100;
		gcGame.fItemUseTime = 60f;
		gcGame.fFoodAppearTime = 10f;
		gcGame.fFoodAppearTimeItem = 2f;
		gcGame.fFoodInterval = 10f;
		gcGame.iFoodMaxNum = 20;
		gcGame.iFoodMaxNumReview = 30;
		// Each rate set sums to 100 (70+25+5 and 50+35+15). The item-time set moves 20 points away
		// from N and gives 10 each to R and SR.
		gcGame.iFoodNRate = 70;
		gcGame.iFoodRRate = 25;
		gcGame.iFoodSRRate = 5;
		gcGame.iFoodNRateItem = 50;
		gcGame.iFoodRRateItem = 35;
		gcGame.iFoodSRRateItem = 15;
		gcGame.firstEventPer = 75f;
		gcGame.secondEventPer = 50f;
		gcGame.thirdEventPer = 25f;
		gcGame.storeURL = "market://details?id=game";
		AppMng gcApp = goManager.GetComponent<AppMng>();
		// Only the exact string 1 turns debug on; an unset variable gives null, which compares
		// false.
		gcApp.bDebug = Environment.GetEnvironmentVariable( "GAME_DEBUG" ) == "1";
		gcApp.iLevelMaxNum = 12;
		// AndroidLineUrl is non-public, so it is set through reflection. GetField returns null if
		// the field is renamed or made static, and SetValue then throws a NullReferenceException.
		typeof( AppMng ).GetField( "AndroidLineUrl", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( gcApp, "line://msg/text/" );
		gcApp.AndroidReviewUrl = "market://details?id=game";
		// Activation comes last, so every Manager script that reads panels, tags or settings in
		// Awake finds the finished scene.
		goManager.SetActive( true );
	}

	static void wall( Transform trRoot, string strName, Vector3 v3Pos, Vector3 v3Size )
	{
		GameObject goWall = new GameObject( strName ) { tag = "Wall" };
		// With worldPositionStays false, localPosition is taken as given in the root's pixel
		// space. The collider sizes are in those same units because the parent's scale applies to
		// them.
		goWall.transform.SetParent( trRoot, false );
		goWall.transform.localPosition = v3Pos;
		goWall.AddComponent<BoxCollider>().size = v3Size;
	}

	/// <summary>A gallery page: its diary slots, locked (collider off) until the code unlocks them.</summary>
	static void galleryPage( GameObject go, int iFirst, int iLast )
	{
		// The range is inclusive: GalleryP3 passes 9 to 11 and so gets three slots, and slot
		// Detail7 sends setGalleryDetailChara with the argument 7.
		for( int i = iFirst; i <= iLast; i++ )
			button( go, "Detail" + i, "setGalleryDetailChara", i.ToString() ).GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>A character: tagged Chara, its tween's end calls setCharaObjTwpEnd, a tap on its image plays a voice; eat effect and speech bubble start hidden.</summary>
	static void chara( GameObject go )
	{
		// Buttons targeting EnumBtnTarget.Chara send their message to an object carrying this tag.
		go.tag = "Chara";
		CharaCtrl gcChara = go.AddComponent<CharaCtrl>();
		TweenPosition twp = go.AddComponent<TweenPosition>();
		// The move tween is disabled so it does not play by itself. EventDelegate.Set replaces any
		// callbacks already on onFinished, so setCharaObjTwpEnd becomes the only one.
		twp.enabled = false;
		EventDelegate.Set( twp.onFinished, gcChara.setCharaObjTwpEnd );
		// The clip is 4410 mono samples at 44100 Hz, which is 0.1 seconds long.
		go.AddComponent<AudioSource>().clip = AudioClip.Create( "eat", 4410, 1, 44100, false );
		GameObject goImg = go.transform.Find( "ImgChara" ).gameObject;
		// PingPong makes the image tween run back and forth instead of stopping at its end.
		goImg.AddComponent<TweenPosition>().style = UITweener.Style.PingPong;
		// A tap on the image sends ctrlCharaVoice to an object tagged Chara rather than to the
		// Manager.
		button( goImg, null, "ctrlCharaVoice" ).BtnTarget = EnumBtnTarget.Chara;
		go.transform.Find( "ImgEat" ).gameObject.SetActive( false );
		go.transform.Find( "ImgSerif" ).gameObject.SetActive( false );
	}

	/// <summary>The prefab table: for each Resources path, what must be on the prefab before anyone asks.</summary>
	public static Dictionary<string, Action<GameObject>> Prefabs()
	{
		// Keys are Resources paths, and the two loops after the initializer add the Story and
		// Chara entries. Dictionary.Add throws on a repeated key, so a literal entry such as
		// StoryLv02 or Chara5 would make this method fail.
		Dictionary<string, Action<GameObject>> table = new Dictionary<string, Action<GameObject>>
		{
			{ "Opening/OPTap", go => button( go, null, "setOpNext", "2" ) },
			// character room
			{ "Game/Footer", go => {
				// The footer's Food child gets the FoodBtn tag and its own FoodBtnCtr, and its
				// execFoodEat is sent to a Chara-tagged object.
				GameObject goFood = go.transform.Find( "Food" ).gameObject;
				goFood.tag = "FoodBtn";
				goFood.AddComponent<FoodBtnCtr>();
				button( goFood, null, "execFoodEat" ).BtnTarget = EnumBtnTarget.Chara;
				goFood.transform.Find( "HaveFoodNo" ).gameObject.tag = "HaveFoodNo";
				GameObject goTwn = goFood.transform.Find( "TwnFood" ).gameObject;
				// TwnFood starts inactive. When its position tween finishes,
				// FoodEffectDestroy.destroyThis runs as the only callback.
				goTwn.SetActive( false );
				EventDelegate.Set( goTwn.AddComponent<TweenPosition>().onFinished, goTwn.AddComponent<FoodEffectDestroy>().destroyThis );
				go.transform.Find( "PopUPText" ).gameObject.tag = "LvUpText";
				// Item, Gallery and Setting all send openPopUp and differ only in their argument;
				// wallAd sends wallOpen with 1.
				button( go, "Item", "openPopUp", "Item" );
				button( go, "Gallery", "openPopUp", "GalleryIndex" );
				button( go, "Setting", "openPopUp", "Setting" );
				button( go, "wallAd", "wallOpen", "1" );
			} },
			{ "Game/Header", go => { button( go, "Help", "openPopUp", "Help" ); button( go, "Review", "openPopUp", "Review" ); } },
			{ "Game/LvUpResult", go => { button( go, "Line", "callLineResult" ); button( go, "Twitter", "callTwitterResult" ); } },
			{ "Game/Chara/Chara11_2", chara },
			{ "Game/LvUpBeforeWhiteFade", go => {
				// The white cover starts fully transparent, and its disabled tween raises alpha
				// from 0 to 1 once it is started.
				go.AddComponent<UISprite>().alpha = 0f;
				TweenAlpha twa = go.AddComponent<TweenAlpha>();
				twa.enabled = false;
				twa.from = 0f;
				twa.to = 1f;
			} },
			{ "Common/Rectangle", go => go.AddComponent<SaveScene>().enabled = false },
			// gallery
			{ "Game/PopUpBgGallery", go => go.tag = "BgBlack" },	// the gallery index's close removes it by this tag
			{ "Game/Gallery/GalleryIndex", go => {
				// The three sections open through createPopUp, while Close has its own
				// ctrlPopUpGalleryIndex.
				button( go, "Diary", "createPopUp", "Gallery" );
				button( go, "Story", "createPopUp", "GalleryStory" );
				button( go, "Ending", "createPopUp", "GalleryEDIndex" );
				button( go, "Close", "ctrlPopUpGalleryIndex" );
			} },
			{ "Game/Gallery/Gallery", go => {
				// Left sends 0 and Right sends 1 as the page direction.
				button( go, "Left", "setGalleryPageMove", "0" );
				button( go, "Right", "setGalleryPageMove", "1" );
				button( go, "Close", "closePopUp", "Gallery" );
			} },
			{ "Game/Gallery/GalleryP1", go => galleryPage( go, 1, 4 ) },
			{ "Game/Gallery/GalleryP2", go => galleryPage( go, 5, 8 ) },
			{ "Game/Gallery/GalleryP3", go => galleryPage( go, 9, 11 ) },
			{ "Game/Gallery/GalleryDetailBg", go => {
				button( go, "Voice", "setGalleryVoice" );
				button( go, "Close", "closeGalleryDetail" );
			} },
			{ "Game/Gallery/GalleryStory", go => {
				GallaryStory gs = script<GallaryStory>( go );
				gs.goPage01 = go.transform.Find( "Page01" ).gameObject;
				gs.goLeftBtn = go.transform.Find( "Left" ).gameObject;
				// GetComponent returns null if the arrows lack a UISprite or BoxCollider, so the
				// prefab must already carry both.
				gs.uisLeftBtn = gs.goLeftBtn.GetComponent<UISprite>();
				gs.bcLeftBtn = gs.goLeftBtn.GetComponent<BoxCollider>();
				gs.goRightBtn = go.transform.Find( "Right" ).gameObject;
				gs.uisRightBtn = gs.goRightBtn.GetComponent<UISprite>();
				gs.bcRightBtn = gs.goRightBtn.GetComponent<BoxCollider>();
				gs.uilPageLabel = go.transform.Find( "PageNum" ).GetComponent<UILabel>();
				// The arrows target their parent, which is the popup root holding GallaryStory, so
				// pageTap with Left or Right reaches that script.
				button( gs.goLeftBtn, null, "pageTap", "Left" ).BtnTarget = EnumBtnTarget.Parrent;
				button( gs.goRightBtn, null, "pageTap", "Right" ).BtnTarget = EnumBtnTarget.Parrent;
				button( gs.goPage01, "Chapter", "ctrlPopUpChapter" );
				// The nine buttons form three groups of three. The first argument is (i-1)/3+1 and
				// the second is (i-1)%3+1, so Btn5 sends 2,2 and Btn7 sends 3,1.
				for( int i = 1; i <= 9; i++ )
					button( gs.goPage01, "Btn" + i, "ctrlPopUpStory", ( ( i - 1 ) / 3 + 1 ).ToString(), ( ( i - 1 ) % 3 + 1 ).ToString() );
				button( go, "Close", "closePopUp", "GalleryStory" );
			} },
			{ "Game/Gallery/GalleryEDIndex", go => {
				GalleryEDIndexMng gm = script<GalleryEDIndexMng>( go );
				// Each ending button is wired and also stored on GalleryEDIndexMng, through the
				// BtnMng that button() returns.
				gm.goBtn01 = button( go, "Btn01", "ctrlPopUpEDStory", "1" ).gameObject;
				gm.goBtn02 = button( go, "Btn02", "ctrlPopUpEDStory", "2" ).gameObject;
				gm.goBtn03 = button( go, "Btn03", "ctrlPopUpEDStory", "3" ).gameObject;
				button( go, "Close", "closePopUp", "GalleryEDIndex" );
			} },
			{ "Game/StoryBall", go => button( go, null, "getStoryBall" ) },
			{ "Game/Story/StoryLv01", go => {
				// Level 1 uses StoryLv01_01, where the loop below gives StoryLv02 to StoryLv11 a
				// TextChange.
				go.AddComponent<StoryLv01_01>();
				// Next targets its parent, the story popup root, where StoryLv01_01 sits.
				button( go, "Next", "nextStory" ).BtnTarget = EnumBtnTarget.Parrent;
				effectNext( go );
				button( go, "Close", "closeStoryItemPopUp", "Story" );
			} },
			// food room
			{ "Game/Food/Food1", go => food( go, "1" ) },
			{ "Game/Food/Food2", go => food( go, "2" ) },
			{ "Game/Food/Food3", go => food( go, "3" ) },
			{ "Game/Money", go => {
				go.tag = "Money";
				go.AddComponent<Money>();
				// The Rigidbody puts the coin under physics, and the box is 40 by 40 in the root's
				// pixel units.
				go.AddComponent<Rigidbody>();
				go.AddComponent<BoxCollider>().size = new Vector3( 40f, 40f, 10f );
				// The Self target sends getMoney to the coin's own object, where the Money script
				// is.
				button( go, null, "getMoney" ).BtnTarget = EnumBtnTarget.Self;
			} },
			// talks
			{ "Common/TextBg", go => {
				button( go, "NextBtn", "skipText" );
				button( go, "LogBtn", "showLog" );
				button( go, "HideBtn", "hideText" );
				// EndMark goes on the EndMark child, not on the text background itself.
				go.transform.Find( "EndMark" ).gameObject.AddComponent<EndMark>();
			} },
			{ "Common/Log", go => {
				for( int i = 1; i <= 5; i++ ) {
					BtnMng bm = button( go, "TextLabel" + i, "playLogVoice" );
					// With no extra arguments, button() leaves an empty argument array, so each
					// log line gets a one-element array instead, its slot starting null.
					bm.strArrArg = new string[1];
					bm.transform.Find( "Voice" ).gameObject.SetActive( false );
					// All five log lines and their voice icons start hidden.
					bm.gameObject.SetActive( false );
				}
				button( go, "Close", "closeLog" );
			} },
			{ "Game/Bg/Sister", go => button( go, null, "tapSister" ) },
			{ "Game/ADV/Bg/Bg_1", go => {	// the code names no prefab for these effects: here on the first talk background of every chapter
				// Fog and Smog each get a TweenPosition beside the script that drives it.
				GameObject goFog = go.transform.Find( "Fog" ).gameObject;
				goFog.AddComponent<TweenPosition>();
				goFog.AddComponent<FogManager>();
				GameObject goSmog = go.transform.Find( "Smog" ).gameObject;
				goSmog.AddComponent<TweenPosition>();
				goSmog.AddComponent<SmogScroll>();
				GameObject goLight = go.transform.Find( "Light" ).gameObject;
				goLight.AddComponent<UISprite>();
				// Light and Fire both fade from alpha 0.
				goLight.AddComponent<TweenAlpha>().from = 0f;
				goLight.AddComponent<LightChange>();
				GameObject goFire = go.transform.Find( "Fire" ).gameObject;
				goFire.AddComponent<UISprite>();
				TweenAlpha twaFire = goFire.AddComponent<TweenAlpha>();
				twaFire.from = 0f;
				// Fire's fade end calls FireChange.endTwa as its only callback.
				EventDelegate.Set( twaFire.onFinished, goFire.AddComponent<FireChange>().endTwa );
				GameObject goKitsune = go.transform.Find( "Kitsune" ).gameObject;	// the fox's face
				goKitsune.AddComponent<UISprite>();
				UISpriteAnimation uisa = goKitsune.AddComponent<UISpriteAnimation>();
				uisa.loop = false;	// KitsuneAnimCtrl plays it again every 1-5 s
				// uisaObj is non-public, so the animation is handed over by reflection; GetField
				// returns null if the field is renamed, and this line then throws.
				typeof( KitsuneAnimCtrl ).GetField( "uisaObj", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( script<KitsuneAnimCtrl>( goKitsune ), uisa );
			} },
			{ "Game/ADV/Bg/Bg_5", go => {	// the route choice's background
				GameObject goLeaf = go.transform.Find( "Leaf" ).gameObject;
				// The leaf gets a UISprite next to its LeafChange.
				goLeaf.AddComponent<UISprite>();
				goLeaf.AddComponent<LeafChange>();
			} },
			// endings (a pressed choice lets the other button fade out)
			{ "Game/ADV/UseSelect", go => {
				button( go, "BtnUse", "pushSelect", "1" ).GetComponent<BoxCollider>().enabled = false;	// the true-end route opens once endings 1 and 2 are done
				// BtnNoUse keeps its collider on, so at first only this choice can be tapped.
				button( go, "BtnNoUse", "pushSelect", "0" );
			} },
			{ "Game/ADV/UseEDSelect", go => { button( go, "BtnUse", "pushEDSelect", "1" ); button( go, "BtnNoUse", "pushEDSelect", "0" ); } },
			{ "Game/Ending/EDLogo", go => button( go, null, "showEDMsg" ) },
			{ "Game/Ending/EDMsg", go => button( go, null, "showEDSelect" ) },
			{ "Game/Ending/UseDetaSelect", go => { button( go, "BtnBack", "pushDetaSelect", "1" ); button( go, "BtnAllClear", "resetConfirm" ); } },
			{ "Game/Ending/ResetConfirm", go => { button( go, "Yes", "pushDetaSelect", "0" ); button( go, "No", "closeResetConfirm" ); } },
			{ "Game/ResetWindow", go => { button( go, "Yes", "execResetGameData" ); button( go, "No", "closeResetGameData" ); } },
			// popups
			{ "Game/Help", go => {
				BtnMng bm = button( go, "next", "setHelpNext", "1" );
				// This button sends to the object named Panel4 instead of the Manager; the Shop's
				// Buy button below does the same.
				bm.BtnTarget = EnumBtnTarget.Other;
				bm.strTOName = "Panel4";
				button( go, "Close", "closePopUp", "Help" );
			} },
			{ "Game/Shop", go => {
				// The buy count label starts out showing 1.
				go.transform.Find( "BuyNumTxt" ).gameObject.AddComponent<UILabel>().text = "1";
				BtnMng bm = button( go, "Buy", "buyItem" );
				bm.BtnTarget = EnumBtnTarget.Other;
				bm.strTOName = "Panel4";
				button( go, "Use", "setItemUse", "1" );
				button( go, "Cancel", "closePopUp", "Item" );
			} },
			{ "Game/Setting", go => {
				// A slash path reaches a grandchild: SoundOnOff is found under SettingContents.
				button( go, "SettingContents/SoundOnOff", "setAudio" );
				button( go, "SettingContents/Staff", "openGameStaff" );
				button( go, "StaffContents/Back", "closeGameStaff" );
				button( go, "Close", "closePopUp", "Setting" );
				// StaffContents is hidden only after its Back button is wired, so the staff page
				// starts closed.
				go.transform.Find( "StaffContents" ).gameObject.SetActive( false );
			} },
			{ "Game/PopUpReviewBefore", go => { button( go, "Review", "callReview" ); button( go, "Close", "closePopUp", "Review" ); } },
			{ "Game/ReviewCompPopUp", go => button( go, "Close", "closePopUpReviewComp" ) },
			{ "Game/CMBall", go => button( go, null, "getCMBall" ) },
			{ "Game/CMPopUp", go => { button( go, "Play", "showVideoCM" ); button( go, "Close", "closePopUpCMBall" ); } },
			{ "Game/CMCompPopUp", go => button( go, "Close", "closePopUpCMComp" ) },
			{ "Game/ItemUseBg", go => go.tag = "BonusBG" },
			// social
			{ "Game/PopUpSocial", go => {
				go.AddComponent<PopUpSocial>();
				button( go, "Twitter", "callTwitterSocial" );
				button( go, "Line", "callLineSocial" );
				// Close targets its parent, the popup root holding PopUpSocial, so closeThisObj
				// reaches it.
				button( go, "Close", "closeThisObj" ).BtnTarget = EnumBtnTarget.Parrent;
			} },
		};
		// talks: the story popups after level 1 show the serif table through their own TextChange
		for( int i = 2; i <= 11; i++ ) table.Add( "Game/Story/StoryLv" + i.ToString( "00" ), go => {
			go.AddComponent<TextChange>();
			// These levels send clickText, where level 1 sends nextStory.
			button( go, "Next", "clickText" ).BtnTarget = EnumBtnTarget.Parrent;
			effectNext( go );
			button( go, "Close", "closeStoryItemPopUp", "Story" );
		} );
		// Chara keys are not padded and run from Chara1 to Chara12; the separate Chara11_2 entry
		// shares the same chara setup.
		for( int i = 1; i <= 12; i++ ) table.Add( "Game/Chara/Chara" + i, chara );
		return table;
	}

	/// <summary>A food: its button sends scFoodEat with the food type to itself; it wanders over the room's width.</summary>
	static void food( GameObject go, string strType )
	{
		go.tag = "Food";
		Food gcFood = go.AddComponent<Food>();
		// These are private range fields set by reflection. -248 to 248 stays inside the side
		// walls at ±300, and a renamed field makes GetField return null and this line throw.
		typeof( Food ).GetField( "fXPosMin", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( gcFood, -248f );
		typeof( Food ).GetField( "fXPosMax", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( gcFood, 248f );
		go.AddComponent<TweenScale>().enabled = false;	// the tap scale, started by setTapStart
		EventDelegate.Set( go.AddComponent<TweenPosition>().onFinished, gcFood.stopMove );	// a finished move picks the next target
		button( go, null, "scFoodEat", strType ).BtnTarget = EnumBtnTarget.Self;
	}

	/// <summary>A button (the prefab itself when strChild is null): its BtnMng sends strFunc with its arguments, to the Manager unless its target is changed.</summary>
	static BtnMng button( GameObject go, string strChild, string strFunc, params string[] arrArg )
	{
		// A null strChild puts the button on the prefab itself. Otherwise Find takes a child name
		// or a slash path, and a missing child throws on .gameObject.
		GameObject goBtn = strChild == null ? go : go.transform.Find( strChild ).gameObject;
		BtnMng bm = goBtn.AddComponent<BtnMng>();
		bm.strFuncName = strFunc;
		// With no extra arguments, params gives an empty array, never null.
		bm.strArrArg = arrArg;
		return bm;
	}

	/// <summary>A story popup's Next button blinks: EffectNextObj turns the button's own sprite on and off.</summary>
	static void effectNext( GameObject go )
	{
		GameObject goNext = go.transform.Find( "Next" ).gameObject;
		// If Next has no UISprite, GetComponent returns null and EffectNextObj receives a null
		// reference.
		UISprite uisNext = goNext.GetComponent<UISprite>();
		script<EffectNextObj>( goNext ).uisObj = uisNext;
	}

	/// <summary>Adds a script whose references the entry sets itself: no blank placeholders are made for them.</summary>
	static T script<T>( GameObject go ) where T : Component
	{
		go.placeholder = false;
		T gc = go.AddComponent<T>();
		// placeholder is set back to true no matter what it was before the call.
		go.placeholder = true;
		return gc;
	}
}
