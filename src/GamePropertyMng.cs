/*
 * Holds the shared settings, scene object references and play state that the game's managers and
 * popups read and write, plus a few set-up and lookup helpers. Its level helper reads the current
 * level from the PPMng reference and stores the experience needed for the next level and for the
 * next story. Ending-type and true-end values go through PlayerPrefs, so they outlive the session.
 * Food stats and per-character placement data are filled in by explicit calls. setCharaPosData
 * needs both wall objects assigned first, because their Y positions become every character's
 * vertical bounds.
 */
using UnityEngine;
using System.Collections.Generic;
using MyLibrary.MyDataType;
using MyLibrary;

/// <summary>
/// A MonoBehaviour, so Unity serializes its public fields and shows those not marked
/// HideInInspector or NonSerialized in the Inspector; the protected references are not serialized
/// and must be assigned in code.
/// </summary>
public class GamePropertyMng : MonoBehaviour
{
	#region TargetObj

	#region GameObj

	private float fCYPosDiff = -25; //CY調整用

	[HideInInspector]
	public GameObject goUIRoot;

	protected AppMng gcApp;
	/// <summary>
	/// getNextLvExp reads iNowlv through this reference, so it must be assigned before that method
	/// runs or the call throws.
	/// </summary>
	protected PPMng  gcPP;
	protected SocialMng gcSm;
	protected AdsManager gcAds;
	protected CharaCtrl gcChara;
	protected NGUIUtilScalableUIRoot gcNGUIScalable;

	public int		 iMaxLv;
	public int		 iMaxVoice;
	public int		 iOpeningNum;
	public int		 iHaveMaxMoney;

	public int		 iHaveMaxItem;
	public int		 iItemPrice;
	public int		 iMaxItemBuyNum;
	// １０枚目で、もし４枚に減少しても４枚はキャラ描画されるように
	public int		 iMaxHelpNum;

	public string	strCommonResPath;
	public string	strOpeningResPath;
	public string	strGameResPath;

	public int		iCMBallDrop	= 0;
	public int		iGetCMCoin	= 0;
	protected bool	bEndNowFlg	= false;

	// UIルートの Audio Source
	protected AudioSource	asUIRoot = null;

	public bool		bGalleryOn	= false;

	// エンディングが終わっているか判定
	public bool		bEDinGallery = false;
	public bool		bOPinGallery = false;

	[HideInInspector]
	public bool		bItemUseFlg	= false;
	public float	fItemUseTime;
	[HideInInspector]
	public float	fItemUseTimer;

	[HideInInspector]
	public bool		bFoodFeaverFlg;

	[HideInInspector]
	public bool		bAdModeFlg;
	// オープニングのやつら
	public GameObject	goPanel1;
	public GameObject	goPanel2;
	public GameObject	goPanel3;
	public GameObject	goPanel4;
	public GameObject	goPanel5;

	// ゲームシーンのやつら
	protected GameObject	goBg;
	protected GameObject	goNextBg;

	public GameObject		goDebugBtns;

	protected GameObject	goFirstRoomBtn;
	[HideInInspector]
	public BoxCollider		bcFirstRoomBtn;
	[HideInInspector]
	public UISprite			uisFirstRoomBtn;

	protected GameObject	goNextRoomBtn;
	
	[HideInInspector]
	public GameObject		goStoryBall;
	protected GameObject	goCMBall;
	
	protected GameObject	goCMBallPopUp;
	protected GameObject	goCMCompPopUp;
	protected GameObject	goReviewCompPopUp;

	protected GameObject	goPopUpStory;
	protected GameObject	goPopUpItemGet;

	public GameObject		goPopUpGalleryIndex;
	protected GameObject	goPopUpGalleryStory;

	protected GameObject	goPopUpReviewIndex;

	protected bool			bGalleryStoryNow = false;

	protected GameObject	goPopUpGalleryEDIndex;
	protected GameObject	goPopUpEDStory;

	protected GameObject	goPopUpEDStart;
	protected GameObject	goTwitterBoostBtn;

	protected BoxCollider	bcTwitterBoostBtn;
	protected UISprite		uisTwitterBoostBtn;

	public GameObject		goCombo;
	protected UILabel		uilCombo;

	public GameObject		goFoodParticle;
	protected ParticleSystem	psFoodParticle;

	public GameObject		goCoinParticle;
	protected ParticleSystem	psCoinParticle;

	public GameObject		goKitsuneParticle;
	protected GameObject	goKitsune;
	protected ParticleSystem	psKitsuneParticle;

