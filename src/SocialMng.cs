/*
 * Runs a social-share bonus: sharing sets a pre-bonus flag, and remainBonusTimeJudge later turns
 * that flag or a saved remainder into a timed food fever through bonusTimeStart. During the fever
 * bonusTimeNow keeps the food interval short and counts fBonusStartTime down, then restores
 * everything. A cooldown end time in whole seconds is kept in PlayerPrefs, and weCanSocial
 * re-polls itself each second to switch the share button between ON, OFF with a countdown, and the
 * fever look. GPMNGPause stores an unfinished countdown for resuming.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System;
using MyLibrary;


public class SocialMng : MonoBehaviour
{		
		
		GameMng gcGm;		
	
		[HideInInspector] public UILabel uilNextTimeLabel;

		/// <summary>
		/// Cooldown between bonuses in hours; nextBonusTimeSet multiplies it by 3600, so 3 gives
		/// 10800 seconds.
		/// </summary>
		public long lBonusTimeInterval = 3;

		//フーバー/ボーナスカウント
		float fBonusStartTime;
		/// <summary>
		/// Full fever length in seconds; fBonusStartTime holds the seconds left and is set back to
		/// this value when no fever runs, so equality with it marks an unstarted countdown.
		/// </summary>
		float fBonusInitTime = 17;
		int iBonusRemainMinutes;
		int iBonusRemainSeconds;
		
		//ソーシャルボーナスボタン
		GameObject goSocialBtn;
		TweenScale twsSocialBtn;
		GameObject goNextTimeLabel;//ソーシャルボタン子
		GameObject goPopUpSocial;
		
		#region Instance members
		void Awake(){
				initSocialScene();
		}
		/// <summary>
		/// remainBonusTimeJudge calls this again to refresh these references before starting a
		/// resumed bonus.
		/// </summary>
		void initSocialScene(){
			    gcGm = this.gameObject.GetComponent<GameMng>();	
				goSocialBtn = GameObject.FindWithTag ("SocialBtn");
				twsSocialBtn = goSocialBtn.GetComponent<TweenScale> ();
				goNextTimeLabel=goSocialBtn.transform.FindChild ("NextTimeLabel").gameObject;
				uilNextTimeLabel =goNextTimeLabel.GetComponent<UILabel>();
		}
		void nextBonusTimeSet() {
				
				long lngNow = DateTime.Now.Ticks;
				// Whole seconds of local time since tick zero; nextBonusTimeSet adds the cooldown,
				// and readers multiply by TicksPerSecond to rebuild a DateTime.
				long lngNowSeconds = lngNow / TimeSpan.TicksPerSecond;
				long lngNext = lngNowSeconds + 3600 * lBonusTimeInterval;
				PlayerPrefs.SetString ("BonusEndTime" ,""+lngNext);
			
		}
		public void nextBonusTimeDisplay() {
				
				// The key must already hold a number, as an empty string makes Convert.ToInt64
				// throw.
				DateTime dt = DateTime.FromBinary (Convert.ToInt64 (PlayerPrefs.GetString ("BonusEndTime")) * TimeSpan.TicksPerSecond);			
				string strDisplayTime = dt.ToString ("yyyy/MM/dd HH:mm");
				GameObject.Find ("NextTime").GetComponent<UILabel> ().text = "" + strDisplayTime;
			
		}
		/// <summary>
		/// フィーバー時間の計算を開始
		/// </summary>
		public void bonusTimeStart()
		{
			gcGm.fFoodInterval = gcGm.fFoodAppearTimeItem;
			gcGm.bFoodFeaverFlg = true;
			
			if( gcGm.goItemUseBg == null ) 
			{
					gcGm.goItemUseBg = MyMethod.setInstantiate(gcGm.strGameResPath + "ItemUseBg");
					MyMethod.setParrent(ref gcGm.goItemUseBg, ref gcGm.goPanel1, Vector3.one, Vector3.zero, "Under");
			}
			
			closeSocialWindow();
			// The end time is written only for a fresh fever starting at the full length; a
			// resumed one keeps its earlier cooldown. weCanSocial below runs in either case.
			if(fBonusStartTime == fBonusInitTime)
					nextBonusTimeSet();
				weCanSocial();
 
		}
		
		/// <summary>
		/// 今時間制限中ならアイテムが出続ける。
		/// </summary>
		public void bonusTimeNow()
		{
			if(gcGm.bFoodFeaverFlg)
			{
				//どんどん食べ物を出す
				gcGm.fFoodInterval = gcGm.fFoodAppearTimeItem;
			
				//ボーナスタイム計算開始
				remainBonusTime();
				
				// Ending resets the countdown and saves 0 so remainBonusTimeJudge will not resume
				// it.
				if(fBonusStartTime <= 0)//残り時間が無くなった時は時間制限から抜ける
				{
					gcGm.bFoodFeaverFlg = false;
					fBonusStartTime = fBonusInitTime;
					PlayerPrefs.SetFloat("BonusRemainTime",0);
					PlayerPrefs.Save();
					gcGm.fFoodInterval = gcGm.fFoodAppearTime;//出す間隔を戻す
					//ボーナスタイム終わりを知らせる
					Destroy(gcGm.goItemUseBg);
					gcGm.goItemUseBg = null;
					Resources.UnloadUnusedAssets();
				}
			}
		}
		
		public void remainBonusTime()
		{
			if(gcGm.bFoodFeaverFlg)
			{
					// Counts down by frame time, so the fever lasts its length in seconds only if
					// the caller runs once per frame.
					fBonusStartTime -= Time.deltaTime;
					// Whole minutes and the leftover seconds. For 125.4 they are 2 and 5.
					iBonusRemainMinutes = (int)(fBonusStartTime / 60);
					iBonusRemainSeconds = (int)fBonusStartTime - (iBonusRemainMinutes*60) ;

			}
		}
		
		public void GPMNGPause()
		{
			// Saves only a countdown in progress; the initial value and exactly 0 are skipped.
			if(fBonusStartTime != fBonusInitTime)
			{ 
				if(fBonusStartTime != 0){
					PlayerPrefs.SetFloat("BonusRemainTime",fBonusStartTime);
				}
			}
		}

		public void remainBonusTimeJudge()
		{

				// A saved remainder resumes with that time, a pending share grants a fresh fever,
				// otherwise the fever is cleared; each case clears the pre-bonus flag through
				// PPMng.
				if (PlayerPrefs.GetFloat("BonusRemainTime") > 0) {
						initSocialScene();
						gcGm.bFoodFeaverFlg = true;
						fBonusStartTime = PlayerPrefs.GetFloat("BonusRemainTime");
						this.gameObject.GetComponent<PPMng> ().setPreBonusFlg (false);		
			
						if (GamePropertyMng.iScreenNo == 1)
								gcGm.nextScene ();		
						
						bonusTimeStart ();
				} else {
						if (PlayerPrefs.GetInt("PreBonusFlg") == 1) {
								fBonusStartTime = fBonusInitTime;
								this.gameObject.GetComponent<PPMng> ().setPreBonusFlg (false);	
				
								if (GamePropertyMng.iScreenNo == 1)
										gcGm.nextScene ();		
						
								bonusTimeStart ();
				
						} else {
								gcGm.bFoodFeaverFlg = false;
								fBonusStartTime = fBonusInitTime;
								
								this.gameObject.GetComponent<PPMng> ().setPreBonusFlg (false);
						} 
				}
					
		}
		///
		/// //////////SOCIAL WINDOW
		///

		void popupSocial() {
				if (!gcGm.bItemUseFlg) {
						StartCoroutine("waitForPopupSocial");
				}
		}	
		
		IEnumerator waitForPopupSocial() {
				twsSocialBtn.ResetToBeginning ();
				twsSocialBtn.enabled = true;
				twsSocialBtn.Play ();
				// goAllNoneActive stays on during the 0.5-second tween wait and is turned off once
				// the popup and its black background exist on panel 4.
				gcGm.goAllNoneActive.SetActive (true);
				yield return new WaitForSeconds (0.5f);
				WebViewManager.instance.setWebViewShowFlg(false);
				WebViewManager.instance.setHide();
				goPopUpSocial = MyMethod.setInstantiate (gcGm.strGameResPath + "PopUpSocial");
				MyMethod.setParrent (ref goPopUpSocial, ref gcGm.goPanel4, Vector3.one, new Vector3 (0, 0, 0), "Under");
				gcGm.goPopUpBgBlack = MyMethod.setInstantiate (gcGm.strGameResPath + "PopUpBgBlack");
				MyMethod.setParrent (ref gcGm.goPopUpBgBlack, ref gcGm.goPanel4, Vector3.one, Vector3.zero, "None");
				gcGm.goAllNoneActive.SetActive (false);
				goSocialBtn.transform.localScale = Vector3.one;//拡大後の戻り先
				twsSocialBtn.enabled = false;
				twsSocialBtn.ResetToBeginning ();
		}
		
		
		/// <summary>
		/// SNSボタンのタグや表記をチェック。残り時間を計算して、表記。
		/// </summary>
		public void weCanSocial()
		{
						

				long ts = System.DateTime.Now.Ticks;
				DateTime Now = DateTime.FromBinary (ts);
		
				if (PlayerPrefs.HasKey ("BonusEndTime")) {
						DateTime tgt = DateTime.FromBinary (Convert.ToInt64 (PlayerPrefs.GetString ("BonusEndTime")) * TimeSpan.TicksPerSecond);		
						
						TimeSpan addTime = TimeSpan.FromMinutes (1);
						// One extra minute is added, so an end time 30 seconds past still gives 30
						// seconds remaining and keeps the button locked.
						TimeSpan tgtTime = tgt - Now + addTime;
		
						//残り時間がある場合
						if (tgtTime.Seconds > 0 || (int)tgtTime.TotalHours > 0 || tgtTime.Minutes > 0 ) {
								
								if (gcGm.bFoodFeaverFlg) {
										
										//タッチ判定をなくして、アイコンを変える
										goSocialBtn.GetComponent<BoxCollider> ().enabled = false;
										goSocialBtn.GetComponent<UISprite> ().spriteName = "button_bg2_twitter_Now";
										goNextTimeLabel.SetActive (false);
										gcGm.bcFirstRoomBtn.enabled = false;
										gcGm.uisFirstRoomBtn.color = new Color32 (70, 70, 70, 255);
										
										// The no-remainder non-fever branch and the missing-key
										// branch don't re-invoke, so polling stops only there.
										Invoke ("weCanSocial", 1f);
								} else {
										gcGm.bcFirstRoomBtn.enabled = true;
										gcGm.uisFirstRoomBtn.color = new Color32 (255, 255, 255, 255);
										goSocialBtn.GetComponent<BoxCollider> ().enabled = false;
										goSocialBtn.GetComponent<UISprite> ().spriteName = "button_bg2_twitter_OFF";
										goNextTimeLabel.SetActive (true);

										// TotalHours is cast so spans over a day show whole, e.g.
										// 26 hours, while Minutes and Seconds are the 0 to 59
										// parts.
										uilNextTimeLabel.text = "あと\r\n" + (int)tgtTime.TotalHours + "時間" + tgtTime.Minutes + "分" + tgtTime.Seconds + "秒";
										Invoke ("weCanSocial", 1f);
								}
				
						
						} else { //残り時間なし
								if (gcGm.bFoodFeaverFlg) { //シェア中
										goSocialBtn.GetComponent<BoxCollider> ().enabled = false;
										goSocialBtn.GetComponent<UISprite>().spriteName = "button_bg2_twitter_Now";
										goNextTimeLabel.SetActive (false);
										gcGm.bcFirstRoomBtn.enabled = false;
										gcGm.uisFirstRoomBtn.color = new Color32 (70, 70, 70, 255);
										Invoke ("weCanSocial", 1f);
								} else { //それ以外
										gcGm.bcFirstRoomBtn.enabled = true;
										gcGm.uisFirstRoomBtn.color = new Color32 (255, 255, 255, 255);
										goSocialBtn.GetComponent<BoxCollider> ().enabled = true;
										goSocialBtn.GetComponent<UISprite>().spriteName = "button_bg2_twitter_ON";
										goNextTimeLabel.SetActive (false);
								}
						}
						
				} else {
						//初期投稿
						goSocialBtn.GetComponent<BoxCollider> ().enabled = true;
						goSocialBtn.GetComponent<UISprite> ().spriteName = "button_bg2_twitter_ON";
						goNextTimeLabel.SetActive (false);
				}
		}
		
		
		void displayBonusTime()
		{
			// Under one minute, only the seconds are shown.
			if(iBonusRemainMinutes > 0)
				uilNextTimeLabel.text = "残り" + iBonusRemainMinutes + "分" + iBonusRemainSeconds + "秒";
			else
				uilNextTimeLabel.text = "残り" + iBonusRemainSeconds + "秒";
		}
		
		
		public void closeSocialWindow() {
				// Acts only when a popup exists, and destroys the black background with it.
				if (goPopUpSocial) {
			
						Destroy (goPopUpSocial);
						goPopUpSocial = null;
						Destroy (gcGm.goPopUpBgBlack);
						gcGm.goPopUpBgBlack = null;
						Resources.UnloadUnusedAssets ();
				}
		}
		
		public void callLineSocial(){
			
				// The flag is set before sharing so a later remainBonusTimeJudge grants a fresh
				// fever.
				this.gameObject.GetComponent<PPMng>().setPreBonusFlg(true);
				StartCoroutine("waitForURL","Line");
		}
		public void callTwitterSocial(){
			
				this.gameObject.GetComponent<PPMng>().setPreBonusFlg(true);
				StartCoroutine("waitForURL","Twitter");
		}
		
		IEnumerator waitForURL(string SNStype) {
				// Waits one second before the SNS call, then closes the popup.
				yield return new WaitForSeconds (1f);
				SocialConnectorManager.Instance.call_SNS_Default();
				closeSocialWindow ();
		}
		
	#endregion
}
