// MainScene as the start builds it: the scene's objects, their inspector values, and the prefab table.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class MainScene
{
	/// <summary>Builds the scene's objects; Awake runs once every script has its inspector values.</summary>
	public static void Build()
	{
		GameObject goUIRoot = new GameObject( "UI Root" ) { placeholder = true };
		Transform trRoot = goUIRoot.transform;
		trRoot.localScale = Vector3.one * ( 2f / 720f );	// NGUI's UI Root: 720 pixels are 2 world units
		trRoot.Find( "Panel3/BtnTwitterBoost" ).gameObject.tag = "SocialBtn";
		wall( trRoot, "WallTop", new Vector3( 0f, 400f, 0f ), new Vector3( 2000f, 10f, 10f ) );
		wall( trRoot, "WallDown", new Vector3( 0f, -400f, 0f ), new Vector3( 2000f, 10f, 10f ) );
		wall( trRoot, "WallLeft", new Vector3( -300f, 0f, 0f ), new Vector3( 10f, 2000f, 10f ) );
		wall( trRoot, "WallRight", new Vector3( 300f, 0f, 0f ), new Vector3( 10f, 2000f, 10f ) );
		new GameObject( "CharaVoice" );
		trRoot.Find( "NextTime" ).GetComponent<UILabel>();
		trRoot.Find( "Panel1/UnderCollider" ).GetComponent<BtnMng>().strFuncName = "OnText";	// talks: a tap on the screen brings the hidden text box back

		GameObject goWebView = new GameObject( "WebViewManager" );
		goWebView.SetActive( false );
		WebViewManager gcWeb = goWebView.AddComponent<WebViewManager>();
		gcWeb.NativeADMargin = new int[] { 200, 50, 50, 100 };
		gcWeb.URL_Android_Default = "file:///dev/null";
		gcWeb.GetFileURL = Environment.GetEnvironmentVariable( "GAME_WEBVIEW_URL" ) ?? "";
		goWebView.SetActive( true );

		GameObject goManager = new GameObject( "Manager" ) { tag = "Manager" };
		goManager.SetActive( false );
		goManager.AddComponent<AudioManager>();
		goManager.AddComponent<PPMng>();
		goManager.AddComponent<SocialMng>();
		goManager.AddComponent<AppMng>();
		goManager.AddComponent<TextChange>();	// its Start runs before GameMng's, which may already use it
		GameMng gcGame = goManager.AddComponent<GameMng>();

		gcGame.goPanel1 = trRoot.Find( "Panel1" ).gameObject;
		gcGame.goPanel2 = trRoot.Find( "Panel2" ).gameObject;
		gcGame.goPanel3 = trRoot.Find( "Panel3" ).gameObject;
		gcGame.goPanel4 = trRoot.Find( "Panel4" ).gameObject;
		gcGame.goPanel5 = trRoot.Find( "Panel5" ).gameObject;
		gcGame.goDebugBtns = trRoot.Find( "DebugBtns" ).gameObject;
		gcGame.goDebugBtns.SetActive( false );
		gcGame.goFoodParticle = trRoot.Find( "FoodParticle" ).gameObject;
		gcGame.goCoinParticle = trRoot.Find( "CoinParticle" ).gameObject;
		gcGame.goKitsuneParticle = trRoot.Find( "KitsuneParticle" ).gameObject;
		gcGame.goAllNoneActive = trRoot.Find( "AllNoneActive" ).gameObject;
		gcGame.goAllNoneActive.SetActive( false );
		gcGame.goAllNoneActiveHalf = trRoot.Find( "AllNoneActiveHalf" ).gameObject;
		gcGame.goAllNoneActiveHalf.SetActive( false );
		gcGame.asBgm = goManager.AddComponent<AudioSource>();
		gcGame.asOneShot = goManager.AddComponent<AudioSource>();
		gcGame.taTextCSV1 = Resources.Load( "Text/Serif1" ) as TextAsset;
		gcGame.taTextCSV2 = Resources.Load( "Text/Serif2" ) as TextAsset;
		gcGame.taTextCSV3 = Resources.Load( "Text/Serif3" ) as TextAsset;
		gcGame.taTextCSVLvUp = Resources.Load( "Text/SerifLvUp" ) as TextAsset;
		gcGame.strCommonResPath = "Common/";
		gcGame.strOpeningResPath = "Opening/";
		gcGame.strGameResPath = "Game/";
		gcGame.iMaxLv = 12;
		gcGame.iMaxVoice = 3;
		gcGame.iOpeningNum = 3;
		gcGame.iHaveMaxMoney = 99999;
		gcGame.iHaveMaxItem = 99;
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
		gcApp.bDebug = Environment.GetEnvironmentVariable( "GAME_DEBUG" ) == "1";
		gcApp.iLevelMaxNum = 12;
		goManager.SetActive( true );
	}

	static void wall( Transform trRoot, string strName, Vector3 v3Pos, Vector3 v3Size )
	{
		GameObject goWall = new GameObject( strName ) { tag = "Wall" };
		goWall.transform.SetParent( trRoot, false );
		goWall.transform.localPosition = v3Pos;
		goWall.AddComponent<BoxCollider>().size = v3Size;
	}

	/// <summary>A gallery page: its diary slots, locked (collider off) until the code unlocks them.</summary>
	static void galleryPage( GameObject go, int iFirst, int iLast )
	{
		for( int i = iFirst; i <= iLast; i++ )
			galleryButton( go.transform.Find( "Detail" + i ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "setGalleryDetailChara", i.ToString() ).GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>A button's BtnMng: its target, method and arguments.</summary>
	static GameObject galleryButton( GameObject go, MyLibrary.MyDataType.EnumBtnTarget target, string strFunc, params string[] strArrArg )
	{
		BtnMng bm = go.AddComponent<BtnMng>();
		bm.BtnTarget = target;
		bm.strFuncName = strFunc;
		bm.strArrArg = strArrArg;
		return go;
	}

	/// <summary>A button child with the method it sends (to the Manager unless its target is changed).</summary>
	static BtnMng btn( GameObject go, string strChild, string strFunc )
	{
		BtnMng bm = go.transform.Find( strChild ).gameObject.AddComponent<BtnMng>();
		bm.strFuncName = strFunc;
		return bm;
	}

	/// <summary>The prefab table: for each Resources path, what must be on the prefab before anyone asks.</summary>
	public static Dictionary<string, Action<GameObject>> Prefabs()
	{
		Dictionary<string, Action<GameObject>> table = new Dictionary<string, Action<GameObject>>
		{
			{ "Opening/OPTap", go => {
				BtnMng bm = go.AddComponent<BtnMng>();
				bm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
				bm.strFuncName = "setOpNext";
				bm.strArrArg = new string[] { "2" };
			} },
			{ "Common/Rectangle", go => go.AddComponent<SaveScene>().enabled = false },
			// gallery
			{ "Game/Gallery/GalleryP1", go => galleryPage( go, 1, 4 ) },
			{ "Game/Gallery/GalleryP2", go => galleryPage( go, 5, 8 ) },
			{ "Game/Gallery/GalleryP3", go => galleryPage( go, 9, 11 ) },
			{ "Game/Gallery/GalleryDetailBg", go => {
				galleryButton( go.transform.Find( "Voice" ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "setGalleryVoice" );
				galleryButton( go.transform.Find( "Close" ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "closeGalleryDetail" );
			} },
			{ "Game/Gallery/GalleryStory", go => {
				go.placeholder = false;	// its references are set below, not left to blank placeholders
				GallaryStory gs = go.AddComponent<GallaryStory>();
				go.placeholder = true;
				gs.goPage01 = go.transform.Find( "Page01" ).gameObject;
				gs.goLeftBtn = go.transform.Find( "Left" ).gameObject;
				gs.uisLeftBtn = gs.goLeftBtn.GetComponent<UISprite>();
				gs.bcLeftBtn = gs.goLeftBtn.GetComponent<BoxCollider>();
				gs.goRightBtn = go.transform.Find( "Right" ).gameObject;
				gs.uisRightBtn = gs.goRightBtn.GetComponent<UISprite>();
				gs.bcRightBtn = gs.goRightBtn.GetComponent<BoxCollider>();
				gs.uilPageLabel = go.transform.Find( "PageNum" ).GetComponent<UILabel>();
				galleryButton( gs.goLeftBtn, MyLibrary.MyDataType.EnumBtnTarget.Parrent, "pageTap", "Left" );
				galleryButton( gs.goRightBtn, MyLibrary.MyDataType.EnumBtnTarget.Parrent, "pageTap", "Right" );
				galleryButton( gs.goPage01.transform.Find( "Chapter" ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "ctrlPopUpChapter" );
				for( int i = 1; i <= 9; i++ )
					galleryButton( gs.goPage01.transform.Find( "Btn" + i ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "ctrlPopUpStory", ( ( i - 1 ) / 3 + 1 ).ToString(), ( ( i - 1 ) % 3 + 1 ).ToString() );
				galleryButton( go.transform.Find( "Close" ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "closePopUp", "GalleryStory" );
			} },
			{ "Game/Gallery/GalleryEDIndex", go => {
				go.placeholder = false;
				GalleryEDIndexMng gm = go.AddComponent<GalleryEDIndexMng>();
				go.placeholder = true;
				gm.goBtn01 = galleryButton( go.transform.Find( "Btn01" ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "ctrlPopUpEDStory", "1" );
				gm.goBtn02 = galleryButton( go.transform.Find( "Btn02" ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "ctrlPopUpEDStory", "2" );
				gm.goBtn03 = galleryButton( go.transform.Find( "Btn03" ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "ctrlPopUpEDStory", "3" );
			} },
			{ "Game/StoryBall", go => galleryButton( go, MyLibrary.MyDataType.EnumBtnTarget.Manager, "getStoryBall" ) },
			{ "Game/Story/StoryLv01", go => {
				go.AddComponent<StoryLv01_01>();
				galleryButton( go.transform.Find( "Next" ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Parrent, "nextStory" );
				galleryButton( go.transform.Find( "Close" ).gameObject, MyLibrary.MyDataType.EnumBtnTarget.Manager, "closeStoryItemPopUp", "Story" );
			} },
			// food room
			{ "Game/Food/Food1", go => food( go, "1" ) },
			{ "Game/Food/Food2", go => food( go, "2" ) },
			{ "Game/Food/Food3", go => food( go, "3" ) },
			{ "Game/Money", go => {
				go.tag = "Money";
				go.AddComponent<Money>();
				go.AddComponent<Rigidbody>();
				go.AddComponent<BoxCollider>().size = new Vector3( 40f, 40f, 10f );
				BtnMng bm = go.AddComponent<BtnMng>();
				bm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Self;
				bm.strFuncName = "getMoney";
			} },
			// talks
			{ "Common/TextBg", go => {
				btn( go, "NextBtn", "skipText" );
				btn( go, "LogBtn", "showLog" );
			} },
			{ "Common/Log", go => {
				for( int i = 1; i <= 5; i++ ) {
					BtnMng bm = btn( go, "TextLabel" + i, "playLogVoice" );
					bm.strArrArg = new string[1];
					bm.transform.Find( "Voice" ).gameObject.SetActive( false );
					bm.gameObject.SetActive( false );
				}
			} },
			{ "Game/Bg/Sister", go => go.AddComponent<BtnMng>().strFuncName = "tapSister" },
		};
		// talks: the story popups after level 1 show the serif table through their own TextChange
		for( int i = 2; i <= 11; i++ ) table.Add( "Game/Story/StoryLv" + i.ToString( "00" ), go => {
			go.AddComponent<TextChange>();
			btn( go, "Next", "clickText" ).BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Parrent;
			btn( go, "Close", "closeStoryItemPopUp" ).strArrArg = new string[] { "Story" };
		} );
		return table;
	}

	/// <summary>A food: its button sends scFoodEat with the food type to itself; it wanders over the room's width.</summary>
	static void food( GameObject go, string strType )
	{
		go.tag = "Food";
		Food gcFood = go.AddComponent<Food>();
		typeof( Food ).GetField( "fXPosMin", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( gcFood, -248f );
		typeof( Food ).GetField( "fXPosMax", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( gcFood, 248f );
		go.AddComponent<TweenScale>().enabled = false;	// the tap scale, started by setTapStart
		EventDelegate.Set( go.AddComponent<TweenPosition>().onFinished, gcFood.stopMove );	// a finished move picks the next target
		BtnMng bm = go.AddComponent<BtnMng>();
		bm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Self;
		bm.strFuncName = "scFoodEat";
		bm.strArrArg = new string[] { strType };
	}
}
