/*
 * Stores the game's progress, currencies, unlock flags and settings in Unity PlayerPrefs and
 * mirrors many of them in public fields for other components to read. Most values come as get/set
 * pairs: a getter loads the key into its field or returns it, and a setter writes the key, updates
 * the field and calls PlayerPrefs.Save. Several adders and setPPNowLv work from the in-memory
 * field rather than re-reading the key, so the matching getter must run first. The reset and
 * progress methods rewrite whole groups of keys and then reload MainScene. The Unity pause and
 * quit callbacks record a quit time and forward resume events to GameMng and SocialMng on the same
 * GameObject.
 */
using UnityEngine;
using System.Collections;

public class PPMng : MonoBehaviour
{
	/// <summary>
	/// Fetched from the same GameObject in Awake; used on resume and quit, so a SocialMng must sit
	/// beside this component.
	/// </summary>
	SocialMng gcSmng = null;
	AppMng gcApp = null;
	/// <summary>
	/// Also fetched in Awake; setPPStart, progress, progressPlusOne and OnApplicationPause
	/// dereference it, so a GameMng must be present on the same GameObject.
	/// </summary>
	GameMng gmMng = null;
	
	/// <summary>
	/// Starts at 1 and is loaded from "NowLv" in Awake; getPPNowLv keeps it at 1 or more.
	/// </summary>
	[HideInInspector]	public	int	iNowlv = 1;				//ゲームの進捗度
	/// <summary>
	/// Loaded from "NowStep" in Awake; setPPNowiStep wraps values above 3 back to 0.
	/// </summary>
	[HideInInspector]	public	int	iNowStep = 0;			//ステップ進捗度
	[HideInInspector]	public	int	iOpeningState = 0;		//オープニングムービーを見たかどうかのフラグ
	[HideInInspector]	public	int	iHelpState = 0;			//Help画面を見たかどうかのフラグ
	[HideInInspector]	public	int	iHelpState2 = 0;		//Help画面を見たかどうかのフラグ
	[HideInInspector]	public	int	iHelpState3 = 0;		//Help画面を見たかどうかのフラグ
	[HideInInspector]	public	int	iHaveItem = 0;			//アイテムもっているかどうかのフラグ
	/// <summary>
	/// Mirror of the "Money" key; setPPAddMoney and setPPAddMoneyPlus add to this field, so it must
	/// be loaded by getPPHaveMoney before adding.
	/// </summary>
	[HideInInspector]	public	int	iHaveMoney = 0;			//じょうざい
	[HideInInspector]	public	int	iNowExp;				//経験値
	[HideInInspector]	public	int	iNowEND;				//経験END
	/// <summary>
	/// Amount added by each setPPAddMoney call, 2 unless changed elsewhere.
	/// </summary>
	[HideInInspector]	public	int	iAddMoney = 2;			//どの機種からでもとれるじょうざいの量
	[HideInInspector]	public	string	strEndingState = string.Empty;		//ENDINGの状態
	[HideInInspector]	public	int	iHaveFood;				//くすり
	/// <summary>
	/// Amount added by each setPPAddFood call, 1 unless changed elsewhere.
	/// </summary>
	[HideInInspector]	public	int	iAddFood = 1;			//どの機種からでもとれるくすりの量
	/// <summary>
	/// Mirror of "NowRound"; setPPNowRound keeps the stored value within 1 to 3.
	/// </summary>
	[HideInInspector]	public	int	iNowRound = 1;			//周回数
	[HideInInspector]	public	bool isTalking  = false;
	
						/// <summary>
						/// Unlike the fields above it, this one and iAudioSetting have no
						/// HideInInspector, so they show in the Unity Inspector.
						/// </summary>
						public	int	iReview  = 0;			//レビュー
	[HideInInspector]	public	int	iCompEnd01;				//END1をCompしたかどうかのフラグ
	[HideInInspector]	public	int	iCompEnd02;				//END2をCompしたかどうかのフラグ
	[HideInInspector]	public	int	iCompEnd03;				//END3をCompしたかどうかのフラグ
	[HideInInspector]	public	int	iCompCM;				//CMをCompしたかどうかのフラグ
	
						public	int	iAudioSetting;			//Audioの設定
	/// <summary>
	/// Runs before any Start, so other components reading iNowlv or iNowStep in their own Start
	/// already see the stored values.
	/// </summary>
	void Awake()
	{
		gcSmng = gameObject.GetComponent<SocialMng>();
		gmMng = gameObject.GetComponent<GameMng>();
		
		getPPNowLv();
		getPPNowStep();
	}
//-------AdMov Frag
	public	void	getNowEND()
	{
		// GetInt without a default returns 0 when the key is missing, so a fresh install reads 0.
		iNowEND = PlayerPrefs.GetInt("NowEND");
	}
	
	public	void	setNowEND(bool flg)
	{
		if(flg)
		{
			PlayerPrefs.SetInt("NowEND", 1);
			iNowEND = 1;
		}
		else
		{
			PlayerPrefs.SetInt("NowEND", 0);
			iNowEND = 0;
		}
		PlayerPrefs.Save();
	}
	
