/*
 * Shared enums for button targets and character states, plus structs that bundle the object,
 * script, tween, sprite and collider references of each UI part. The structs are value types, so
 * assigning one copies its fields and writing to the copy leaves the original unchanged. Fields
 * never filled stay null or zero.
 */
using UnityEngine;

namespace MyLibrary.MyDataType
{
	// ボタンを押した時にメッセージを送る相手
	public enum EnumBtnTarget
	{
		/// <summary>
		/// Manager is the enum's zero value, so a target field that is never set counts as Manager.
		/// </summary>
		Manager,	// タグ Manager
		Chara,		// タグ Chara
		MainPanel,	// タグ MainPanel
		Other,		// strTOName で名前指定
		Self,		// 自分
		Parrent		// 親
	}

	// キャラの状態
	public enum EnumCharaState
	{
		Idol,		// 自動移動できる
		Idoling,	// 停止中
		Move,		// 自動移動中
		MoveEat,	// エサに向かって移動中
		Eat,		// 食べている
		Serif		// セリフ中
	}

	// キャラ毎の移動範囲と位置調整
	public struct CharaPosDataType
	{
		/// <summary>
		/// Movement bounds are stored as a min and a max for each axis, next to offset values and a
		/// level-up position.
		/// </summary>
		public float	fXposMin;
		public float	fXposMax;
		public float	fYposMin;
		public float	fYposMax;
		public float	fXPosEatDiff;
		public float	fYPosEatDiff;
		public float	fYPosPivotDiff;
		public float	fYPosDepth;
		public Vector3	v3LvUpPos;
	}

	// キャラ
	public struct ObjCharaType
	{
		public GameObject			goObj;
		public CharaCtrl			CharaScript;
		public TweenPosition		twpObj;
		public GameObject			goObjImgChara;
		public BoxCollider			bcObjImgChara;
		public TweenPosition		twpObjImgChara;
		public UISprite				uisObjImgChara;
		public UISpriteAnimation	uisaObjImgChara;
		public GameObject			goObjImgEat;
		public GameObject			goObjImgSerif;
		public UISprite				uisObjImgSerif;
	}

	// フード
	public struct ObjFoodType
	{
		public int				iFoodNum;	// フード識別番号 (Food.iFoodNum と同じ)
		/// <summary>
		/// The same three values appear as the strings "1" to "3" in the Food1 to Food3 prefab
		/// entries.
		/// </summary>
		public int				iFoodType;	// 1:N 2:R 3:SR
		public GameObject		goObj;
		public TweenPosition	twpObj;
		public TweenScale		twsObj;
		public BoxCollider		bcObj;
		public UISprite			uisObj;
	}

	// ヘッダー
	public struct ObjHeaderType
	{
		public GameObject		goObj;
		public ObjHeaderBtn		S_Help;
		public ObjHeaderBtn		S_Review;
		public ObjHeaderStatus	S_Status;
	}

	/// <summary>
	/// The header and footer button structs have the same three fields but are separate types, so
	/// one cannot be assigned to the other.
	/// </summary>
	public struct ObjHeaderBtn
	{
		public GameObject	goObj;
		public BtnMng		bmObj;
		public TweenScale	twsObj;
	}

	public struct ObjHeaderStatus
	{
		public GameObject	goObj;
		public GameObject	goExp;
		public GameObject	goExpText;
		public GameObject	goLv;
		public GameObject	goMoneyText;
		public GameObject	goStockMobNo;
		public GameObject	goBar1;
		public GameObject	goBar2;
		public GameObject	goBar3;
		public GameObject	goMark;
		public UISprite		uisExp;
		public UILabel		uilExpText;
		public UISprite		uisLv;
		public UILabel		uilMoneyText;
		public UILabel		uilStockMobNo;
	}

	// フッター
	public struct ObjFooterType
	{
		public GameObject		goObj;
		public ObjFooterBtn		S_Item;
		public ObjFooterBtn		S_Gallery;
		public ObjFooterBtn		S_Setting;
		public ObjFooterBtn		S_Food;
		public ObjFooterBtn		S_HaveFoodNo;
	}

	public struct ObjFooterBtn
	{
		public GameObject	goObj;
		public BtnMng		bmObj;
		public TweenScale	twsObj;
	}

	// ヘルプ
	public struct ObjPopUpHelp
	{
		public GameObject	goObj;
		public GameObject	goContents;
		public UISprite		uisContents;
		public GameObject	goNext;
		public TweenScale	twsNext;
		public BtnMng		bmNext;
	}

	// アイテムとショップ
	public struct ObjPopUpItemAndShop
	{
		public GameObject	goObj;
		public GameObject	goCancel;
		public BtnMng		bmCancel;
		public GameObject	goUse;
		public BtnMng		bmUse;
		public BoxCollider	bcUse;
		public UIWidget		uiwUse;
		public UISprite		uisUse;
		public UILabel		uilHaveMoneyTxt;
		public UILabel		uilBuyNumTxt;
	}

	// アイテムを買いました
	public struct ObjPopUpItemBuyEnd
	{
	}

	// 設定
	public struct ObjPopUpSetting
	{
		public GameObject	goObj;
		public GameObject	goObjSetting;
		public GameObject	goObjSettingSound;
		public GameObject	goObjSettingStaff;
		public GameObject	goObjStaff;
		public GameObject	goObjStaffBack;
	}

	// ギャラリー
	public struct ObjPopUpGallery
	{
		public GameObject	goObj;
		public GameObject	goObjLeft;
		public GameObject	goObjRight;
		public GameObject	goObjPageNum;
	}

	public struct ObjPopUpGalleryPage
	{
		/// <summary>
		/// One page holds at most four detail slots; in the scene, the first two gallery pages use
		/// four and the third uses three.
		/// </summary>
		public GameObject	goObj;
		public GameObject	goObjDetail1;
		public GameObject	goObjDetail2;
		public GameObject	goObjDetail3;
		public GameObject	goObjDetail4;
	}

	public struct ObjPopUpGalleryDetailBg
	{
		public GameObject	goObj;
		public GameObject	goClose;
		public GameObject	goVoice;
	}

	public struct ObjPopUpGalleryDetailChara
	{
		public GameObject	goObj;
		public GameObject	goChara;
		public GameObject	goSerif;
	}

	// リセット
	public struct ObjReset
	{
		public GameObject	goObj;
		public GameObject	goObjNo;
		public GameObject	goObjYes;
	}
}