	protected GameObject	goCoinIcon;
	protected GameObject	goFoodIcon;

	protected TweenScale	twsCoinIcon;
	protected TweenScale	twsFoodIcon;

	protected UISprite		uisCoinIcon;
	protected UISprite		uisFoodIcon;

	public GameObject		goLvUpText;
	protected UILabel		uilLvUpText;

	protected GameObject	goTutoArrow;

	public TextAsset		taTextCSV1;
	public TextAsset		taTextCSV2;
	public TextAsset		taTextCSV3;
	public TextAsset		taTextCSVLvUp;

	[HideInInspector]
	public GameObject	goWallTop;
	[HideInInspector]
	public GameObject	goWallDown;
	public GameObject	goWallRight;
	protected GameObject	goWallLeft;

	protected float		fFoodAppearTimer;
	public float		fFoodAppearTime;
	public float		fFoodAppearTimeItem;
	[HideInInspector]
	public float		fFoodInterval;

	[HideInInspector]
	public AudioSource	asBgm = null;
	[HideInInspector]
	public AudioSource	asOneShot = null;

	/// <summary>
	/// Unity neither saves nor shows a NonSerialized field, so the 0.25 initializer is the starting
	/// volume on every run, whatever a scene asset holds.
	/// </summary>
	[System.NonSerialized]
	public float		fSEVolume = 0.25f;
	protected bool		bScreenTransition;

	/// <summary>
	/// Character state and the main character's object bundle, kept public so other scripts can
	/// reach them.
	/// </summary>
	[HideInInspector]
	public EnumCharaState	E_CharaState;
	[HideInInspector]
	public ObjCharaType		S_ObjChara;

	/// <summary>
	/// Twelve slots, one per case in setCharaPosData; its switch covers cases 1 to 12, so a longer
	/// array would leave the extra slots with only their Y bounds set.
	/// </summary>
	[HideInInspector]
	public CharaPosDataType[]	arrS_CPDT = new CharaPosDataType[12];

	/// <summary>
	/// Set by getNextLvExp from the current level; iNeedExpGetStory below is always derived from it
	/// as half, so set this one first.
	/// </summary>
	[HideInInspector]
	public int			iNeedExpNextLv;
	[HideInInspector]
	public int			iNeedExpGetStory;
	[HideInInspector]
	public AudioSource	asCharaVoice = null;

	[HideInInspector]
	public bool			bLvUp		= false;
	[HideInInspector]
	public GameObject	goLvUpBeforeBg;
	[HideInInspector]
	public GameObject	goLvUpBeforeWhite;
	[HideInInspector]
	public GameObject	goLvUpBeforeWhite2;
	[HideInInspector]
	public GameObject	goLvUpEvoChara;
	[HideInInspector]
	public GameObject	goLvUpResult;
	
	[HideInInspector]
	public GameObject	goLvUpResultGrow;

	public int			iFoodMaxNum;
	public int			iFoodMaxNumReview;
	[HideInInspector]
	public int			iListFoodNum;
	/// <summary>
	/// Stays null until setFoodSpec runs, so anything reading it before that call gets a null
	/// reference.
	/// </summary>
	protected float[,]	fArrFoodSpec;

	/// <summary>
	/// Three rates for normal food and a second set for item use.
	/// </summary>
	public int	iFoodNRate;
	public int	iFoodRRate;
	public int	iFoodSRRate;

	public int	iFoodNRateItem;
	public int	iFoodRRateItem;
	public int	iFoodSRRateItem;

	/// <summary>
	/// Both lists are created with the object, so code can add to them at once without a null
	/// check.
	/// </summary>
	[HideInInspector]
	public List<string>			 listFoodEat = new List<string>();
	[HideInInspector]
	public List<ObjFoodType>	 listFoodAppear = new List<ObjFoodType>();

	/// <summary>
	/// Gallery paging starts at page 1 of 1.
	/// </summary>
	[HideInInspector]
	public int	iGallreyPageNo = 1;
	[HideInInspector]
	public int	iGalleryPageNum = 1;

	[System.NonSerialized] public bool foodGive = false;

	[HideInInspector]
	public Vector3	v3MoneyPos;

	/// <summary>
	/// Static, so one value is shared by every instance and is not reset when an instance is
	/// destroyed.
	/// </summary>
	public static int	iScreenNo;

	// マバタキ
	[System.NonSerialized]
	public bool bMainCharaMabatakiFlg = true;
	[System.NonSerialized]
	public bool bSubCharaMabatakiFlg = true;

	#endregion

	#region NewObj