	public	void	setGalleryInfo()
	{
		// Builds the key by joining level, round and step with no separator, for example level 3,
		// round 1, step 2 gives "Gal312". The round is re-read from "NowRound" here, which also
		// refreshes iNowRound.
		PlayerPrefs.SetInt("Gal" + iNowlv.ToString() + (getPPNowRound()).ToString() + iNowStep.ToString(), 1);
		PlayerPrefs.Save();
	}
	
	public	bool	isGalleryShow()
	{
		// Uses the cached iNowRound rather than re-reading "NowRound", so it matches the key
		// written by setGalleryInfo only after getPPNowRound or setPPNowRound has run.
		if(PlayerPrefs.GetInt("Gal" + iNowlv.ToString() + iNowRound.ToString() + iNowStep.ToString()) == 0)
		{
			return false;
		}
		return true;
	}
	
	public	bool	isGalleryShow(int Lv, int Round, int Step)
	{
		// Same key scheme as setGalleryInfo but with caller-supplied values; any non-zero stored
		// value counts as shown.
		if(PlayerPrefs.GetInt("Gal" + Lv.ToString() + Round.ToString() + Step.ToString()) == 0)
		{
			return false;
		}
		return true;
	}
	
	public	void	setChapterGalleryInfo()
	{
		// Chapter keys add the suffix "_0" after the level, for example level 5 gives "Gal5_0",
		// keeping them apart from the per-step gallery keys.
		PlayerPrefs.SetInt("Gal" + iNowlv.ToString() + "_0", 1);
		PlayerPrefs.Save();
	}
	
	public	bool	isChapterGalleryShow()
	{
		if(PlayerPrefs.GetInt("Gal" + iNowlv.ToString() + "_0") == 0)
		{
			return false;
		}
		return true;
	}
	
