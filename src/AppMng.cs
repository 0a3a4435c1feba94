using UnityEngine;
public class AppMng : MonoBehaviour
{
	///<summary>//デバッグモード</summary>
	public bool bDebug;
	///<summary>//現在公開中のレベル数</summary>
	public int iLevelMaxNum;
	//Androidレビュー用URL（アプリ紹介用URLでもある）
	public string AndroidReviewUrl = string.Empty;
	//iPhoneレビュー用URL（アプリ紹介用URLでもある）
	public string iOSReviewUrl = string.Empty;
	//Androidのラインで紹介用URL
	[SerializeField]
	string AndroidLineUrl;
	//Androidのツイッター用URL
	[SerializeField]
	string AndroidTwitterUrl;
	//iOSのラインので紹介用URL
	[SerializeField]
	string iOSLineUrl;
	//iOSのツイッター用URL
	[SerializeField]
	string iOSTwitterUrl;
	PPMng gcPP;
	GameMng gcGame;
	public void DebugSet()
	{
		// Debug only: wipes all saved progress.
		if (bDebug) {
			gcPP.deleteAllPP();
		}
	}
	public void DebugInit()
	{
		if (bDebug) {
			gcPP.deleteAllPP();
		}
	}
	void Awake()
	{
		// Both lookups assume PPMng and GameMng sit on this same object; otherwise the share and
		// debug calls fail.
		gcPP = GetComponent<PPMng>();
		gcGame = GetComponent<GameMng>();
	}
	void Start()
	{
		AdsManager.instance.ctrlShowBanner (1, true);
	}
	//ラインのシェアで帰ってきた際のメソッド
	public void callLineResult()
	{
		// The level-up result is closed before paying and opening the share page, whether or not a
		// reward is given; then the next chapter starts.
		gcGame.closeLvUpResult();
		// Pays once per level: the stored level is set to the current one, so a repeat share at
		// the same level adds nothing.
		if (gcPP.getLineLv() < gcPP.iNowlv) {//まだレベルアップで成功していない場合
			gcPP.setPPAddMoneyPlus(100);
			gcPP.setLineLv(gcPP.iNowlv);
			gcGame.updateMoneytext ();
		}
#if UNITY_IOS
		Application.OpenURL(iOSLineUrl);//iOS用URL
#else
		Application.OpenURL(AndroidLineUrl);//Andoroid用URL
#endif
		gcGame.StartCoroutine ("startChapter");
	}
	///<summary>//ツイッターのシェアで帰ってきた際のメソッド</summary>
	public void callTwitterResult(){
		if (gcPP.getTwitterLv() < gcPP.iNowlv) {//まだレベルアップで成功していない場合
			gcPP.setTwitterLv(gcPP.iNowlv);
			gcPP.setPPAddFoodPlus(100);
			gcPP.getPPHaveFood();
			gcGame.updateHaveFoodNo();
		}
		// The share page opens even when no reward is given.
		SocialConnectorManager.Instance.call_SNS_Default();
		gcGame.StartCoroutine ("startChapter");
	}
	///<summary>//ツイートするメソッド</summary>
	public void callTwitter()
	{
		SocialConnectorManager.Instance.call_SNS_Default();
	}
}