	// カメラに関するシーンの画像の大元
	protected GameObject goOPEDBg;
	protected GameObject goOpening;
	protected GameObject goOPTap;
	protected BtnMng bmOPTap;
	protected TweenScale twsOPTap;

	// 各ポップアップ+ヘッダーフッター
	protected ObjHeaderType		S_Header;
	protected ObjFooterType		S_Footer;

	// 汎用オブジェクト
	[HideInInspector]
	public GameObject	goFoodEffect;

	[HideInInspector]
	public ObjPopUpHelp			S_Help;			// ヘルプのポップアップ
	[HideInInspector]
	public ObjPopUpGallery		S_Gallery;		// ギャラリーのインデックスのポップアップ
	[HideInInspector]
	public ObjPopUpGalleryPage	S_GalleryPage;	// ギャラリーのページ送りのポップアップ
	[HideInInspector]
	public ObjPopUpGalleryDetailBg	S_GalleryDetailBg;		// ギャラリーの壁紙のほぞん
	[HideInInspector]
	public ObjPopUpGalleryDetailChara	S_GalleryDetailChara;	// ギャラリーのキャラのほぞん
	[HideInInspector]
	public ObjPopUpItemAndShop	S_ItemAndShop;	// アイテムとショップのポップアップ
	[HideInInspector]
	public ObjPopUpItemBuyEnd	S_ItemBuyEnd;	// アイテムを買いました
    [HideInInspector]
	public ObjPopUpSetting		S_Setting;		// 設定
    
	[HideInInspector]
	public GameObject goItemUseBg;

	//----- Script取得 ------

	protected Help					gcHelp;
	protected ItemShop				gcItem;

	//--- ヘルプ関連 ---
	protected GameObject			goHelpNextBc;

	[HideInInspector]
	public bool						bEndingEnd;	// エンディング終わったかフラグ
	[HideInInspector]
	public ObjReset					S_Reset;			// リセット

	// エンディング
	[HideInInspector]
	public bool				bEnding;
	[HideInInspector]
	public int				iEndingType;
	[HideInInspector]
	public GameObject		goTrueEndTitle;
	[HideInInspector]
	public GameObject		goTrueEndReset;

	[System.NonSerialized] public bool	bTrueEndFlg;

	public GameObject						goAllNoneActive;
	public GameObject				goAllNoneActiveHalf;
	protected GameObject		goFadeInOut;
	[HideInInspector]
	public GameObject		goPopUpBgBlack;
	
	protected TweenAlpha	twaFadeInOut;

	// トーク画面時に表示部分
	protected GameObject		goTalkTitle;
	protected TweenAlpha	twaTalkTitle;
	protected UILabel			uilTalkTitle;

	protected GameObject							goHelpCancelBtn;
	public string						storeURL;

	[System.NonSerialized]
	public int							iFirstFoodGen;

	protected GameObject	goTmp;

	public float	firstEventPer;
	public float	secondEventPer;
	public float	thirdEventPer;

	public AdfurikunMovieRewardUtility	aur;

	#endregion
	#endregion

	#region setget

    /// <summary>
    /// Looks up the experience threshold for the level after gcPP.iNowlv and then refreshes the
    /// story threshold from it. Example: at level 3 the switch tests 4, so iNeedExpNextLv becomes
    /// 280 and iNeedExpGetStory becomes 140.
    /// </summary>
    public void getNextLvExp()
    {
        switch (this.gcPP.iNowlv + 1)
        {
            case 2:
                this.iNeedExpNextLv     = 70;
                break;
            case 3:
                this.iNeedExpNextLv     = 160;
                break;
            case 4:
                this.iNeedExpNextLv     = 280;
                break;
            case 5:
                this.iNeedExpNextLv     = 430;
                break;
            case 6:
                this.iNeedExpNextLv     = 610;
                break;
            case 7:
                this.iNeedExpNextLv     = 820;
                break;
            case 8:
                this.iNeedExpNextLv     = 1060;
                break;
            case 9:
                this.iNeedExpNextLv     = 1330;
                break;
            case 10:
                this.iNeedExpNextLv     = 1630;
                break;
            case 11:
                this.iNeedExpNextLv     = 1960;
                break;
            case 12:
                this.iNeedExpNextLv     = 2320;
                break;
            // Reached when the next level is not 2 to 12, that is at level 12 or above, and also
            // for a level below 1.
            default:
                this.iNeedExpNextLv     = 7510;
                break;
        }
        // Called here so the story threshold always tracks the value just stored; calling
        // getNextStoryExp alone reuses whatever iNeedExpNextLv already holds.
        this.getNextStoryExp();
    }
    public void getNextStoryExp()
    {
        // Integer division truncates, so an odd threshold would round down; 7510 gives 3755.
        this.iNeedExpGetStory = this.iNeedExpNextLv / 2;
    }
	public bool	getTrueEndFlg()
	{
		// Reads the saved flag, with 0 as the default, so the result is false until something
		// stores 1 under this key. The bTrueEndFlg field is not read here.
		return (PlayerPrefs.GetInt("bTrueEndFlg", 0) == 1)? true: false;
	}
	public bool	getbEnding()
	{
		// Returns the in-memory field only, with no PlayerPrefs lookup.
		return this.bEnding;
	}
	public void	setEndingType(int i)
	{
		this.iEndingType	= i;
		// Saving the type lets it survive a restart; the field copy serves the running session.
		PlayerPrefs.SetInt("iEndingType", i);
	}
	public int	getEndingType()
	{
		// Reads the saved value rather than the iEndingType field, so it returns 0 when nothing
		// was ever saved, even if the field was set some other way.
		return PlayerPrefs.GetInt("iEndingType", 0);
	}

