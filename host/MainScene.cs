// MainScene as the start builds it: the scene's objects, their inspector values, and the prefab table.
using System;
using System.Collections.Generic;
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
		goManager.AddComponent<TextChange>();	// its Start (gcGm, gcPP) runs before GameMng.Start, which rebuilds the room with setSister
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
		goWall.transform.parent = trRoot;
		goWall.transform.localPosition = v3Pos;
		goWall.AddComponent<BoxCollider>().size = v3Size;
	}

	/// <summary>The prefab table: for each Resources path, what must be on the prefab before anyone asks.</summary>
	public static Dictionary<string, Action<GameObject>> Prefabs()
	{
		return new Dictionary<string, Action<GameObject>>
		{
			{ "Opening/OPTap", go => {
				BtnMng bm = go.AddComponent<BtnMng>();
				bm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
				bm.strFuncName = "setOpNext";
				bm.strArrArg = new string[] { "2" };
			} },
			{ "Common/Rectangle", go => go.AddComponent<SaveScene>().enabled = false },
			// social
			{ "Game/PopUpSocial", go => go.AddComponent<PopUpSocial>() },
		};
	}
}