	public	bool	isChapterGalleryShow(int Lv)
	{
		if(PlayerPrefs.GetInt("Gal" + Lv.ToString() + "_0") == 0)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Nothing in this class writes "isTalking"; this only reads it, caching the result in
	/// isTalking, and a missing key gives false.
	/// </summary>
	public	bool	getIsTalking()
	{
		if(PlayerPrefs.GetInt("isTalking", 0) == 0)
		{
			isTalking = false;
		}
		else
		{
			isTalking = true;
		}
		return isTalking;
	}
	
	public	bool	isTutorailEnd()
	{
		// A missing key reads as 0, so the tutorial counts as unfinished until another component
		// stores a non-zero value.
		if(PlayerPrefs.GetInt("isTutorailEnd", 0) == 0)
		{
			return false;
		}
		return true;
	}
	
	public	bool	isRouteSelected()
	{
		if(PlayerPrefs.GetInt("isRouteSelected", 0) == 0)
		{
			return false;
		}
		return true;
	}
	
	public	void	setRouteSelected()
	{
		PlayerPrefs.SetInt("isRouteSelected", 1);
		PlayerPrefs.Save();
	}
	
	public	bool	isEDTypeSelected()
	{
		if(PlayerPrefs.GetInt("isEDTypeSelected", 0) == 0)
		{
			return false;
		}
		return true;
	}
	
	public	void	setEDTypeSelected()
	{
		PlayerPrefs.SetInt("isEDTypeSelected", 1);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Wipes every PlayerPrefs key, including ones other components write, and leaves the in-memory
	/// fields unchanged.
	/// </summary>
	public	void	deleteAllPP()
	{
		Debug.Log("All PP Delete!!!!!!!");
		//全部リセット
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Deletes a fixed list of keys without calling Save, so the deletions reach disk only with a
	/// later Save or on quit. Keys such as "NowStep", "NowRound", the "Gal" gallery keys and
	/// "CharaGet_" are not in the list and survive.
	/// </summary>
	public	void	resetALLPP()
	{
		//このゲーム中の利用PP
		PlayerPrefs.DeleteKey("GameLaps");
		PlayerPrefs.DeleteKey("NowLv");
		PlayerPrefs.DeleteKey("NowEND");
		PlayerPrefs.DeleteKey("CompCM");
		PlayerPrefs.DeleteKey("Opening");	//キーが消える
		PlayerPrefs.DeleteKey("Help");
		PlayerPrefs.DeleteKey("Help2");	//キーが消える
		PlayerPrefs.DeleteKey("Item");
		PlayerPrefs.DeleteKey("StoryBall");
		PlayerPrefs.DeleteKey("StoryBallScreen");
		
		PlayerPrefs.DeleteKey("DropBallLv");
		PlayerPrefs.DeleteKey("DropBallNo");
		
		PlayerPrefs.DeleteKey("Lv1Ball1");
		PlayerPrefs.DeleteKey("Lv1Ball2");
		PlayerPrefs.DeleteKey("Lv1Ball3");
		PlayerPrefs.DeleteKey("Lv2Ball1");
		PlayerPrefs.DeleteKey("Lv2Ball2");
		PlayerPrefs.DeleteKey("Lv2Ball3");
		PlayerPrefs.DeleteKey("Lv3Ball1");
		PlayerPrefs.DeleteKey("Lv3Ball2");
		PlayerPrefs.DeleteKey("Lv3Ball3");
		PlayerPrefs.DeleteKey("Lv4Ball1");
		PlayerPrefs.DeleteKey("Lv4Ball2");
		PlayerPrefs.DeleteKey("Lv4Ball3");
		PlayerPrefs.DeleteKey("Lv5Ball1");
		PlayerPrefs.DeleteKey("Lv5Ball2");
		PlayerPrefs.DeleteKey("Lv5Ball3");
		PlayerPrefs.DeleteKey("Lv6Ball1");
		PlayerPrefs.DeleteKey("Lv6Ball2");
		PlayerPrefs.DeleteKey("Lv6Ball3");
		
		PlayerPrefs.DeleteKey("Lv7Ball1");
		PlayerPrefs.DeleteKey("Lv7Ball2");
		PlayerPrefs.DeleteKey("Lv7Ball3");
		PlayerPrefs.DeleteKey("Lv8Ball1");
		PlayerPrefs.DeleteKey("Lv8Ball2");
		PlayerPrefs.DeleteKey("Lv8Ball3");
		PlayerPrefs.DeleteKey("Lv9Ball1");
		PlayerPrefs.DeleteKey("Lv9Ball2");
		PlayerPrefs.DeleteKey("Lv9Ball3");
		PlayerPrefs.DeleteKey("Lv10Ball1");
		PlayerPrefs.DeleteKey("Lv10Ball2");
		PlayerPrefs.DeleteKey("Lv10Ball3");
		PlayerPrefs.DeleteKey("Lv11Ball1");
		PlayerPrefs.DeleteKey("Lv11Ball2");
		PlayerPrefs.DeleteKey("Lv11Ball3");
		
		PlayerPrefs.DeleteKey("Money");
		PlayerPrefs.DeleteKey("Food");
		PlayerPrefs.DeleteKey("TwitterLv");
		PlayerPrefs.DeleteKey("LineLv");
		PlayerPrefs.DeleteKey("Exp");
		PlayerPrefs.DeleteKey("LastFoorAppearTime");
		PlayerPrefs.DeleteKey("ItemRestTime");
		PlayerPrefs.DeleteKey("Audio");
		PlayerPrefs.DeleteKey("EndingState");
		PlayerPrefs.DeleteKey("EndingCmp01");
		PlayerPrefs.DeleteKey("EndingCmp02");
		PlayerPrefs.DeleteKey("EndingCmp03");
		PlayerPrefs.DeleteKey("Review");
		
		PlayerPrefs.DeleteKey("CompEnd01");
		PlayerPrefs.DeleteKey("CompEnd02");
		PlayerPrefs.DeleteKey("CompEnd03");
		
		PlayerPrefs.DeleteKey("JustReview");
		
		
		PlayerPrefs.DeleteKey("BonusRemainTime");
		PlayerPrefs.DeleteKey("BonusEndTime");
		PlayerPrefs.DeleteKey("PreBonusFlg");
	}
	
	public	void	setGameLaps(int LapNo = 1)
	{
		PlayerPrefs.SetInt("GameLaps", LapNo);
		PlayerPrefs.Save();
	}
	
	public	int	getGameLaps()
	{
		// A missing key reads as lap 1, matching the default parameter of setGameLaps.
		return PlayerPrefs.GetInt("GameLaps", 1);
	}
	public	void	getPPNowLv()
	{
		// Default 1 covers a fresh install; the check below also turns a stored 0 or negative
		// value into 1.
		iNowlv = PlayerPrefs.GetInt("NowLv", 1);
		if(iNowlv <= 0)
		{
			iNowlv = 1;
		}
	}
	
	public	void	setPPNowLv(int iLv)
	{
		// Only raises the level: a value at or below the cached iNowlv is ignored and nothing is
		// saved. For example with iNowlv 4, setPPNowLv(3) does nothing and setPPNowLv(6) stores 6.
		if(iNowlv < iLv)
		{
			iNowlv = iLv;
			PlayerPrefs.SetInt("NowLv", iLv);
			PlayerPrefs.Save();
		}
	}
	
	public	void	getPPNowStep()
	{
		// Missing key gives 0; only a negative stored value is replaced, and it becomes 1, not 0.
		iNowStep = PlayerPrefs.GetInt("NowStep");
		if(iNowStep < 0)
		{
			iNowStep = 1;
		}
	}
	
	public	void	setPPNowiStep(int iStep)
	{
		// Steps run 0 to 3; anything larger wraps to 0, for example 4 stores 0. Negative values
		// are stored as given.
		if(iStep > 3)
		{
			iStep = 0;
		}
		iNowStep = iStep;
		PlayerPrefs.SetInt("NowStep", iNowStep);
		PlayerPrefs.Save();
	}
	
	public	int	getPPNowRound()
	{
		// Defaults to round 1 and refreshes the cached iNowRound as a side effect.
		iNowRound = PlayerPrefs.GetInt("NowRound", 1);
		return iNowRound;
	}
	
	public	void	setPPNowRound(int iRound)
	{
		iNowRound = iRound;
		// Any round outside 1 to 3 is stored as 3, so setPPNowRound(4) and setPPNowRound(0) both
		// store 3; this caps the increment done in setPPStart.
		if(iNowRound <= 0 || iNowRound > 3)
		{
			iNowRound = 3;
		}
		PlayerPrefs.SetInt("NowRound", iNowRound);
		PlayerPrefs.Save();
	}
	
	public	void	getPPCompCMState()
	{
		iCompCM = PlayerPrefs.GetInt("CompCM");
	}
	
	public	void	setPPCompCMState(bool flg)
	{
		if(flg)
		{
			PlayerPrefs.SetInt("CompCM", 1);
			iCompCM = 1;
		}
		else
		{
			PlayerPrefs.SetInt("CompCM", 0);
			iCompCM = 0;
		}
		PlayerPrefs.Save();
	}
	
	public	void	getPPOpeningState()
	{
		iOpeningState = PlayerPrefs.GetInt("Opening");
	}
	
	public	void	setPPOpeningState()
	{
		PlayerPrefs.SetInt("Opening", 1);
		iOpeningState = 1;
		PlayerPrefs.Save();
	}
	
	public	void	getPPHelpState()
	{
		iHelpState = PlayerPrefs.GetInt("Help");
	}
	
	public	void	setPPHelpState()
	{
		PlayerPrefs.SetInt("Help", 1);
		iHelpState = 1;
		PlayerPrefs.Save();
	}
	
	public	void	getPPHelp2State()
	{
		iHelpState2 = PlayerPrefs.GetInt("Help2");
	}
	
	public	void	setPPHelp2State()
	{
		PlayerPrefs.SetInt("Help2", 1);
		iHelpState2 = 1;
		
		// Seeing the second help screen also marks the first one as seen in memory, though only
		// "Help2" is written to PlayerPrefs here.
		iHelpState = 1;
		
		PlayerPrefs.Save();
	}
	
	public	void	getPPHelp3State()
	{
		iHelpState3 = PlayerPrefs.GetInt("Help3");
	}
	
	public	void	setPPHelp3State()
	{
		PlayerPrefs.SetInt("Help3", 1);
		iHelpState3 = 1;
		PlayerPrefs.Save();
	}
	
	public	void	getPPHaveItem()
	{
		iHaveItem = PlayerPrefs.GetInt("Item");
	}
	
	public	void	setPPHaveItem(int iItem)
	{
		PlayerPrefs.SetInt("Item", iItem);
		iHaveItem = iItem;
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Stores the flag as 1 or 0; the getter treats only exactly 1 as true.
	/// </summary>
	public  void    setPPScreenStoryBallNow(bool flg)//大ボール画面内に入っているかどうか	
	{
		if (flg == true) {
				PlayerPrefs.SetInt ("StoryBall", 1);
		} else {
				PlayerPrefs.SetInt ("StoryBall", 0);
		}
		PlayerPrefs.Save ();
	}	
	public  bool    getPPScreenStoryBallNow()
	{
		if (PlayerPrefs.GetInt ("StoryBall") == 1) {
			return true;
		}
		return false;
	}	
	public  void    setPPNowLvScreenBall(bool flg)//大ボール画面内で該当の大ボールが現在画面に表示されているかどうか
	{
		if (flg == true) {
			PlayerPrefs.SetInt ("StoryBallScreen", 1);
		} else {
			PlayerPrefs.SetInt ("StoryBallScreen", 0);
		}
		PlayerPrefs.Save ();
	}
		
	public  bool    getPPNowLvScreenBall()
	{
		if (PlayerPrefs.GetInt ("StoryBallScreen") == 1) {
			return true;
		}
		return false;
	}
	
	
	
	/// <summary>
	/// Stores the level and number as two separate keys; both read back as 0 when never set.
	/// </summary>
	public  void setDropBallDetail(int Lv, int No)
	{
		PlayerPrefs.SetInt("DropBallLv", Lv);
		PlayerPrefs.SetInt("DropBallNo", No);
		PlayerPrefs.Save();
	}
	
	public	int	getDropBallLv()
	{
		return PlayerPrefs.GetInt("DropBallLv");
	}
	
	public	int	getDropBallNo()
	{
		return PlayerPrefs.GetInt("DropBallNo");
	}
	
	
	/// <summary>
	/// Marks one story ball as collected under the key "Lv{Lv}Ball{No}", for example Lv 7, No 2
	/// sets "Lv7Ball2". Only levels 1 to 11 and numbers 1 to 3 are handled; any other pair returns
	/// without writing anything. No Save is called here, so the flag reaches disk with the next
	/// Save elsewhere or on quit.
	/// </summary>
	public	void	setPPGetStoryBall(int Lv, int No)
	{
		switch(Lv)
		{
		case 1:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv1Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv1Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv1Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 2:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv2Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv2Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv2Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 3:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv3Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv3Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv3Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 4:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv4Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv4Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv4Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 5:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv5Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv5Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv5Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 6:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv6Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv6Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv6Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 7:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv7Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv7Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv7Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 8:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv8Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv8Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv8Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 9:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv9Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv9Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv9Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 10:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv10Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv10Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv10Ball3", 1);
				break;
				default:
					return;
			}
			break;
		case 11:
			switch(No)
			{
			case 1:
				PlayerPrefs.SetInt("Lv11Ball1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Lv11Ball2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt("Lv11Ball3", 1);
				break;
			default:
					return;
			}
			break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Reads the same "Lv{Lv}Ball{No}" keys as setPPGetStoryBall; a stored 1 is true, and a missing
	/// key or an out-of-range level or number gives false.
	/// </summary>
	public	bool	getPPGetStoryBall(int Lv, int No)
	{
		switch(Lv)
		{
		case 1:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv1Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv1Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv1Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 2:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv2Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv2Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv2Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 3:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv3Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv3Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv3Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 4:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv4Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv4Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv4Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 5:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv5Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv5Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv5Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 6:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv6Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv6Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv6Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 7:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv7Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv7Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv7Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 8:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv8Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv8Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv8Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 9:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv9Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv9Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv9Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 10:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv10Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv10Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv10Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				default:
					return false;
			}
		case 11:
			switch(No)
			{
			case 1:
				if(PlayerPrefs.GetInt("Lv11Ball1") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 2:
				if(PlayerPrefs.GetInt("Lv11Ball2") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			case 3:
				if(PlayerPrefs.GetInt("Lv11Ball3") == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			default:
					return false;
			}
			default:
				break;
		}
		return false;
	}
	
	public	void	getPPHaveMoney()
	{
		iHaveMoney = PlayerPrefs.GetInt("Money");
	}
	
	public	void	setPPHaveMoney(int iMoney)
	{
		PlayerPrefs.SetInt("Money", iMoney);
		iHaveMoney = iMoney;
		PlayerPrefs.Save();
	}
	
	public	void	setPPAddMoney()
	{
		// Adds to the cached iHaveMoney rather than the stored key, so getPPHaveMoney must have
		// run; for example with iHaveMoney 10 the stored value becomes 12.
		PlayerPrefs.SetInt("Money", iHaveMoney + iAddMoney);
		iHaveMoney = iHaveMoney + iAddMoney;
		PlayerPrefs.Save();
	}
	
	public	void	setPPAddMoneyPlus(int iPlus)
	{
		// Same as setPPAddMoney but with a caller-supplied amount; a negative iPlus subtracts and
		// the result is not checked against zero.
		PlayerPrefs.SetInt("Money", iHaveMoney + iPlus);
		iHaveMoney = iHaveMoney + iPlus;
		PlayerPrefs.Save();
	}
	
	public	void	getPPHaveFood()
	{
		iHaveFood = PlayerPrefs.GetInt("Food");
	}
	
	public	void	setPPHaveFood(int iFood)
	{
		PlayerPrefs.SetInt("Food", iFood);
		iHaveFood = iFood;
		PlayerPrefs.Save();
	}
	
	public	void	setPPAddFood()
	{
		// Adds iAddFood to the cached iHaveFood, so getPPHaveFood must have loaded it first; with
		// iHaveFood 3 the stored value becomes 4.
		PlayerPrefs.SetInt("Food", iHaveFood + iAddFood);
		iHaveFood = iHaveFood + iAddFood;
		PlayerPrefs.Save();
	}
	
	public	void	setPPAddFoodPlus(int iPlus)
	{
		PlayerPrefs.SetInt("Food", iHaveFood + iPlus);
		iHaveFood = iHaveFood + iPlus;
		PlayerPrefs.Save();
	}
	
	public	int		getTwitterLv()
	{
		return PlayerPrefs.GetInt("TwitterLv");
	}
	
	public	void	setTwitterLv(int iLv)
	{
		PlayerPrefs.SetInt("TwitterLv", iLv);
		PlayerPrefs.Save();
	}
	
	public	bool	getPPCharaGet(int iLv)
	{
		// Concatenating the int gives the same key as iLv.ToString() in the setter, for example
		// "CharaGet_4".
		if(PlayerPrefs.GetInt("CharaGet_" + iLv) == 0)
		{
			return false;
		}
		return true;
	}
	
	public	void	setPPCharaGet(int iLv)
	{
		// Writes and saves only when the flag is still 0, so repeat calls for an owned character
		// skip the disk write.
		if(PlayerPrefs.GetInt("CharaGet_" + iLv) == 0)
		{
			PlayerPrefs.SetInt("CharaGet_" + iLv.ToString(), 1);
			PlayerPrefs.Save();
		}
	}
	
	public	int	getLineLv()
	{
		return PlayerPrefs.GetInt("LineLv");
	}
	
	public	void	setLineLv(int iLv)
	{
		PlayerPrefs.SetInt("LineLv", iLv);
		PlayerPrefs.Save();
	}
	
	public	void	getPPExp()
	{
		iNowExp = PlayerPrefs.GetInt("Exp");
	}
	
	public	void	setPPExp(int iExp)
	{
		PlayerPrefs.SetInt("Exp", iExp);
		// Re-reads the key afterwards so iNowExp holds exactly what was stored.
		PlayerPrefs.Save();
		
		//ステージ画面で経済状況を変更するとき
		getPPExp();
	}
	
	public	void	setPPAddExp(int iExp)
	{
		// Adds to the cached iNowExp, so getPPExp (or an earlier setPPExp) must have run; with
		// iNowExp 50 and iExp 5 the stored value becomes 55.
		PlayerPrefs.SetInt("Exp", iNowExp + iExp);
		PlayerPrefs.Save();
		
		//ステージ画面で経済状況を変更するとき
		getPPExp();
	}
	
	//--
	
	public	string	getPPELastFoorAppearTime()
	{//１周目のときは、メインシーンに戻った瞬間から、アイテム、くすりのWAITが画面に表示されるように、NullCheckを行う
		return PlayerPrefs.GetString("LastFoorAppearTime", null);
	}
	
	public	void	setPPLastFoorAppearTime(string strTick)
	{
		// No Save is called here; setPPResetGameData calls Save right after using it, other
		// callers rely on a later Save or on quit.
		PlayerPrefs.SetString("LastFoorAppearTime", strTick);
	}
	
	public	int	getPPFoodAppearNum(int iFoodType)
	{
		// Per-type counters use keys "Food1", "Food2" and so on, separate from the plain "Food"
		// key that holds the player's food amount.
		return PlayerPrefs.GetInt("Food" + iFoodType.ToString());
	}
	
	public	void	setPPAddFoodAppearNum(int iFoodType)
	{
		// Read-modify-write through getPPFoodAppearNum, so a missing counter starts from 0 and
		// becomes 1.
		PlayerPrefs.SetInt("Food" + iFoodType.ToString(), getPPFoodAppearNum(iFoodType) + 1);
		PlayerPrefs.Save();
	}
	
	public	void	setPPDelFoodAppearNum(int iFoodType)
	{
		// Decrements without a floor, so calling it on a counter at 0 stores -1.
		PlayerPrefs.SetInt("Food" + iFoodType.ToString(), getPPFoodAppearNum(iFoodType) - 1);
		PlayerPrefs.Save();
	}
	
	public	void	setPPInitFoodAppearNum(int iFoodType)
	{
		PlayerPrefs.SetInt("Food" + iFoodType.ToString(), 0);
		PlayerPrefs.Save();
	}
	
	public	float	getPPItemRestTime()
	{
		return PlayerPrefs.GetFloat("ItemRestTime");
	}
	
	public	void	setPPItemRestTime(float fItemRestTime)
	{
		PlayerPrefs.SetFloat("ItemRestTime", fItemRestTime);
		PlayerPrefs.Save();
	}
	
	public	void	getPPAudioSetting()
	{
		// A missing key reads as setting 1, so audio uses setting 1 until the player changes it.
		iAudioSetting = PlayerPrefs.GetInt("Audio", 1);
	}
	
	public	void	setPPAudioSetting(int iSetting)
	{
		PlayerPrefs.SetInt("Audio", iSetting);
		iAudioSetting = iSetting;
		PlayerPrefs.Save();
	}
	
	public	void	getPPEndingState()
	{
		strEndingState = PlayerPrefs.GetString("EndingState");
	}
	
	public	void	setPPEndingState(string strState)
	{
		PlayerPrefs.SetString("EndingState", strState);
		strEndingState = strState;
		PlayerPrefs.Save();
	}
	
	public	void	setPPEndingType(int endingNo)
	{
		// Endings 1 to 3 each set their own completion flag; any other number clears all three
		// flags at once.
		switch(endingNo)
		{
		case 1:
			PlayerPrefs.SetInt("EndingCmp01", 1);
			break;
		case 2:
			PlayerPrefs.SetInt("EndingCmp02", 1);
			break;
		case 3:
			PlayerPrefs.SetInt("EndingCmp03", 1);
			break;
			default:
				PlayerPrefs.SetInt("EndingCmp01", 0);
				PlayerPrefs.SetInt("EndingCmp02", 0);
				PlayerPrefs.SetInt("EndingCmp03", 0);
				break;
		}
		PlayerPrefs.Save();
	}
	
	public	bool	getPPEndingType(int endingNo)
	{
		// Only a stored 1 counts as completed; numbers outside 1 to 3 always give false.
		switch(endingNo)
		{
		case 1:
			if(PlayerPrefs.GetInt("EndingCmp01") == 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		case 2:
			if(PlayerPrefs.GetInt("EndingCmp02") == 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		case 3:
			if(PlayerPrefs.GetInt("EndingCmp03") == 1)
			{
				return true;
			}
			else
			{
				return false;
			}
			default:
				return false;
		}
	}
	
	/// <summary>
	/// Full new-game reset: everything is deleted first, then explicit zero or starting values are
	/// written for the keys the game reads, the in-memory level, opening flag and experience are
	/// reset, and MainScene is reloaded.
	/// </summary>
	public	void	setPPResetGameData()
	{
		PlayerPrefs.DeleteAll();
		
		//ステージ進捗度のリセット
		for(int i = 1; i < 12; i++)
		{
			// Writes 99 gallery keys: levels 1 to 11, rounds 1 to 3, steps 1 to 3, matching the
			// key scheme of setGalleryInfo.
			for(int j = 1; j < 4; j++)
			{
				for(int k = 1; k < 4; k++)
				{
					PlayerPrefs.SetInt("Gal" + i.ToString() + j.ToString() + k.ToString(), 0);
				}
			}
		}
		
		//章クリア画像のリセット
		for(int i = 1; i < 12; i++)
		{
			// Level numbers 1 to 11 here match the level range handled by setPPGetStoryBall.
			PlayerPrefs.SetInt("Gal" + i.ToString() + "_0", 0);
			//プレイアブルキャラ入手状況のリセット
			PlayerPrefs.SetInt("CharaGet_" + i.ToString(), 0);
		}
		
		//初回フードゲット済みフラグのリセット
		PlayerPrefs.SetInt("FirstFoodGen", 0);
		//フードゲット済みフラグのリセット
		PlayerPrefs.SetInt("Food", 0);
		//ポイントリセット
		PlayerPrefs.SetInt("NowLv", 1);
		//オープニングムービー見たかどうかフラグリセット
		PlayerPrefs.SetInt("Opening", 0);
		//Stepリセット
		PlayerPrefs.SetInt("NowStep", 0);
		//周回リセット
		PlayerPrefs.SetInt("NowRound", 1);
		//経験値リセット
		PlayerPrefs.SetInt("Exp", 0);
		//ゲット可能アイテム数
		PlayerPrefs.SetFloat("ItemRestTime", 0.0f);
		//ゲット可能Food
		setPPInitFoodAppearNum(1);
		// Each call saves on its own, before the final Save below.
		setPPInitFoodAppearNum(2);
		setPPInitFoodAppearNum(3);
		//エンディング状態
		PlayerPrefs.SetString("EndingState", string.Empty);
		//Twitter入手済み投稿ID
		PlayerPrefs.SetInt("TwitterLv", 0);
		//LINE入手済み投稿ID
		PlayerPrefs.SetInt("LineLv", 0);
		//Help
		PlayerPrefs.SetInt("Help", 0);
		PlayerPrefs.SetInt("Help2", 0);
		PlayerPrefs.SetInt("Help3", 0);
		PlayerPrefs.SetInt("CompEnd01", 0);
		PlayerPrefs.SetInt("CompEnd02", 0);
		PlayerPrefs.SetInt("CompEnd03", 0);
		//bTrueEndFlg
		PlayerPrefs.SetInt("bTrueEndFlg", 0);
		PlayerPrefs.SetInt("iEndingType", 0);
		
		PlayerPrefs.SetInt("Money", 0);
		PlayerPrefs.SetInt("Item", 0);
		
		PlayerPrefs.SetInt("isRouteSelected", 0);
		
		// Passing null here, together with the default of null in getPPELastFoorAppearTime, is
		// what the comment on that getter relies on for the first lap.
		setPPLastFoorAppearTime(null);
		PlayerPrefs.Save();
		
		iNowlv = 1;
		iOpeningState = 0;
		iNowExp = 0;
		
		// Other fields such as iNowStep, iNowRound and iHaveMoney are not reset in memory; only
		// the reload and later getters bring them in line with the new stored values.
		Application.LoadLevel("MainScene");
	}
	
	/// <summary>
	/// Coroutine, so it does nothing unless started with StartCoroutine. It starts the next lap:
	/// the round goes up by one (capped at 3 by setPPNowRound) and per-lap progress is cleared,
	/// while gallery, character, ending and money keys are kept.
	/// </summary>
	public	IEnumerator	setPPStart()
	{
		setPPNowRound(getPPNowRound() + 1);
		setPPEndingState(string.Empty);
		iOpeningState = 0;
		PlayerPrefs.SetInt("Opening", 0);
		PlayerPrefs.SetInt("NowLv", 1);
		PlayerPrefs.SetInt("NowStep", 0);
		PlayerPrefs.SetInt("Exp", 0);
		// Resets the per-type food counters read by getPPFoodAppearNum for types 1 to 3.
		PlayerPrefs.SetInt("Food1", 0);
		PlayerPrefs.SetInt("Food2", 0);
		PlayerPrefs.SetInt("Food3", 0);
		PlayerPrefs.SetInt("bTrueEndFlg", 0);
		PlayerPrefs.SetInt("iEndingType", 0);
		
		PlayerPrefs.SetInt("isRouteSelected", 0);
		
		// Saved before the waits so the new-lap state is on disk even if the scene change does not
		// happen.
		PlayerPrefs.Save();
		// The two 1.2 second waits put the GameMng fade between the save and the scene load.
		yield return new WaitForSeconds(1.2f);
		gmMng.startFadeInOut();
		yield return new WaitForSeconds(1.2f);
		Application.LoadLevel("MainScene");
		
	}
	
	public	void progress()
	{
		PlayerPrefs.SetInt("isEDTypeSelected", 0);
		PlayerPrefs.SetInt("isRouteSelected", 0);
		// Jumps the stored level to two below GameMng's maximum and marks all help screens as
		// seen; in-memory fields are not updated, so they change only when the getters run again.
		PlayerPrefs.SetInt("NowLv", gmMng.iMaxLv - 2);
		PlayerPrefs.SetInt("NowStep", 0);
		PlayerPrefs.SetInt("bTrueEndFlg", 0);
		PlayerPrefs.SetInt("iEndingType", 0);
		
		PlayerPrefs.SetInt("Help", 1);
		PlayerPrefs.SetInt("Help2", 1);
		PlayerPrefs.SetInt("Help3", 1);
		
		PlayerPrefs.Save();
		Application.LoadLevel("MainScene");
	}
	
	public	void	progressPlusOne()
	{
		// Stops one level before gmMng.iMaxLv, so repeated calls cannot pass level iMaxLv - 1.
		if(iNowlv == (gmMng.iMaxLv) - 1)
		{
			return;
		}
		
		//解放
		for(int i = 1; i < 4; i++)
		{
			// Unlocks gallery steps 1 to 3 of the current level for the round read from
			// "NowRound", using the same key scheme as setGalleryInfo.
			PlayerPrefs.SetInt("Gal" + iNowlv.ToString() + (getPPNowRound()).ToString() + i.ToString(), 1);
		}
		
		PlayerPrefs.SetInt("isRouteSelected", 1);
		// Uses the cached iNowlv, so the stored level is one above whatever was last loaded.
		PlayerPrefs.SetInt("NowLv", iNowlv + 1);
		PlayerPrefs.SetInt("NowStep", 0);
		
		PlayerPrefs.SetInt("Help", 1);
		PlayerPrefs.SetInt("Help2", 1);
		PlayerPrefs.SetInt("Help3", 1);
		
		PlayerPrefs.Save();
		Application.LoadLevel("MainScene");
	}
	
	/// <summary>
	/// Sets every gallery, chapter, character and ending-completion flag to 1 across levels 1 to 11
	/// without calling Save, so the values reach disk with a later Save or on quit.
	/// </summary>
	void	releaseAll()
	{
		for(int i = 1; i < 12; i++)
		{
			for(int j = 1; j < 4; j++)
			{
				for(int k = 1; k < 4; k++)
				{
					PlayerPrefs.SetInt("Gal" + i.ToString() + j.ToString() + k.ToString(), 1);
				}
			}
		}
		
		//章クリア画像の解放
		for(int i = 1; i < 12; i++)
		{
			PlayerPrefs.SetInt("Gal" + i.ToString() + "_0", 1);
			//プレイアブルキャラ入手状況の解放
			PlayerPrefs.SetInt("CharaGet_" + i.ToString(), 1);
		}
		
		PlayerPrefs.SetInt("CompEnd01", 1);
		PlayerPrefs.SetInt("CompEnd02", 1);
		PlayerPrefs.SetInt("CompEnd03", 1);
	}
	
	void	Jozai100()
	{
		// Adds through setPPAddMoneyPlus, so it depends on iHaveMoney being loaded and saves
		// immediately.
		setPPAddMoneyPlus(1000);
	}
	
	void	Kusuri100()
	{
		setPPAddFoodPlus(100);
	}
	
	//---

	public	void	getPPReview()
	{
		iReview = PlayerPrefs.GetInt("Review");
	}
	
	public	void	setPPeview()
	{
		// Writes the same "Review" key that getPPReview reads, and marks it in memory too.
		PlayerPrefs.SetInt("Review", 1);
		iReview = 1;
		PlayerPrefs.Save();
	}
	
	public  void setPreBonusFlg(bool flg)
	{
		// Stored as 1 or 0; OnApplicationPause treats 1 as a reason to check the remaining bonus
		// time.
		if (flg == true)
			PlayerPrefs.SetInt ("PreBonusFlg", 1);
		else
			PlayerPrefs.SetInt ("PreBonusFlg", 0);
		
		PlayerPrefs.Save ();
	}
	
	private void OnApplicationQuit()
	{
		execSaveData();
	}
	
	private void OnApplicationPause(bool isPause)//バックグラウンドから戻ってきた時	
	{
		// Nothing happens when going to the background; all work is done on return.
		if(isPause)
		{
		}
		else
		{
			// The review icon refresh runs only when GamePropertyMng.iScreenNo is 2.
			if(GamePropertyMng.iScreenNo == 2)
			{
				gmMng.reviewIconScreen();
			}
			
			// A stored 1 is consumed here: the flag is set back to 0 before the popups change, so
			// the reward popup opens once per flag.
			if (PlayerPrefs.GetInt ("JustReview") == 1) {				
				setJustReview (0);
				gmMng.closePopUpReviewComp ();
				gmMng.ctrlPopUpReviewGet (true);
			}
			
			// The bonus check runs if either the pre-bonus flag is 1 or a positive remaining time
			// was stored; a missing "BonusRemainTime" reads as 0 and does not trigger it.
			if (PlayerPrefs.GetInt ("PreBonusFlg") == 1 || PlayerPrefs.GetFloat ("BonusRemainTime") > 0f) {				
				gcSmng.remainBonusTimeJudge ();
			}				
		}
	}
	
	void	execSaveData()
	{
		// Stores DateTime.Now.Ticks as a string, since PlayerPrefs has no 64-bit integer type. No
		// Save is called here; Unity writes PlayerPrefs to disk itself on a normal quit.
		long tick = System.DateTime.Now.Ticks;
		PlayerPrefs.SetString("ApplicationQuitTime", tick.ToString());
		
		gcSmng.GPMNGPause();
	}
	
//--

	public	int	getCompEnd01()
	{
		// Reads the flag and refreshes the cached field; a missing key gives 0.
		iCompEnd01 = PlayerPrefs.GetInt("CompEnd01");
		return iCompEnd01;
	}
	
	public	void	setCompEnd01()
	{
		PlayerPrefs.SetInt("CompEnd01", 1);
		iCompEnd01 = 1;
		PlayerPrefs.Save();
	}
	
	public	int	getCompEnd02()
	{
		iCompEnd02 = PlayerPrefs.GetInt("CompEnd02");
		return iCompEnd02;
	}
	
	public	void	setCompEnd02()
	{
		PlayerPrefs.SetInt("CompEnd02", 1);
		iCompEnd02 = 1;
		PlayerPrefs.Save();
	}
	
	public	int	getCompEnd03()
	{
		iCompEnd03 = PlayerPrefs.GetInt("CompEnd03");
		return iCompEnd03;
	}
	
	public	void	setCompEnd03()
	{
		PlayerPrefs.SetInt("CompEnd03", 1);
		iCompEnd03 = 1;
		PlayerPrefs.Save();
	}
	
	public	void	setJustReview(int no)
	{
		// Any int is stored as given; OnApplicationPause acts only on the value 1 and then writes
		// 0 through this method.
		PlayerPrefs.SetInt("JustReview", no);
		PlayerPrefs.Save();
	}
}