	protected void setFoodSpec()
	{
		// Each call allocates a fresh 4×4 table. Row 0 is never filled and stays all zeros, so
		// food kinds are indexed 1 to 3.
		this.fArrFoodSpec = new float[4, 4];
		
		this.fArrFoodSpec[1, 0] = 1;
		this.fArrFoodSpec[1, 1] = 2;
		this.fArrFoodSpec[1, 2] = 180;
		this.fArrFoodSpec[1, 3] = 1;

		this.fArrFoodSpec[2, 0] = 2;
		this.fArrFoodSpec[2, 1] = 2;
		this.fArrFoodSpec[2, 2] = 180;
		this.fArrFoodSpec[2, 3] = 1;

		this.fArrFoodSpec[3, 0] = 3;
		this.fArrFoodSpec[3, 1] = 3;
		this.fArrFoodSpec[3, 2] = 180;
		this.fArrFoodSpec[3, 3] = 1;
        

	}

	/// <summary>
	/// Fills the placement entry for each character from a fixed table, then applies the same
	/// vertical limits to all of them. goWallDown and goWallTop must be assigned before the call,
	/// or the last two assignments throw.
	/// </summary>
	public void setCharaPosData()
	{
		for (int i = 0; i < this.arrS_CPDT.Length; i++)
		{
			// Indexing is zero-based but cases are numbered from 1, so slot 0 takes case 1 and
			// slot 11 takes case 12.
			switch (i + 1)
			{
			case 1:
				// X limits are symmetric about zero for every character; only their width differs.
				this.arrS_CPDT[i].fXposMin		= -234;
				this.arrS_CPDT[i].fXposMax		= 234;
				this.arrS_CPDT[i].fXPosEatDiff	= 131;
				this.arrS_CPDT[i].fYPosEatDiff	= 119;
				this.arrS_CPDT[i].fYPosPivotDiff= -151;
				this.arrS_CPDT[i].fYPosDepth	= 100;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(-10, -15, 0);
				break;
			case 2:
				this.arrS_CPDT[i].fXposMin		= -230;
				this.arrS_CPDT[i].fXposMax		= 230;
				this.arrS_CPDT[i].fXPosEatDiff	= 151.7f;
				this.arrS_CPDT[i].fYPosEatDiff	= 122.6f;
				this.arrS_CPDT[i].fYPosPivotDiff= -146.1f;
				this.arrS_CPDT[i].fYPosDepth	= 100;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(-10, -15, 0);
				break;
			case 3:
				this.arrS_CPDT[i].fXposMin		= -230;
				this.arrS_CPDT[i].fXposMax		= 230;
				this.arrS_CPDT[i].fXPosEatDiff	= 137.9f;
				this.arrS_CPDT[i].fYPosEatDiff	= 149.43f;
				this.arrS_CPDT[i].fYPosPivotDiff= -143;
				this.arrS_CPDT[i].fYPosDepth	= 100;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(-11.15f, -16.33f, 0);
				break;
			case 4:
				this.arrS_CPDT[i].fXposMin		= -200;
				this.arrS_CPDT[i].fXposMax		= 200;
				this.arrS_CPDT[i].fXPosEatDiff	= 198.3f;
				this.arrS_CPDT[i].fYPosEatDiff	= 156.79f;
				this.arrS_CPDT[i].fYPosPivotDiff= -121.4f;
				this.arrS_CPDT[i].fYPosDepth	= 115;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(1, -40, 0);
				break;
			case 5:
				this.arrS_CPDT[i].fXposMin		= -200;
				this.arrS_CPDT[i].fXposMax		= 200;
				this.arrS_CPDT[i].fXPosEatDiff	= 209.4f;
				this.arrS_CPDT[i].fYPosEatDiff	= 99.3f;
				this.arrS_CPDT[i].fYPosPivotDiff= -190;
				this.arrS_CPDT[i].fYPosDepth	= 122;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(0, -23, 0);
				break;
			case 6:
				this.arrS_CPDT[i].fXposMin		= -212;
				this.arrS_CPDT[i].fXposMax		= 212;
				this.arrS_CPDT[i].fXPosEatDiff	= 174.8f;
				this.arrS_CPDT[i].fYPosEatDiff	= 120.4f;
				this.arrS_CPDT[i].fYPosPivotDiff= -127;
				this.arrS_CPDT[i].fYPosDepth	= 126;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(-1, -37, 0);
				break;
			case 7:
				this.arrS_CPDT[i].fXposMin		= -200;
				this.arrS_CPDT[i].fXposMax		= 200;
				this.arrS_CPDT[i].fXPosEatDiff	= 104.4f;
				this.arrS_CPDT[i].fYPosEatDiff	= 122.7f;
				this.arrS_CPDT[i].fYPosPivotDiff= -127.6f;
				this.arrS_CPDT[i].fYPosDepth	= 118.8f;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(0, -20, 0);
				break;
			case 8:
				this.arrS_CPDT[i].fXposMin		= -200;
				this.arrS_CPDT[i].fXposMax		= 200;
				this.arrS_CPDT[i].fXPosEatDiff	= 159.9f;
				this.arrS_CPDT[i].fYPosEatDiff	= 134.7f;
				this.arrS_CPDT[i].fYPosPivotDiff= -81.5f;
				this.arrS_CPDT[i].fYPosDepth	= 93.54f;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(0, -58.2f, 0);
				break;
			case 9:
				this.arrS_CPDT[i].fXposMin		= -200;
				this.arrS_CPDT[i].fXposMax		= 200;
				this.arrS_CPDT[i].fXPosEatDiff	= 133.2f;
				// Character 9 has a negative vertical eat offset, unlike characters 1 to 8.
				this.arrS_CPDT[i].fYPosEatDiff	= -92.7f;
				this.arrS_CPDT[i].fYPosPivotDiff= -191;
				this.arrS_CPDT[i].fYPosDepth	= 185.4f;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(0, 0, 0);
                
				break;
			case 10:
				this.arrS_CPDT[i].fXposMin		= -197;
				this.arrS_CPDT[i].fXposMax		= 197;
				this.arrS_CPDT[i].fXPosEatDiff	= 24.07f;
				this.arrS_CPDT[i].fYPosEatDiff	= -25.4f;
				this.arrS_CPDT[i].fYPosPivotDiff= -191;
				this.arrS_CPDT[i].fYPosDepth	= 181;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(-9, -47, 0);
				break;
			case 11:
				this.arrS_CPDT[i].fXposMin		= -219;
				this.arrS_CPDT[i].fXposMax		= 219;
				this.arrS_CPDT[i].fXPosEatDiff	= 205.7f;
				this.arrS_CPDT[i].fYPosEatDiff	= 0;
				this.arrS_CPDT[i].fYPosPivotDiff= -232.6f;
				this.arrS_CPDT[i].fYPosDepth	= 248.7f;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(72, -21, 0);
				break;
			case 12:
				this.arrS_CPDT[i].fXposMin		= -206;
				this.arrS_CPDT[i].fXposMax		= 206;
				this.arrS_CPDT[i].fXPosEatDiff	= 100;
				this.arrS_CPDT[i].fYPosEatDiff	= 0;
				this.arrS_CPDT[i].fYPosPivotDiff= -232.6f;
				this.arrS_CPDT[i].fYPosDepth	= 169;
                this.arrS_CPDT[i].v3LvUpPos = new Vector3(12.1f, -9.64f, 0);
				break;
			}
			// These two run after the switch on every pass, so all characters share the same Y
			// range, taken from the walls' local Y positions at the moment of the call; moving a
			// wall later does not update them.
			this.arrS_CPDT[i].fYposMin	= this.goWallDown.transform.localPosition.y;
			this.arrS_CPDT[i].fYposMax	= this.goWallTop.transform.localPosition.y;
		}
	}

#endregion
}
