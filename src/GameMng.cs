using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;
using MyLibrary;
using MyDataType = MyLibrary.MyDataType;
using MyNgui;
using MyLibrary_CSVLoad;

public class GameMng : GamePropertyMng
{
		public static string[,] sText = null;

		public static string[,] sTextLvUp;
		private static  GameMng GameManagerInstance;

		public	static	GameMng	instance
		{
				get
				{
						return GameManagerInstance;
				}
		}
	
		bool bPauseJudge;

		private GameObject goOpeningVoice;
		private AudioSource asVoice;
		private int iVoiceNum;
		private string voiceFleName;
		private bool bGalleryVoiceFlg = false;

		/// <summary>
		/// Single scene manager. A second copy destroys itself, so the first instance keeps every
		/// reference. FirstFoodGen is read before that check, so a duplicate still reads it before
		/// it is destroyed.
		/// </summary>
		private void Awake ()
		{
				// FirstFoodGen stays 0 until nextScene has spawned the one-time starter food.
				// Update spawns no timed food while it is 0.
				iFirstFoodGen = PlayerPrefs.GetInt("FirstFoodGen",0);

				// Only the first GameMng survives. Any later one is destroyed before it can
				// overwrite the static instance or register with movieReward.
				if (GameManagerInstance != null) {
						Destroy (this.gameObject);
						return;
				}
				movieReward.setMovieRewardSrcObject(this.gameObject );
			
				GameManagerInstance = this;
				
				gcPP = GetComponent< PPMng >();
				
				goUIRoot = GameObject.Find( "UI Root" );
			
				gcApp = GetComponent< AppMng >();
				gcSm = GetComponent< SocialMng >();
				
				goFirstRoomBtn = goPanel3.transform.FindChild ("Btn_FirstRoom").gameObject;
				goFirstRoomBtn.SetActive(false);
		
				bcFirstRoomBtn = goFirstRoomBtn.GetComponent< BoxCollider >();
				uisFirstRoomBtn = goFirstRoomBtn.GetComponent< UISprite >();
		
				goNextRoomBtn = goPanel3.transform.FindChild ("Btn_NextRoom").gameObject;
				goTwitterBoostBtn = goPanel3.transform.FindChild ("BtnTwitterBoost").gameObject;
		
				goCombo = goPanel3.transform.FindChild ("Combo").gameObject;
				uilCombo = goCombo.transform.FindChild("Num").gameObject.GetComponent<UILabel>();;
		
				uisTwitterBoostBtn	= goTwitterBoostBtn.GetComponent< UISprite >();
				bcTwitterBoostBtn	= goTwitterBoostBtn.GetComponent< BoxCollider > ();
		
				psFoodParticle		= goFoodParticle.GetComponent< ParticleSystem >();
				psCoinParticle		= goCoinParticle.GetComponent< ParticleSystem >();
				psKitsuneParticle	= goKitsuneParticle.GetComponent< ParticleSystem >();
		}

		private void	Start ()
		{
				// Screen 1 is the character room and screen 2 is the food room. Update and several
				// food paths check this value.
				iScreenNo = 1;

				gcPP.getPPAudioSetting();
				// Audio setting 1 means sound on. Any other stored value mutes the whole listener.
				if( gcPP.iAudioSetting == 1 )	{ AudioListener.volume = 1f; }
				else {AudioListener.volume	= 0f; }

				AdsManager.instance.ctrlShowBanner(1,true);

				gcNGUIScalable = goUIRoot.GetComponent<NGUIUtilScalableUIRoot>();

				gcPP.getPPNowLv();

				gcPP.getPPOpeningState();

				gcPP.getPPHelpState();
				gcPP.getPPHelp2State();
				gcPP.getPPHelp3State();

				gcPP.getPPHaveMoney();

				gcPP.getPPHaveItem();

				gcPP.getPPEndingState();

				gcPP.getPPReview();

				gcPP.getNowEND();

				gcPP.getPPCompCMState();

				gcPP.getCompEnd01();
				gcPP.getCompEnd02();
				gcPP.getCompEnd03();
				
				goWallTop = GameObject.Find( "WallTop" );
				goWallDown = GameObject.Find( "WallDown" );
				goWallRight = GameObject.Find( "WallRight" );
				goWallLeft = GameObject.Find( "WallLeft" );
				
				if( gcApp.bDebug )
				{
						goDebugBtns.SetActive( true );
				}

				// Resuming a normal talk scene. An empty ending state plus the 9999 marker means
				// the final evolution finished and belongs to the ending branch below.
				if ( gcPP.getIsTalking() && gcPP.strEndingState == string.Empty && PlayerPrefs.GetInt("iEndingType",0) != 9999 )
				{
					
						// A black cover hides the half-built screen while the talk coroutines set
						// up. It is removed after 2 seconds.
						GameObject goObjBlack = MyMethod.setInstantiate ("Common/Black");
						MyMethod.setParrent(ref goObjBlack,ref goPanel5,Vector3.one,Vector3.zero,"None");
		
						gcPP.getPPNowStep();
						// Step 0 means no event of this level has played yet, so the chapter head
						// runs. Steps 1 to 3 resume the event talk of that step.
						if( gcPP.iNowStep == 0 )
						{
								StartCoroutine( "startChapter" );
						}
						else
						{
								StartCoroutine( "changeEvolPart", false );

								StartCoroutine( "callTalkTitle", false );
						}
						Destroy( goObjBlack, 2f );
						goObjBlack = null;
				}

				// 9999 is written by addExp on the final evolution. Seeing it here means the app
				// closed before an ending route was chosen.
				if ( PlayerPrefs.GetInt ( "iEndingType",0 ) == 9999 && gcPP.strEndingState == string.Empty )
				{
						TextChange.Instance.readEDPreText();

						setEndingStart();
			
						PlayerPrefs.SetInt ( "isEDTypeSelected", 0 );
			
						bEnding = true;
				
				}
				else if ( gcPP.strEndingState == "StoryED1Now" && gcPP.getIsTalking() )
				{
						goTwitterBoostBtn.SetActive( false );

						setEndingType(1);
			
						PlayerPrefs.SetInt ( "isEDTypeSelected", 0 );
			
						bEnding = true;

						TextChange.Instance.readEDPreText();
			
						setEndingStart();

				}
				else if ( gcPP.strEndingState == "StoryED2Now" && gcPP.getIsTalking() )
				{

						goTwitterBoostBtn.SetActive( false );

						PlayerPrefs.SetInt ( "isEDTypeSelected", 0 );
			
						setEndingType(2);
			
						bEnding = true;

						TextChange.Instance.readEDPreText();
			
						setEndingStart();
				}
				else if ( gcPP.strEndingState =="StoryED3Now" && gcPP.getIsTalking() )
				{
						goTwitterBoostBtn.SetActive( false );

						setEndingType(3);
			
						bEnding = true;
						
						TextChange.Instance.readEDPreText();

						setEndingStart();
				}
				else if ( gcPP.strEndingState == string.Empty && gcPP.iNowEND == 1 )
				{
						setGameDisplay();
				}
				else if( gcPP.iOpeningState == 1 )
				{
						setGameDisplay();
				}
				else
				{
						setOpeningDisplay();
				}


				// The bonus timer resumes only outside a talk scene. It is re-judged when the talk
				// ends.
				if ( PlayerPrefs.GetInt ( "PreBonusFlg" ) == 1 ||PlayerPrefs.GetFloat("BonusRemainTime")>0)
				{
						if (!gcPP.getIsTalking ()) {
								gcSm.remainBonusTimeJudge ();
						}
				}

				// The first character always counts as obtained, so gallery page 1 has at least
				// one entry.
				if( PlayerPrefs.GetInt( "CharaGet_1", 0 ) == 0 )
				{
						PlayerPrefs.SetInt( "CharaGet_1", 1 );
						PlayerPrefs.Save();
				}
				
				if( gcPP.getPPScreenStoryBallNow() )
				{
						screenStryBall();
				
				}

				// A player who already reviewed keeps the raised food limit across restarts.
				if( gcPP.iReview == 1 )
				{
						iFoodMaxNum = iFoodMaxNumReview;
				}

				// JustReview is set by callReview before leaving for the store. The reward popup
				// shows on the next launch and the flag is cleared so it shows once.
				if ( PlayerPrefs.GetInt( "JustReview" ) == 1)
				{
						gcPP.setJustReview( 0 );
						ctrlPopUpReviewGet( true );
				}

				// The room-switch button stays hidden until the first help has been read, and
				// after that only once the opening is done.
				if ( gcPP.iHelpState != 1 ) goNextRoomBtn.SetActive( false );
				else if(gcPP.iOpeningState ==1)
				{
					goNextRoomBtn.SetActive( true );
				}

		}

		private void	Update()
		{
				// The item timer does not run during talk scenes, so story time never consumes
				// boost time. The elapsed boost time is saved every frame and restored by
				// setItemUseOnMidway.
				if ( bItemUseFlg && ! gcPP.getIsTalking () ) {
						fItemUseTimer += Time.deltaTime;

						if ( fItemUseTimer <= fItemUseTime ) {
								gcPP.setPPItemRestTime ( fItemUseTimer );
						} else {
								setItemUseEnd ();
						}
				} else {
						// Without an active item, or while talking, the spawn interval is held at
						// the base time.
						fFoodInterval = fFoodAppearTime;
				}
		
				gcSm.bonusTimeNow();

				// Timed spawning needs a finished opening, a free slot, the food room, and the
				// one-time starter food already granted. Any other frame resets the timer, so time
				// spent elsewhere never counts toward the next spawn.
				if ( gcPP.iOpeningState ==1 &&listFoodAppear.Count < iFoodMaxNum && GamePropertyMng.iScreenNo == 2 &&	iFirstFoodGen == 1) {
						fFoodAppearTimer += Time.deltaTime;

						if ( fFoodInterval <= fFoodAppearTimer ) {
								fFoodAppearTimer = 0f;

								setAppearFood ();
						}
				} else {
						fFoodAppearTimer = 0f;
				}
		}

		private void textCSVRead( int LapNo)
		{
			// Each lap (round) has its own text table. Any lap number outside 1 to 3 falls back to
			// lap 1.
			if (LapNo == 1)
			{
				sText = MyCSVLoad.CSVLoad(taTextCSV1,false);
			}
			else if (LapNo == 2)
			{
				sText = MyCSVLoad.CSVLoad(taTextCSV2,false);
			}
			else if (LapNo == 3)
			{
				sText = MyCSVLoad.CSVLoad (taTextCSV3, false);
			}
			else
			{
				sText = MyCSVLoad.CSVLoad(taTextCSV1,false);
			}
	}

		/// <summary>
		/// On resume in the food room, food that would have spawned while paused is added at once.
		/// </summary>
		private void	OnApplicationPause( bool isPause )
		{
				if (isPause) {
						bPauseJudge = true;
				} else {
						if(	bPauseJudge	&& GamePropertyMng.iScreenNo == 2)
						{
							bPauseJudge = false;

							// Components are fetched again here rather than trusting the fields
							// cached at Awake.
							gcApp = GetComponent< AppMng >();
							gcPP = GetComponent< PPMng >();

							int iCalcFoodAppearNum = 0;
				
							string pre_gen_time = gcPP.getPPELastFoorAppearTime();

							// There is no catch-up without a stored spawn time, or at max level
							// where food no longer appears.
							if (pre_gen_time != null && pre_gen_time != string.Empty && gcPP.iNowlv < iMaxLv) {
						
									long pre_gen_time_2 = Convert.ToInt64 (pre_gen_time);
						
									long now_t = System.DateTime.Now.Ticks;

									// DateTime ticks are 100 ns, so dividing by TicksPerSecond
									// gives whole seconds. For example, 3,000,000,000 ticks gives
									// 300 s.
									long sub_time = (now_t - pre_gen_time_2) / TimeSpan.TicksPerSecond;
						
									// The count is elapsed seconds divided by the spawn interval.
									// For example, 300 s at a 30 s interval gives 10 pieces.
									iCalcFoodAppearNum = (int)(sub_time / fFoodAppearTime);
						
									// Caps the result so the room never holds more than
									// iFoodMaxNum. With max 20, 15 present and 10 computed, the
									// count becomes 10 - (15 + 10 - 20) = 5.
									if (iFoodMaxNum < iCalcFoodAppearNum + listFoodAppear.Count) {
											iCalcFoodAppearNum = iCalcFoodAppearNum - (listFoodAppear.Count + iCalcFoodAppearNum - iFoodMaxNum);
									} else if ( iCalcFoodAppearNum < 0){
										iCalcFoodAppearNum = 0;
									}
							}
				
							for (int i = 0; i < iCalcFoodAppearNum; i++) {

									setAppearFood ();
							}
						}
				}
		}

		/// <summary>
		/// The web view banner shows only for players who have already reviewed.
		/// </summary>
		public void reviewIconScreen()
		{
		if( gcPP.iReview == 1 )
		{

		WebViewManager.instance.setWebViewShowFlg( true );
		WebViewManager.instance.setShow();

	    }
		else{
	    WebViewManager.instance.setWebViewShowFlg( false );
	    WebViewManager.instance.setHide();

	    }

		}
		//===================================================================
		//1.Screen First
		//===================================================================
		private	void	firstScene()
		{
				// While an item is active the room BGM is not switched, so the item music keeps
				// playing. bScreenTransition records that the room changed during the boost.
				if( bItemUseFlg )
				{
						bScreenTransition = true;
				}
				else
				{
						setBgm( "story12" , true );
				}
				goPanel3.GetComponent< UIPanel >().alpha = 1f;
				iScreenNo	= 1;
				// The top wall sits lower in the character room than in the food room (-50 here,
				// 170 in nextScene). Random food Y positions are bounded by it.
				goWallTop.transform.localPosition = new Vector3( 0f,-50f,0f );
				
				goCombo.SetActive( false );
				goFirstRoomBtn.SetActive( false );
				// Food objects exist only in the food room. Their counts persist in prefs and are
				// rebuilt by startScreen2ApperFood.
				clearFood();
				DestroyObject( S_Header.goObj );
				// Header and footer are rebuilt because the food room uses a different header
				// prefab (HeaderNextScene).
				S_Header = new MyDataType.ObjHeaderType();
				DestroyObject( S_Footer.goObj );
				S_Footer = new MyDataType.ObjFooterType();

				createBg( 1 );
				setHeader( 1 );
				getNextLvExp();
				gcPP.getPPExp();
				setExpGuage();
				setItemUseOnMidway();
				// Coins are hidden rather than destroyed, so they reappear when the player returns
				// to the food room.
				changeMoney( false );

		setCharaPosData();
		createChara();
		TextChange.Instance.setSister();
		TextChange.Instance.changeSister(0);
		if( gcPP.getPPScreenStoryBallNow() )
		{
			goStoryBall.GetComponent< UISprite >().enabled = true;
			goStoryBall.GetComponent< BoxCollider >().enabled = true;
		}

		goNextRoomBtn.SetActive( true );

		bcTwitterBoostBtn.enabled = false;

		AudioManager.instance._SE_PlayVolume ("doa",1,false);

		if( goCMBall ) destroyCMBall();

		}
	

//===================================================================
//2.Screen Next
//===================================================================
public	void	nextScene()
{
		AudioManager.instance._VOICE_StopALL (false);

		if( bItemUseFlg )
		{
				bScreenTransition = false;
		}
			
		goPanel3.GetComponent< UIPanel >().alpha = 1f;
		iScreenNo = 2;
			createBg( 2 );
		startScreen2ApperFood();
			setBgm( "story11" , true );

		goWallTop.transform.localPosition = new Vector3( 0f, 170f , 0f );
		
		// The combo display appears only once at least one streak has been recorded.
		if ( PlayerPrefs.GetInt( "iSuccessionNum",0 ) > 0 ) { goCombo.SetActive( true ); setCombo();}
		
		if ( goTutoArrow )
		{
				Destroy (goTutoArrow);
				goTutoArrow = null;
				Resources.UnloadUnusedAssets ();
				goAllNoneActiveHalf.SetActive( false );
		}

		// The second help page opens automatically the first time the food room is entered.
		if( gcPP.iHelpState2 == 0)
		{
		WebViewManager.instance.setWebViewShowFlg( false );
		WebViewManager.instance.setHide();

			string[]	strArrArg 	= new string[1];
				strArrArg[0] = "Help";
				openPopUp( strArrArg );
		}

			// One-time starter food for a brand-new save: level 1, no exp, and no stored normal
			// food. The flag is saved immediately so a restart cannot grant it again.
			if ( gcPP.iNowlv == 1 && gcPP.iNowExp == 0 && gcPP.getPPFoodAppearNum( 1 ) <= 0 && 	iFirstFoodGen  == 0 )
			{
				PlayerPrefs.SetInt("FirstFoodGen",1);
				PlayerPrefs.Save();
				iFirstFoodGen = 1;

				// Ten normal foods plus one food of type 3.
				for ( int i = 0; i < 10; i++ ) { setAppearFood( 1 ); }
				setAppearFood( 3 );
			}
            
          
		DestroyObject( S_Header.goObj );
		S_Header = new MyDataType.ObjHeaderType();
		DestroyObject( S_Footer.goObj );
		S_Footer = new MyDataType.ObjFooterType();

		setHeader( 2 );

			gcPP.getPPHaveFood();
			updateFoodtext();
		goFirstRoomBtn.SetActive( true );
		changeMoney( true );

		gcSm.weCanSocial();
		
		// The character object lives only in the character room and is recreated by firstScene.
		if( S_ObjChara.goObj )
		{
		DestroyObject( S_ObjChara.goObj );
		S_ObjChara = new MyDataType.ObjCharaType();
		}

		if( gcPP.getPPScreenStoryBallNow() )
		{
				goStoryBall.GetComponent< UISprite >().enabled = false;
				goStoryBall.GetComponent< BoxCollider >().enabled = false;
		}
		if( goCMBall ) destroyCMBall();

		// Range(0,10) returns 0 to 9, so about a 1-in-10 chance of a video-reward ball, and only
		// when a rewarded movie is ready.
		int iRand = UnityEngine.Random.Range(0,10);
		if ( iRand == 1 && movieReward.isPreparedMovieReward (  ) ) screenCMBall();

		goNextRoomBtn.SetActive( false );

		TextChange.Instance.delSister();

		AudioManager.instance._SE_PlayVolume ("doa",1,false);
}

		/// <summary>
		/// Removes food and its particles from the scene. The stored appear counts in prefs are
		/// left untouched.
		/// </summary>
		private void	clearFood()
		{
				GameObject[] goArr = GameObject.FindGameObjectsWithTag( "Food" );
				foreach( GameObject goObj in goArr )
				{
						DestroyObject( goObj );
				}
				goArr = null;

				listFoodAppear = new List<MyDataType.ObjFoodType>();

				goArr = GameObject.FindGameObjectsWithTag( "FoodParticle" );
				foreach( GameObject goObj in goArr ) { DestroyObject( goObj ); }

				goArr = null;

				Resources.UnloadUnusedAssets();
		}

		private	void	clearMoney()
		{
			GameObject[] goArr =  GameObject.FindGameObjectsWithTag( "Money" );
			foreach( GameObject goObj in goArr )
			{
				DestroyObject( goObj );
			}
			goArr = null;

			Resources.UnloadUnusedAssets();
		}

		//通貨表示切替
		private	void	changeMoney( bool flg )
		{
				GameObject[] goArr =  GameObject.FindGameObjectsWithTag( "Money" );
				if( goArr != null )
				{
						foreach( GameObject goObj in goArr )
						{
								if( flg == true )
								{
										goObj.GetComponent< UISprite >().depth =10000;
										goObj.GetComponent< UISprite >().enabled = true;
								}
								else
								{
										goObj.GetComponent< UISprite >().depth =-1;
										goObj.GetComponent< UISprite >().enabled = false;
								}
						}					
				}	

				goArr = null;
		}

		//矢印配置
		public	void	screenArrow( int	tmpNo )
		{
				// The prefab name carries the arrow number, for example tutorialArrow1.
				goTutoArrow = MyMethod.setInstantiate(  strGameResPath + "tutorialArrow" + tmpNo.ToString() );

		
				switch( tmpNo )
				{
						case 1:
						MyMethod.setParrent ( ref goTutoArrow, ref goNextRoomBtn, Vector3.one, new Vector3( 0f, -101f, 0f ),"Under" );
						break;
			
						default:
						MyMethod.setParrent ( ref goTutoArrow, ref goNextRoomBtn, Vector3.one, Vector3.zero ,"Under");
						break;
				}
				// Showing the arrow once marks the tutorial as done, so endOPStory does not show
				// it again.
				PlayerPrefs.SetInt("isTutorailEnd", 1);
		}

		//起動時のアイテム配置
		public	void	startScreen2ApperFood()
		{
				// Does nothing outside the food room.
				if( iScreenNo == 2 )
				{					
						int	iFoodCreateNum	= 0;
						
						for(int iNo = 1; iNo <= 3; iNo++ )
						{
								iFoodCreateNum	= gcPP.getPPFoodAppearNum( iNo );
								if( iFoodCreateNum > 0 )
								{
										for( int iI = 0; iI < iFoodCreateNum; iI++ )
										{
												// The food id wraps to 1 instead of overflowing. Ids
												// are used by setFoodEat and addExp to find a piece
												// in the list.
												if( iListFoodNum < Int32.MaxValue ) { iListFoodNum += 1; }
												else { iListFoodNum = 1; }
												
												MyMethod.addListLastFood( ref listFoodAppear, iListFoodNum, iNo,strGameResPath + "Food/Food" + iNo.ToString()  );
												
												// X is taken from the room width. Y is taken between
												// the down and top walls.
												float fFoodX = UnityEngine.Random.Range( -248  , 248 ); 
												float fFoodY = UnityEngine.Random.Range( goWallDown.transform.localPosition.y, goWallTop.transform.localPosition.y ); 
												
												MyMethod.setParrent ( ref listFoodAppear,ref goPanel2, Vector3.one, new Vector3( fFoodX, fFoodY, 0f ) , "Under" );
										}
								}
						}

						int	iCalcFoodAppearNum = 0;

						string	pre_gen_time = gcPP.getPPELastFoorAppearTime();
				
						if( pre_gen_time != null && pre_gen_time != string.Empty && gcPP.iNowlv < iMaxLv && GamePropertyMng.iScreenNo == 2 )
						{
								
								long	pre_gen_time_2 = Convert.ToInt64(pre_gen_time);
								
								long	now_t = System.DateTime.Now.Ticks;
								
								long	sub_time = (now_t - Convert.ToInt64(pre_gen_time)) / TimeSpan.TicksPerSecond;
								
								iCalcFoodAppearNum = (int)(sub_time /fFoodAppearTime);
								
								// Same clamp as the pause handler: for example, max 20, 15 present
								// and 10 computed gives 5 added.
								if( iFoodMaxNum < iCalcFoodAppearNum + listFoodAppear.Count )
								{
										iCalcFoodAppearNum = iCalcFoodAppearNum - (listFoodAppear.Count + iCalcFoodAppearNum - iFoodMaxNum);
								}
								else if ( iCalcFoodAppearNum < 0 )
								{
									iCalcFoodAppearNum = 0;
								}
						}
				
						for( int i = 0; i < iCalcFoodAppearNum; i++ )
						{
								
								setAppearFood();
						}								
				}
		}

		//ストーリーボール配置
		public	void	screenStryBall()
		{
				goStoryBall	= MyMethod.setInstantiate(  strGameResPath + "StoryBall" );
				
				float	fFoodX = UnityEngine.Random.Range( -270f  , 270f ); 
				float	fFoodY = UnityEngine.Random.Range( -260f , 100f );
		
				MyMethod.setParrent ( ref goStoryBall, ref goPanel2, Vector3.one, new Vector3( fFoodX, fFoodY, 0f ) , "Under" );
				// Depth is the negated Y, so items lower on screen draw in front. For example, y =
				// -100 gives depth 100.
				goStoryBall.GetComponent< UISprite >().depth = Mathf.RoundToInt(goStoryBall.transform.localPosition.y * -1f);

				goStoryBall.GetComponent<BtnMng>().strArrArg= new string[]{gcPP.iNowlv.ToString(),gcPP.getGameLaps().ToString()};

				gcPP.setPPNowLvScreenBall(true);

			gcPP.setPPScreenStoryBallNow(true);
			// Text tables are loaded here because the popup reached from the ball needs them.
			textCSVRead(gcPP.getPPNowRound());
			sTextLvUp = MyCSVLoad.CSVLoad(taTextCSVLvUp,false);
			
		}

		//ストーリーボールゲット
		public	void	getStoryBall( string[] str )
		{
				setOneShot( "item" );

				int	iNowLv		= int.Parse( str[0] );
				int	iGameLap	= int.Parse( str[1] );

				gcPP.setPPGetStoryBall( iNowLv, iGameLap );
				gcPP.setPPScreenStoryBallNow( false );

			ctrlPopUpItemGet(iNowLv,iGameLap);

				goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgBlack");
				MyMethod.setParrent( ref goPopUpBgBlack , ref goPanel4, Vector3.one,Vector3.zero ,"None");

				DestroyObject( goStoryBall );
				goStoryBall = null;

				Resources.UnloadUnusedAssets();
		}

		//ストーリーボールゲット演出パス

	public	void	getStoryBall2( string[] str )
	{
		
		int	iNowLv		= int.Parse( str[0] );
		int	iGameLap	= int.Parse( str[1] );

		ctrlPopUpItemGet(iNowLv,iGameLap);
	}

		//CMスクリーン
		public	void	screenCMBall()
		{
				// At most one ball exists. A second call while one is on screen does nothing.
				if( !goCMBall )
				{
					AudioManager.instance._SE_PlayVolume( "cm", 1, false );

						goCMBall	= MyMethod.setInstantiate(  strGameResPath + "CMBall" );
						
						float	fFoodX = UnityEngine.Random.Range( -270f  , 270f ); 
						float	fFoodY = UnityEngine.Random.Range( -260f , 100f );

						MyMethod.setParrent ( ref goCMBall, ref goPanel2, Vector3.one, new Vector3( fFoodX, fFoodY, 0f ) , "Under" );

				}
		}


		//CMスクリーン押した時
		public	void	getCMBall()
		{
				AudioManager.instance._VOICE_StopALL(false);

				ctrlPopUpCMBallGet( true );

				destroyCMBall();
		}

		//CMスクリーンの破壊
		private	void	destroyCMBall()
		{
				DestroyObject( goCMBall );
				goCMBall = null;

				Resources.UnloadUnusedAssets();
		}


		//======================
		//Common
		//======================
		public	void	setBgm( string strBgmName = "", bool loopFlg = true )
		{
				AudioManager.instance._Audio_StopALL ();
				AudioManager.instance._Audio_DestroyALL();

				Resources.UnloadUnusedAssets();

			AudioManager.instance._BGM_SetData (strBgmName,false, AudioManager.instance.getBGMVol(), true);
				AudioManager.instance._BGM_Play (strBgmName);
		}

		public	void	setOneShot( string	strSEName )
		{
				AudioManager.instance._SE_PlayVolume( strSEName, AudioManager.instance.getSEVol(),false );
		}

		//======================
		//Opening
		//======================
		//OpeningDisplay
		public	void	setOpeningDisplay()
		{
				// Opening replayed from the gallery. The gallery index is hidden after 2 s, and a
				// black cover fades out after a 2 s delay and is destroyed at 5 s.
				if( goPopUpGalleryIndex )
				{
						bOPinGallery = true;
						Invoke ("hideGalleryIndex",2.0f);
						
						if( goCMBall )
						{
								Destroy( goCMBall );
								goCMBall = null;
						}
						
						if( goBg ) goBg.SetActive(false);
						
						GameObject goObjBlack = MyMethod.setInstantiate (strCommonResPath + "Black");
						MyMethod.setParrent(ref goObjBlack,ref goPanel5,Vector3.one,Vector3.zero,"Under");
						TweenAlpha.Begin( goObjBlack, 1f, 0f );
						goObjBlack.GetComponent< TweenAlpha >().delay = 2f;
						
						Destroy( goObjBlack, 5f );
						goObjBlack = null;

				}
				// Watching the opening unlocks its first gallery entry.
				PlayerPrefs.SetInt("Gal1_0",1);

		
				WebViewManager.instance.setWebViewShowFlg( false );
				WebViewManager.instance.setHide();

				goPanel3.SetActive( true );
				goPanel4.SetActive( true );

				goTwitterBoostBtn.SetActive( false );

				goNextRoomBtn.SetActive( false );
				goOPEDBg	= MyMethod.setInstantiate(  strOpeningResPath + "OPEDBg" );
				MyMethod.setParrent ( ref goOPEDBg, ref goPanel5, Vector3.one, Vector3.zero ,"Under" );
				goOpening	= MyMethod.setInstantiate(  strOpeningResPath + "OPening" );
				MyMethod.setParrent ( ref goOpening, ref goPanel5, Vector3.one, Vector3.zero ,"Under" );
				// ページを跨いで残るタップボタン
				goOPTap	= MyMethod.setInstantiate(  strOpeningResPath + "OPTap" );
				MyMethod.setParrent ( ref goOPTap, ref goPanel5, Vector3.one, Vector3.zero ,"Under" );
				bmOPTap	= goOPTap.GetComponent< BtnMng >();
				twsOPTap	= goOPTap.GetComponent< TweenScale >();
		}

		private void hideGalleryIndex(){
		if(goPopUpBgBlack) goPopUpBgBlack.SetActive( false );
		if( goPopUpGalleryIndex ) goPopUpGalleryIndex.SetActive( false );
		}
		/// <summary>
		/// Ends an opening watched from the gallery and brings the gallery index back.
		/// </summary>
		public void endGalleryOp()
		{

				setBgm( "story12" , true );
				bOPinGallery = false;

				goPopUpBgBlack.SetActive( true );
				goPopUpGalleryIndex.SetActive( true );
				
				if( goBg ) goBg.SetActive(true);

				DestroyObject( goOpening );
				goOpening = null;
		}

		//======================
		//Opening
		//======================
		//delOpening
		public void delOpening()
				{
				DestroyObject( goOpening );
				goOpening = null;
		}

		public	void	setObjOpening( string strNum )
		{
				goOpening	= MyMethod.setInstantiate(  strOpeningResPath + "OP" + strNum );
				MyMethod.setParrent ( ref goOpening, ref goPanel5, Vector3.one, Vector3.zero ,"Under" );
		}

		//Next
		public	void	setOpNext( string[] strArrArg )
		{
			goOPTap.GetComponent< AudioSource >().PlayOneShot( goOPTap.GetComponent< AudioSource >().clip );
			twsOPTap.ResetToBeginning();
			twsOPTap.Play();
		startFadeInOut ();
		StartCoroutine( "scOpNext",strArrArg[0]);
		}

	/// <summary>
	/// The 1.1 s wait lets the tap fade play before the scene changes.
	/// </summary>
	private	IEnumerator	scOpNext( string strNextNum )
	{
		yield return new WaitForSeconds(1.1f);

		Destroy( goOpening );
		goOpening = null;
		// Moving past the last opening page (iOpeningNum) tears down the opening UI and enters the
		// game. Otherwise the next page loads and the tap button is pointed at the page after it.
		if( iOpeningNum < Int32.Parse( strNextNum )) 
		{
			DestroyObject( goOPEDBg );
			DestroyObject( goOPTap );
		goOPEDBg = null;
		goOPTap = null;
		bmOPTap = null;
		twsOPTap = null;
			
			Resources.UnloadUnusedAssets();
		setGameDisplay();
		}
		else
		{
			Resources.UnloadUnusedAssets();
		setObjOpening( strNextNum );
		// The tap button always carries the number of the next page to show.
		bmOPTap.strArrArg[0] = (Int32.Parse( strNextNum) + 1 ).ToString();
		MyMethod.setLocalScale ( ref goOPTap, Vector3.one);
		twsOPTap.enabled = false;
		twsOPTap.ResetToBeginning();
		}


	}

		public	void	endOPStory()
		{
			Resources.UnloadUnusedAssets();
			setGameDisplay();
		
		WebViewManager.instance.setWebViewShowFlg( true );
		WebViewManager.instance.setShow();

		if ( !gcPP.isTutorailEnd() ) { screenArrow( 1 ); }

		if( gcPP.iHelpState == 0 )
{
			string[]	strArrArg 	= new string[1];
				strArrArg[0] = "Help";
				openPopUp( strArrArg );
		}
}

		//======================
		//Game
		//======================
		//GameDisplay
		public	void	setGameDisplay()
		{
		// The web view stays hidden during talk scenes.
		if( !gcPP.getIsTalking() )
		{
		WebViewManager.instance.setWebViewShowFlg( true );
		WebViewManager.instance.setShow();

		}

		// Reaching this point records the opening as done, so later launches go straight to the
		// game.
		gcPP.setPPOpeningState();

		setCharaPosData();

		createBg();
		createChara();
		setHeader( 1 );
		getNextLvExp();
		gcPP.getPPExp();
		setExpGuage();
		setFoodSpec();
		
		fFoodInterval = fFoodAppearTime;

		setItemUseOnMidway();
		TextChange.Instance.setSister();
		TextChange.Instance.readSisterText();
		// New-save bonus: 200 coins and 5 food. It matches the same condition nextScene uses for
		// the starter food.
		if ( gcPP.iNowlv == 1 && gcPP.iNowExp == 0 && gcPP.getPPFoodAppearNum( 1 ) <= 0)
		{
			gcPP.setPPAddMoneyPlus(200);
			
			gcPP.setPPHaveFood( 5 );
			// The header and footer were built before the bonus, so they show it now.
			updateMoneytext();
			updateHaveFoodNo();
		}
		
		// When resuming into a talk, header and footer exist but stay hidden until
		// changeEvolPart(true).
		if( gcPP.getIsTalking() )
		{
				S_Footer.goObj.SetActive( false );
				S_Header.goObj.SetActive( false );
		}
		else
		{
				S_Footer.S_Food.goObj.GetComponent< BoxCollider >().enabled	= true;
				changeFotterCollider(true);
		}

		if( goItemUseBg && !gcPP.getIsTalking() )
		{
				goItemUseBg.SetActive(true);
		}
}

		/// <summary>
		/// Resumes a boost interrupted by leaving the app. bItemUseFlg is set first so setItemUse
		/// does not charge again, and the "0" argument keeps it from closing the shop popup.
		/// </summary>
		public	void	setItemUseOnMidway()
		{
				fItemUseTimer = gcPP.getPPItemRestTime();
		
				string[] strArrArg = new string[1];
		
				if ( 0 < fItemUseTimer ) { bItemUseFlg = true; strArrArg [0] = "0"; setItemUse ( strArrArg ); }
		}

		public	void	setExpGuage()
		{
				// The text shows the exp still needed, and the fill shows the remaining share. For
				// example, need 100 and have 30 gives "70/100" and fill 0.7.
				S_Header.S_Status.uilExpText.text = (iNeedExpNextLv - gcPP.iNowExp).ToString () + "/" + iNeedExpNextLv.ToString();
				float fExpPer = (float)gcPP.iNowExp / (float)iNeedExpNextLv;

				S_Header.S_Status.uisExp.fillAmount = 1 - fExpPer;
		}

		/// <summary>
		/// Enables or disables the footer buttons, the wall ad included, all at once. The food
		/// button is handled separately.
		/// </summary>
		public void changeFotterCollider ( bool OnOff )
		{
		S_Footer.S_Item.goObj.GetComponent<BoxCollider> ().enabled = OnOff;
		S_Footer.S_Gallery.goObj.GetComponent<BoxCollider> ().enabled = OnOff;
		S_Footer.S_Setting.goObj.GetComponent<BoxCollider> ().enabled = OnOff;
		GameObject objTmp;
		objTmp = S_Footer.goObj.transform.FindChild("wallAd").gameObject;
		objTmp.GetComponent<BoxCollider> ().enabled = OnOff;
		}

		/// <summary>
		/// Type 1 builds the character-room header and footer, creating them once and reactivating
		/// them afterwards. Any other type instantiates the food-room header.
		/// </summary>
		public	void	setHeader( int iHeaderType )
		{
				if( iHeaderType == 1 )
				{
						if( ! S_Header.goObj ) 
						{
								S_Header.goObj	= MyMethod.setInstantiate(  strGameResPath + "Header" );
								MyMethod.setParrent ( ref S_Header.goObj, ref goPanel3, "Top" );
								S_Header.S_Help.goObj = S_Header.goObj.transform.FindChild( "Help" ).gameObject;
								S_Header.S_Review.goObj = S_Header.goObj.transform.FindChild( "Review" ).gameObject;
								S_Header.S_Status.goObj = S_Header.goObj.transform.FindChild( "Status" ).gameObject;
						}
						else
						{
								S_Header.goObj.SetActive( true );
						}

						if( ! S_Footer.goObj ) 
						{
								S_Footer.goObj	= MyMethod.setInstantiate(  strGameResPath + "Footer" );
								MyMethod.setParrent ( ref S_Footer.goObj, ref goPanel3, "Under" );
						}
						else
						{
								S_Footer.goObj.SetActive( true );
						}

						S_Footer.S_Item.goObj	= S_Footer.goObj.transform.FindChild( "Item" ).gameObject;
						S_Footer.S_Gallery.goObj= S_Footer.goObj.transform.FindChild( "Gallery" ).gameObject;
						S_Footer.S_Setting.goObj= S_Footer.goObj.transform.FindChild( "Setting" ).gameObject;
						
						S_Footer.S_Food.goObj	= S_Footer.goObj.transform.FindChild( "Food" ).gameObject;
						S_Footer.S_HaveFoodNo.goObj	= S_Footer.goObj.transform.FindChild( "Food/HaveFoodNo" ).gameObject;
						goLvUpText = S_Footer.goObj.transform.FindChild( "PopUPText" ).gameObject;
						uilLvUpText = goLvUpText.transform.FindChild( "textLabel" ).gameObject.GetComponent<UILabel>();
						goLvUpText.SetActive( false );
						
						goFoodEffect = S_Footer.S_Food.goObj.transform.FindChild( "TwnFood" ).gameObject;
		
						gcPP.getPPHaveFood();
						S_Footer.S_HaveFoodNo.goObj.GetComponent< UILabel >().text = gcPP.iHaveFood.ToString();
						
						// A grey tint marks the food button when the player has no food.
						if( gcPP.iHaveFood <= 0 )
						{
							S_Footer.S_Food.goObj.GetComponent< UISprite >().color = new Color32( 70,70,70,255 );
						}
						
						
						getFooterBtnProperty( ref S_Footer.S_Item );
						getFooterBtnProperty( ref S_Footer.S_Gallery );
						getHeaderBtnProperty( ref S_Header.S_Help );
						getHeaderBtnProperty( ref S_Header.S_Review );
						getFooterBtnProperty( ref S_Footer.S_Setting );
			
						getHeaderStatusProperty( ref S_Header.S_Status );
						setStatusLvImg();
						// After the game is cleared the item button stays disabled.
						if ( bEndingEnd ) { S_Footer.S_Item.goObj.GetComponent< BoxCollider >().enabled	= false; }
						goTwitterBoostBtn.SetActive( true );
						goNextRoomBtn.SetActive( true );
						uisTwitterBoostBtn.enabled = false;
						gcSm.uilNextTimeLabel.enabled = false;
						setExpMark();
				}
				else
				{
						S_Header.goObj	= MyMethod.setInstantiate(  strGameResPath + "HeaderNextScene" );
						MyMethod.setParrent ( ref S_Header.goObj, ref goPanel3, "Top" );
						
						goTwitterBoostBtn.SetActive( true );
						uisTwitterBoostBtn.enabled = true;
						gcSm.uilNextTimeLabel.enabled = true;
						S_Header.S_Status.goObj = S_Header.goObj.transform.FindChild( "Status" ).gameObject;
						S_Header.S_Status.goMoneyText = S_Header.S_Status.goObj.transform.FindChild( "NextMoneyNo" ).gameObject;
						S_Header.S_Status.goStockMobNo = S_Header.S_Status.goObj.transform.FindChild( "NextStockMobNo" ).gameObject;
						S_Header.S_Status.uilMoneyText	= S_Header.S_Status.goMoneyText.GetComponent< UILabel >();
						S_Header.S_Status.uilMoneyText.text = gcPP.iHaveMoney.ToString();
						
						S_Header.S_Status.uilStockMobNo	= S_Header.S_Status.goStockMobNo.GetComponent< UILabel >();
						S_Header.S_Status.uilStockMobNo.text = gcPP.iHaveFood.ToString();

						goFoodIcon	= S_Header.S_Status.goObj.transform.FindChild( "Stock" ).gameObject;
						goCoinIcon = S_Header.S_Status.goObj.transform.FindChild( "Money" ).gameObject;

						twsFoodIcon	= goFoodIcon.GetComponent< TweenScale >();
						twsCoinIcon = goCoinIcon.GetComponent< TweenScale >();

						uisFoodIcon = goFoodIcon.GetComponent< UISprite >();
						uisCoinIcon = goCoinIcon.GetComponent< UISprite >();
						
						changeTwitterBtn();
				}
		}

		public void setFoodObjCollider ( bool flg )
		{
		S_Footer.S_Food.goObj.GetComponent< BoxCollider >().enabled	= flg;
		}

		public	void	updateHaveFoodNo()
		{
				S_Footer.S_HaveFoodNo.goObj.GetComponent< UILabel >().text = gcPP.iHaveFood.ToString();
		}

		public	void	foodEffect()
		{
				GameObject goFoodEffectTmp = (GameObject)Instantiate( goFoodEffect );
				MyMethod.setParrent(ref goFoodEffectTmp, ref S_Footer.S_Food.goObj, "Under");
				goFoodEffectTmp.SetActive( true );
		goFoodEffectTmp = null;
		}

		/// <summary>
		/// The boost button is greyed while an item is active.
		/// </summary>
		private	void	changeTwitterBtn()
		{
				if( bItemUseFlg )
				{
						uisTwitterBoostBtn.color = new Color32( 100,100,100,255 );
				}
				else
				{
						uisTwitterBoostBtn.color = new Color32( 255,255,255,255 );
				}
		}

		public	void	getHeaderBtnProperty( ref MyDataType.ObjHeaderBtn S_HBtn )
		{
				S_HBtn.bmObj		= S_HBtn.goObj.GetComponent< BtnMng >();
				S_HBtn.twsObj	= S_HBtn.goObj.GetComponent< TweenScale >();
		}

		public	void	getFooterBtnProperty( ref MyDataType.ObjFooterBtn S_FBtn )
		{
				S_FBtn.bmObj		= S_FBtn.goObj.GetComponent< BtnMng >();
				S_FBtn.twsObj	= S_FBtn.goObj.GetComponent< TweenScale >();
		}

		public	void	getHeaderStatusProperty( ref MyDataType.ObjHeaderStatus S_HStatus )
		{
				S_HStatus.goExp						= S_HStatus.goObj.transform.FindChild( "Exp" ).gameObject;
				S_HStatus.goExpText				= S_HStatus.goObj.transform.FindChild( "ExpTxt" ).gameObject;
				S_HStatus.goLv					= S_HStatus.goObj.transform.FindChild( "Lv" ).gameObject;
				S_HStatus.goMoneyText				= S_HStatus.goObj.transform.FindChild( "MoneyTxt" ).gameObject;
				S_HStatus.goBar1					= S_HStatus.goObj.transform.FindChild( "Bar1" ).gameObject;
			S_HStatus.goBar2 = S_HStatus.goObj.transform.FindChild("Bar2").gameObject;
			
			S_HStatus.goBar3 = S_HStatus.goObj.transform.FindChild("Bar3").gameObject;
			
			S_HStatus.uisExp					= S_HStatus.goExp.GetComponent< UISprite >();
				S_HStatus.uilExpText				= S_HStatus.goExpText.GetComponent< UILabel >();
				S_HStatus.uisLv					= S_HStatus.goLv.GetComponent< UISprite >();
				S_HStatus.uilMoneyText			= S_HStatus.goMoneyText.GetComponent< UILabel >();
				S_HStatus.uilMoneyText.text		= gcPP.iHaveMoney.ToString();
		}
	


	public	void	setStatusLvImg()
		{
					// The level is zero-padded to two digits. For example, level 3 gives
					// levelnumber03.
					S_Header.S_Status.uisLv.spriteName = "levelnumber" + gcPP.iNowlv.ToString("00");
		}

		public	void	updateHaveMoney( int	iMoney )
		{
				gcPP.setPPHaveMoney( iMoney );
				updateMoneytext();
		}

		public	void	updateMoneytext()
		{
				S_Header.S_Status.uilMoneyText.text = gcPP.iHaveMoney.ToString();
		}
		
		public	void	getCoinSound()
		{
		AudioManager.instance._SE_PlayVolume( "coin", 0.75f, false );
		updateMoneytext();
		}

		public	void	updateFoodtext()
		{
				S_Header.S_Status.uilStockMobNo.text = gcPP.iHaveFood.ToString();
		}

		//======================
		//BG
		//======================
		public	void	createBg( int iBgNo = 0 )
		{
				if( goBg != null ) { DestroyObject( goBg ); goBg = null; }
				if( goNextBg != null ) { DestroyObject( goNextBg ); goNextBg = null; }
				Resources.UnloadUnusedAssets();

				if( iBgNo == 2 )
				{
						if( ! bItemUseFlg ) setBgm( "story11" , true );

						goNextBg	= MyMethod.setInstantiate(  strGameResPath + "Bg/BgSecond" );
						MyMethod.setParrent ( ref goNextBg, ref goPanel1, Vector3.one, Vector3.zero, "Middle" );
				}
				else
				{
						// The first call after a fresh save only sets the flag and leaves the
						// current BGM running. Every later call restarts story12.
						if( PlayerPrefs.GetInt("BGMChange" ,0 ) == 1) setBgm( "story12" , true );
						else PlayerPrefs.SetInt("BGMChange",1);
						goBg	= MyMethod.setInstantiate(  strGameResPath + "Bg/BgFirst" );
						MyMethod.setParrent ( ref goBg, ref goPanel1, Vector3.one, Vector3.zero, "Middle" );
				}
		}

		//======================
		//Chara
		//======================
		public void createChara()
		{
				if( S_ObjChara.goObj )
				{
						DestroyObject( S_ObjChara.goObj );
						S_ObjChara.goObj = null;
						S_ObjChara = new MyDataType.ObjCharaType();
						gcChara = null;
						Resources.UnloadUnusedAssets();
				}

			// The level just before max uses a different character prefab (suffix _2) when the
			// true-end flag is set.
			if (gcPP.iNowlv == iMaxLv-1 && getTrueEndFlg())
			{
				S_ObjChara.goObj = MyMethod.setInstantiate(strGameResPath + "Chara/Chara" + gcPP.iNowlv.ToString()+"_2");
			}
			else
			{
				S_ObjChara.goObj = MyMethod.setInstantiate(strGameResPath + "Chara/Chara" + gcPP.iNowlv.ToString());
			}
		MyMethod.setParrent ( ref S_ObjChara.goObj, ref goPanel2, Vector3.one, Vector3.zero ,"Under" );

		gcChara = S_ObjChara.goObj.GetComponent< CharaCtrl >();
		}

		public	void	testDestroy()
		{
				DestroyObject( S_ObjChara.goObj );
				S_ObjChara.goObj = null;
				S_ObjChara = new MyDataType.ObjCharaType();
				Resources.UnloadUnusedAssets();
		}

		public	void	setCharaProperty( ref MyDataType.ObjCharaType S_ObjChara )
		{
				S_ObjChara.CharaScript				= S_ObjChara.goObj.GetComponent< CharaCtrl >();
				S_ObjChara.twpObj					= S_ObjChara.goObj.GetComponent< TweenPosition >();
				S_ObjChara.goObjImgChara			= S_ObjChara.goObj.transform.FindChild( "ImgChara" ).gameObject;
				S_ObjChara.bcObjImgChara			= S_ObjChara.goObjImgChara.GetComponent< BoxCollider >();
				S_ObjChara.twpObjImgChara			= S_ObjChara.goObjImgChara.GetComponent< TweenPosition >();
				S_ObjChara.uisObjImgChara			= S_ObjChara.goObjImgChara.GetComponent< UISprite >();
				S_ObjChara.uisaObjImgChara			= S_ObjChara.goObjImgChara.GetComponent< UISpriteAnimation >();
				S_ObjChara.goObjImgEat				= S_ObjChara.goObj.transform.FindChild( "ImgEat" ).gameObject;
				S_ObjChara.goObjImgSerif			= S_ObjChara.goObj.transform.FindChild( "ImgSerif" ).gameObject;
				S_ObjChara.uisObjImgSerif			= S_ObjChara.goObjImgSerif.GetComponent< UISprite >();
		}
		
		/// <summary>
		/// Spawns one random food. Rates switch to the item table while the fever item is active.
		/// </summary>
		public	void	setAppearFood()
		{
				int iFoodN;
				int iFoodR;
				int iFoodSR;

				if( bFoodFeaverFlg )
				{
						iFoodN = iFoodNRateItem;
						iFoodR = iFoodRRateItem;
						iFoodSR = iFoodSRRateItem;
				}
				else
				{
						iFoodN = iFoodNRate;
						iFoodR = iFoodRRate;
						iFoodSR = iFoodSRRate;
				}

				int	iRateSum =  iFoodN + iFoodR + iFoodSR;
				int iRandMax	= iRateSum;
				// Integer Range excludes its upper bound, hence the +1: the roll is 1..sum. With
				// rates N=70, R=25, SR=5, rolls 1-5 give type 3, 6-30 give type 2 and 31-100 give
				// type 1.
				int	iFoodTypeRand = UnityEngine.Random.Range( 1, iRandMax + 1 );
		
		if( iListFoodNum < Int32.MaxValue ) { iListFoodNum += 1; }
		else { iListFoodNum = 1; }

		if ( iFoodTypeRand <= iFoodSR ) {
						MyMethod.addListLastFood ( ref listFoodAppear, 
												iListFoodNum, 
												3, 
												strGameResPath + "Food/Food3" );
				
						gcPP.setPPAddFoodAppearNum ( 3 );
		} else if ( iFoodTypeRand <= iFoodSR + iFoodR ) {
						MyMethod.addListLastFood ( ref listFoodAppear, 
												iListFoodNum, 
												2, 
												strGameResPath + "Food/Food2" );
			
						gcPP.setPPAddFoodAppearNum ( 2 );
		} else {
						MyMethod.addListLastFood ( ref listFoodAppear, 
												iListFoodNum, 
												1, 
												strGameResPath + "Food/Food1" );
						gcPP.setPPAddFoodAppearNum ( 1 );
		}

		float fFoodX = UnityEngine.Random.Range ( -248 , 248 ); 
				// Random food keeps at least 100 units above the lower wall.
				float fFoodY = UnityEngine.Random.Range ( goWallDown.transform.localPosition.y + 100, 
														goWallTop.transform.localPosition.y ); 
				
				MyMethod.setParrent ( ref listFoodAppear, ref goPanel2, Vector3.one, new Vector3 ( fFoodX, fFoodY, 0f ) , "Under" );
				
				// The spawn time is saved as a tick string. The pause handler and
				// startScreen2ApperFood read it back to compute missed spawns.
				long now_t = System.DateTime.Now.Ticks;
				
				gcPP.setPPLastFoorAppearTime( now_t.ToString() );

		}

		/// <summary>
		/// Spawns a food of a fixed type. Any value other than 2 or 3 gives type 1.
		/// </summary>
		public void setAppearFood( int iFoodType )
		{

		if( iListFoodNum < Int32.MaxValue ) { iListFoodNum += 1; }
		else { iListFoodNum = 1; }

		if ( iFoodType == 3 ) {
				MyMethod.addListLastFood ( ref listFoodAppear, 
												iListFoodNum, 
												3, 
												strGameResPath + "Food/Food3" );
				
				gcPP.setPPAddFoodAppearNum ( 3 );
		} else if ( iFoodType == 2 ) {
				MyMethod.addListLastFood ( ref listFoodAppear, 
												iListFoodNum, 
												2, 
												strGameResPath + "Food/Food2" );
			
				gcPP.setPPAddFoodAppearNum ( 2 );
		} else {
				MyMethod.addListLastFood ( ref listFoodAppear, 
												iListFoodNum, 
												1, 
												strGameResPath + "Food/Food1" );
				gcPP.setPPAddFoodAppearNum ( 1 );
		}

		float fFoodX = UnityEngine.Random.Range ( -248 , 248 ); 
				float fFoodY = UnityEngine.Random.Range ( goWallDown.transform.localPosition.y + 100, 
														goWallTop.transform.localPosition.y ); 
				
				MyMethod.setParrent ( ref listFoodAppear, ref goPanel2, Vector3.one, new Vector3 ( fFoodX, fFoodY, 0f ) , "Under" );
				
				long now_t = System.DateTime.Now.Ticks;
				gcPP.setPPLastFoorAppearTime( now_t.ToString() );


		}

		public	void	setFoodEat( string[]	strArrArg )
		{
		// The id in the first argument is resolved to a list index before the food is told it was
		// tapped.
		listFoodAppear[ MyMethod.getFoodTargetNum( ref listFoodAppear,Int32.Parse( strArrArg[0] ) ) ].goObj.SendMessage( "setTapStart");
				S_ObjChara.goObj.SendMessage( "setFoodEatMove", strArrArg );
		}

	/// <summary>
	/// The number of coins depends on the food type: 1, 3 or 5, each 0.1 s apart. An unknown type
	/// leaves the array empty and Int32.Parse would throw.
	/// </summary>
	public	void 	createMoney( int	iFoodType, Vector3	v3Pos )
	{
		v3MoneyPos = v3Pos;
		String[] strArrTmp = new string[2];
		switch( iFoodType)
		{
			case 1:
				strArrTmp[0] = "1";
				strArrTmp[1] = "0.1";
			break;

			case 2:
			strArrTmp[0] = "3";
				strArrTmp[1] = "0.1";
			break;

			case 3:
			 strArrTmp[0] = "5";
				strArrTmp[1] = "0.1";
			break;
		}

		StartCoroutine( "scCreateMoney", strArrTmp );
	}

	/// <summary>
	/// The first coin appears at once and the remaining count - 1 follow at the interval. For
	/// example, 5 coins finish after 0.4 s.
	/// </summary>
	private	IEnumerator	scCreateMoney( String[] strArrArg)
	{
		yield return new WaitForSeconds( 0f );
		int	iMoneyNum = Int32.Parse( strArrArg[0] );
		float	fInterval = float.Parse(strArrArg[1]);

		genCon();

		if( 1 < iMoneyNum )
		{
			for(int i = 0; i < iMoneyNum-1; i++)
			{
				yield return new WaitForSeconds( fInterval );
				genCon();
			}
		}

	}

	public	void	genCon()
	{
		goTmp = MyMethod.setInstantiate(strGameResPath + "Money");
		MyMethod.setParrent(ref goTmp,ref goPanel2 ,new Vector3(1.3f,1.3f,1.3f), v3MoneyPos, "Under");
		goTmp = null;
	}

		/// <summary>
		/// Column 1 of fArrFoodSpec holds the exp of each food type. An active item doubles it.
		/// </summary>
		public	void	addExp( int	iFoodType )
		{
				int iExp = (int)fArrFoodSpec[ iFoodType, 1 ];

				if ( bItemUseFlg )
				{
						iExp = iExp * 2;
				}

				gcPP.setPPAddExp( iExp );
				setExpGuage();
		
				// Level-up. Input is locked and every popup is closed first so nothing can open
				// during the animation.
				if( iNeedExpNextLv <= gcPP.iNowExp )
				{
						//食べ物ゲットボタン切る。
						S_Footer.S_Food.goObj.GetComponent< BoxCollider >().enabled	= false;
						changeFotterCollider( false );


            closePopUpCMBall();
						goAllNoneActive.SetActive( true );
						
						bLvUp = true;

						AudioManager.instance._VOICE_StopALL(false);

					if( goItemUseBg )
					{
					goItemUseBg.SetActive(false);
					}

						gcPP.setGalleryInfo();
						
		closePopUp( new string[]{"Review"} );
		closePopUp( new string[]{"Item"} );
		closePopUp( new string[]{"Gallery"} );
		closePopUp( new string[]{"Setting"} );
		closePopUp( new string[]{"GalleryIndex"} );
		
		WebViewManager.instance.setWebViewShowFlg( false );
		WebViewManager.instance.setHide();

					// Foods queued to be eaten are released back to normal state, and the queue is
					// cleared.
					for ( int	iI =0; iI<listFoodEat.Count; iI++) listFoodAppear[ MyMethod.getFoodTargetNum( ref listFoodAppear,Int32.Parse( listFoodEat[iI] ) ) ].goObj.SendMessage( "setTapReset");
					listFoodEat = new List< String >();
						
						// The talk flag is not written from gallery playback, so replays do not
						// change the saved story progress.
						if( ! bGalleryOn ) 	PlayerPrefs.SetInt ("isTalking",1);

						// The next character is recorded as obtained before the animation, so its
						// gallery entry unlocks even if the app quits midway.
						gcPP.setPPCharaGet (gcPP.iNowlv + 1);
			
						//最終進化時
						if( ! bEndingEnd && gcPP.iNowlv == iMaxLv - 1 ) 
						{
							// Marker for a finished final evolution. Start uses it to resume into
							// the ending.
							PlayerPrefs.SetInt("iEndingType",9999);

								bEnding = true;

								goLvUpBeforeBg = MyMethod.setInstantiate(  strGameResPath + "LvUpBeforeBg" );
								MyMethod.setParrent ( ref goLvUpBeforeBg,ref goPanel2, Vector3.one, Vector3.zero ,"Under" );

							S_ObjChara.twpObj.enabled = false;
								S_ObjChara.twpObjImgChara.enabled = false;
								S_ObjChara.uisaObjImgChara.enabled = false;
								S_ObjChara.bcObjImgChara.enabled = false;
								S_ObjChara.goObjImgEat.SetActive( false );
								S_ObjChara.goObjImgSerif.SetActive( false );
						
								S_ObjChara.uisObjImgChara.spriteName = "chara" + gcPP.iNowlv.ToString("00") + "_0";
								S_ObjChara.uisObjImgChara.depth = 20002;
								
								goPanel3.SetActive( false );
								goPanel4.SetActive( false );
						
								S_ObjChara.twpObj.from = S_ObjChara.goObj.transform.localPosition;
						
						// On screens with a scale offset the target Y is shifted by
						// fScalableDiffPos.
						if( 0f < MyNgui.Scalable.fScalableDiffPos )
						{
							S_ObjChara.twpObj.to =new Vector3( arrS_CPDT[gcPP.iNowlv - 1].v3LvUpPos.x,
                        arrS_CPDT[gcPP.iNowlv - 1].v3LvUpPos.y - MyNgui.Scalable.fScalableDiffPos,
								arrS_CPDT[gcPP.iNowlv - 1].v3LvUpPos.z  );
						}
						else
						{
							S_ObjChara.twpObj.to = arrS_CPDT[gcPP.iNowlv - 1].v3LvUpPos;
						}

								MyMethod.setLocalRotate( ref S_ObjChara.goObjImgChara, Vector3.zero );
					
								S_ObjChara.twpObj.duration = 1f;
								S_ObjChara.twpObj.ResetToBeginning();
								S_ObjChara.twpObj.Play();
						
								if ( bItemUseFlg ) { setItemUseEnd(); }

								if( goCMBall )
								{
									Destroy( goCMBall );
									goCMBall = null;
								Resources.UnloadUnusedAssets();

								}

								setLvUpEffect();
						}//最終進化以外の時の通常レベルアップ
			else
			{
								// Level and step are saved first. From here on, iNowlv is the new
								// level, so arrS_CPDT[iNowlv - 1] is the new level's position and
								// [iNowlv - 2] is the previous one's.
								gcPP.setPPNowLv ( gcPP.iNowlv + 1 );//レベルアップ
								gcPP.setPPNowiStep( 0 );//次ステップ

								setStatusLvImg();
				
			// Excess exp carries over. For example, 120 exp against 100 needed starts the new
			// level at 20.
			int iExpDiff = gcPP.iNowExp - iNeedExpNextLv;
								gcPP.setPPExp ( iExpDiff );
				
								getNextLvExp();
								setExpGuage();

				if( goCMBall )
				{
					Destroy( goCMBall );
					goCMBall = null;
				Resources.UnloadUnusedAssets();

				}
								if( ! bEndingEnd )
								{
										goLvUpBeforeBg = MyMethod.setInstantiate (strGameResPath + "LvUpBeforeBg");
										MyMethod.setParrent (ref goLvUpBeforeBg, ref goPanel2, Vector3.one, Vector3.zero, "Under");
								}

			  goLvUpBeforeWhite = MyMethod.setInstantiate(  strGameResPath + "LvUpBeforeWhiteFade" );
							MyMethod.setParrent ( ref goLvUpBeforeWhite, ref goPanel2, Vector3.one, Vector3.zero ,"None");

								goLvUpEvoChara = MyMethod.setInstantiate(  strGameResPath+ "Chara/LvUp/LvUpEvoChara" + gcPP.iNowlv.ToString() );
								MyMethod.setParrent ( ref goLvUpEvoChara, ref goPanel2, Vector3.one, arrS_CPDT[gcPP.iNowlv - 1].v3LvUpPos, "Under" );
				
								if( ! bEndingEnd )
								{
										S_ObjChara.goObj.SetActive( true );
										S_ObjChara.twpObj.enabled = false;
										S_ObjChara.twpObjImgChara.enabled = false;
										S_ObjChara.uisaObjImgChara.enabled = false;
										S_ObjChara.bcObjImgChara.enabled = false;
										S_ObjChara.goObjImgEat.SetActive( false );
										S_ObjChara.goObjImgSerif.SetActive( false );
				
										S_ObjChara.uisObjImgChara.spriteName = "chara" + (gcPP.iNowlv - 1).ToString("00") + "_0";
										S_ObjChara.uisObjImgChara.depth = 20002;
					
										goPanel3.SetActive( false );
										goPanel4.SetActive( false );
					
										S_ObjChara.twpObj.from = S_ObjChara.goObj.transform.localPosition;
						
						if( 0f < MyNgui.Scalable.fScalableDiffPos )
						{
							S_ObjChara.twpObj.to = new Vector3 ( arrS_CPDT[gcPP.iNowlv - 2].v3LvUpPos.x,
								arrS_CPDT[gcPP.iNowlv - 2].v3LvUpPos.y + MyNgui.Scalable.fScalableDiffPos,
								arrS_CPDT[gcPP.iNowlv - 2].v3LvUpPos.z );
						}
						else
						{
							S_ObjChara.twpObj.to = arrS_CPDT[gcPP.iNowlv - 2].v3LvUpPos;
						}

										MyMethod.setLocalRotate ( ref S_ObjChara.goObjImgChara, Vector3.zero );
					
										S_ObjChara.twpObj.duration = 1f;
										S_ObjChara.twpObj.ResetToBeginning();
										S_ObjChara.twpObj.Play();
								}
								else
								{
										// After the game is cleared, the evolution effect runs
										// directly without moving the old character.
										setLvUpEffect();
								}
						}
				}
				else
				{
						
						// The share of exp still missing, in percent. For example, 30 of 100 gives
						// 70. A story event fires when it drops to the threshold of the current
						// step.
						float	fPerCat = 100f - ((float)gcPP.iNowExp / (float)iNeedExpNextLv)* 100;

						bool bStory = false;

						int	iCatRand = 0;
						// Steps advance in order 0, 1, 2. Each check also needs the matching
						// current step, so an event can never be skipped or repeat.
						if ( fPerCat <= thirdEventPer && gcPP.iNowStep == 2 ) { bStory = true; iCatRand = 3;}
						else if ( fPerCat <= secondEventPer && gcPP.iNowStep == 1 ) { bStory = true; iCatRand = 2;}
						else if ( fPerCat <= firstEventPer && gcPP.iNowStep == 0 )
						{
								bStory = true; iCatRand = 1;
								if ( gcPP.iNowlv == 7 ) TextChange.Instance.changeSister(1);
						}
						
						if ( bStory == true )
						{
						S_Footer.S_Food.goObj.GetComponent< BoxCollider >().enabled	= false;
						changeFotterCollider( false );
						
						closePopUpCMBall();
						gcPP.setGalleryInfo();


						AudioManager.instance._VOICE_StopALL(false);
						S_ObjChara.twpObj.enabled = false;
					WebViewManager.instance.setWebViewShowFlg( false );
		      WebViewManager.instance.setHide();
					S_Footer.S_Food.goObj.GetComponent<TweenScale>().ResetToBeginning();
						S_Footer.goObj.SetActive( false );
						S_Header.goObj.SetActive( false );
					
								if( ! bGalleryOn ) 	PlayerPrefs.SetInt ("isTalking",1);

								gcPP.setPPNowiStep( iCatRand );
								StartCoroutine( "changeEvolPart" , false );
								StartCoroutine( "callTalkTitle" , false );
								gcPP.setGalleryInfo();
								
								if( goCMBall ) destroyCMBall();
								if( goItemUseBg )
								{
									goItemUseBg.SetActive(false);
								}
						}
						// The level's story ball is set out once half of its exp is reached.
						else if ( iNeedExpGetStory <= gcPP.iNowExp && gcPP.iNowlv <= 11 && ! gcPP.getPPGetStoryBall( gcPP.iNowlv, gcPP.getGameLaps() ) && ! gcPP.getPPScreenStoryBallNow() )
						{
								screenStryBall();
						}
				}

	}

		private	IEnumerator	callTalkTitle( bool isChapterHead = false )
		{
				// Only one title at a time. The same object also blocks scEndingStart, so a talk
				// and an ending cannot start together.
				if( goTalkTitle ) yield break;

				goTalkTitle = MyMethod.setInstantiate (strCommonResPath + "TalkTitle");
				MyMethod.setParrent (ref goTalkTitle, ref goPanel5, Vector3.one, Vector3.zero, "None");
				twaTalkTitle = goTalkTitle.GetComponent< TweenAlpha >();
		
				if( ! bGalleryOn ) 	PlayerPrefs.SetInt ("isTalking",1);

				goFadeInOut	= MyMethod.setInstantiate (  "Common/CommonBlack" );
				MyMethod.setParrent(ref goFadeInOut,ref goPanel5,Vector3.one,Vector3.zero,"None");
				twaFadeInOut = goFadeInOut.GetComponent< TweenAlpha >();

			yield return new WaitForSeconds( 1.2f );

				twaTalkTitle.enabled = true;

				uilTalkTitle = goTalkTitle.transform.FindChild( "TalkTitleLabel" ).gameObject.GetComponent<UILabel>();
				// Gallery replays take chapter, round and step from the page and prefs instead of
				// the saved progress.
				if (bGalleryOn)
				{
					if (isChapterHead)
					{
						uilTalkTitle.text = "『第" + iGallreyPageNo.ToString() + "章』";
					}
					else
					{
				int iGalleryRoud = PlayerPrefs.GetInt( "GalleryRoud" );
				int iGalleryStep = PlayerPrefs.GetInt( "GalleryStep" );
				TextChange.Instance.readChapterText(iGallreyPageNo ,iGalleryRoud ,iGalleryStep);
				TextChange.Instance.setIsFirst(true);
						TextChange.Instance.readTalkTitleText( iGallreyPageNo, iGalleryRoud, iGalleryStep );
						uilTalkTitle.text = TextChange.Instance.getNowTitle();
						TextChange.Instance.operationBGM(0);
					}
				}
				else
				{
					if( isChapterHead)
					{
						uilTalkTitle.text = "『第" + gcPP.iNowlv.ToString() + "章』";
					}
					else
					{
						TextChange.Instance.readChapterText();
						TextChange.Instance.setIsFirst(true);
						TextChange.Instance.readTalkTitleText();
						
						uilTalkTitle.text = TextChange.Instance.getNowTitle();
						TextChange.Instance.operationBGM(0);
					}
				}

				WebViewManager.instance.setWebViewShowFlg( false );
				WebViewManager.instance.setHide();

			yield return new WaitForSeconds( 3.5f );
				twaTalkTitle.PlayReverse();
				twaFadeInOut.PlayReverse();

				EventDelegate.Set ( twaFadeInOut.onFinished, new EventDelegate.Callback ( endFadeInOut ) );
				EventDelegate.Set ( twaTalkTitle.onFinished, new EventDelegate.Callback ( endFadeTalkTitle ) );

				// Event talks start right away. A chapter head's talk is started by startChapter,
				// so only its skip handler is set here.
				if( !isChapterHead )
				{
					goBg.SetActive( false );
					TextChange.Instance.changeBg();
					TextChange.Instance.startTalking();
					TextChange.Instance.setSkipBtnFunc( "skipTalk" );

					TextChange.Instance.Invoke("setNextBtnCollider", 1.5f);
				}
				else
				{
					TextChange.Instance.setSkipBtnFunc( "skipChapterHeadTalk" );
				}
		goTwitterBoostBtn.SetActive(false);

		}

		/// <summary>
		/// Starts a new chapter. The route choice and true-end flag reset at every chapter head.
		/// </summary>
		public	IEnumerator	startChapter()
		{
				StartCoroutine( "callTalkTitle", true );

				PlayerPrefs.SetInt( "isRouteSelected", 0 );
				PlayerPrefs.SetInt( "bTrueEndFlg", 0 );

				yield return new WaitForSeconds( 0.7f );
		
				if( bGalleryOn )
				{
					TextChange.Instance.startChapterHeadTalk (iGallreyPageNo);
				}
				else
				{
					TextChange.Instance.startChapterHeadTalk(0);
				}

		TextChange.Instance.operationBGM(0);

		bLvUp	= false;
				yield return new WaitForSeconds( 3.0f );
				
				S_Footer.goObj.SetActive( false );
				S_Header.goObj.SetActive( false );
				S_ObjChara.goObj.SetActive( false );
				goNextRoomBtn.SetActive( false );
				
			StartCoroutine( "bgActiveChange", false);
				
				if( ! gcPP.isChapterGalleryShow() ) gcPP.setChapterGalleryInfo();
		TextChange.Instance.Invoke("setNextBtnCollider",6f);
				
				DestroyObject( goLvUpEvoChara );
				goLvUpEvoChara = null;
				
				DestroyObject( goLvUpBeforeWhite2 );
				goLvUpBeforeWhite2 = null;
				
				DestroyObject( goLvUpResultGrow );
				DestroyObject( goLvUpResult );
				goLvUpResultGrow = null;
				goLvUpResult = null;
				Resources.UnloadUnusedAssets();
		}

	private	IEnumerator	bgActiveChange( bool isActive )
	{
		yield return new WaitForSeconds(1.2f);

		goBg.SetActive(isActive);
 
	}

		private	void	endFadeTalkTitle()
		{
				DestroyObject( goTalkTitle );

				goTalkTitle = null;
		}

	/// <summary>
	/// Marks the next event on the exp bar. Bars of events already passed are hidden, and a step of
	/// 3 or more hides them all.
	/// </summary>
	private	void	setExpMark()
	{
		if( S_Header.S_Status.goMark ) { DestroyObject( S_Header.S_Status.goMark ); S_Header.S_Status.goMark = null; }
		if( gcPP.iNowStep == 0 )
		{
			S_Header.S_Status.goBar1.transform.FindChild("Mark").gameObject.SetActive(true);
			S_Header.S_Status.goBar2.transform.FindChild("Mark").gameObject.SetActive(false);
			S_Header.S_Status.goBar3.transform.FindChild("Mark").gameObject.SetActive(false);
			
			S_Header.S_Status.goBar1.SetActive( true );
			S_Header.S_Status.goBar2.SetActive( true );
			S_Header.S_Status.goBar3.SetActive( true );
		}
		else if( gcPP.iNowStep == 1 )
		{
			S_Header.S_Status.goBar2.transform.FindChild("Mark").gameObject.SetActive(true);
			S_Header.S_Status.goBar1.transform.FindChild("Mark").gameObject.SetActive(false);
			S_Header.S_Status.goBar3.transform.FindChild("Mark").gameObject.SetActive(false);
			
			S_Header.S_Status.goBar1.SetActive( false );
			S_Header.S_Status.goBar2.SetActive( true );
			S_Header.S_Status.goBar3.SetActive( true );
		}
		else if( gcPP.iNowStep == 2 )
		{
			S_Header.S_Status.goBar1.transform.FindChild("Mark").gameObject.SetActive(false);
			S_Header.S_Status.goBar2.transform.FindChild("Mark").gameObject.SetActive(false);
			S_Header.S_Status.goBar3.transform.FindChild("Mark").gameObject.SetActive(true);
			
			S_Header.S_Status.goBar1.SetActive( false );
			S_Header.S_Status.goBar2.SetActive( false );
			S_Header.S_Status.goBar3.SetActive( true );
		}
		else
		{
			S_Header.S_Status.goBar1.transform.FindChild("Mark").gameObject.SetActive(false);
			S_Header.S_Status.goBar2.transform.FindChild("Mark").gameObject.SetActive(false);
			S_Header.S_Status.goBar3.transform.FindChild("Mark").gameObject.SetActive(false);
			
			S_Header.S_Status.goBar1.SetActive( false );
			S_Header.S_Status.goBar2.SetActive( false );
			S_Header.S_Status.goBar3.SetActive( false );
		}
	}

	/// <summary>
	/// false hides the room for a talk after 1 s. true ends the talk, restores the UI and saves the
	/// talk flag as 0 first.
	/// </summary>
	public	IEnumerator	changeEvolPart( bool	isActive )
		{
				if( isActive == true ) { startFadeInOut(); PlayerPrefs.SetInt ("isTalking",0); }
		yield return new WaitForSeconds(  1f  );

				S_Footer.goObj.SetActive( isActive );
		
		S_Footer.S_Gallery.goObj.transform.localScale = Vector3.one;
		S_Footer.S_Item.goObj.transform.localScale = Vector3.one;
		S_Footer.S_Setting.goObj.transform.localScale = Vector3.one;
		S_Footer.S_Food.goObj.transform.localScale = Vector3.one;

				S_Header.goObj.SetActive( isActive );
				S_ObjChara.goObj.SetActive( isActive );
				
				goNextRoomBtn.SetActive( isActive );

				S_ObjChara.goObjImgSerif.SetActive( false );

				if( isActive == true )
				{
						changeFotterCollider(true);		
						S_Footer.S_Food.goObj.GetComponent< BoxCollider >().enabled	= true;		
				
						setExpMark();
						// The character's property cache is filled only when it has not been read
						// yet.
						if ( ! S_ObjChara.uisObjImgChara ) setCharaProperty( ref S_ObjChara );
						S_ObjChara.uisObjImgChara.spriteName = "chara" + gcPP.iNowlv.ToString("00") + "_0";
						setBgm("story12"	, true );
		
						goBg.SetActive( true );

						TextChange.Instance.endTalking();
		TextChange.Instance.readSisterText();

						closeLvUpResult();

						if( goItemUseBg )
						{
			goItemUseBg.SetActive(true);
			}

			WebViewManager.instance.setWebViewShowFlg( true );
	    WebViewManager.instance.setShow();
				}
		}

		public	void	setLvUpEffect()
		{
		if( bEnding )
		{
				setEndingStart();
		}
		else
		{
			StartCoroutine( "scLvUpEffect" );
		}
		}

	//進化演出
		private	IEnumerator	scLvUpEffect()
		{

				AudioManager.instance._BGM_StopALL(false);
				AudioManager.instance._BGM_SetData( "sinka", false, AudioManager.instance.getBGMVol(), false );
				AudioManager.instance._BGM_Play( "sinka");
		
				yield return new WaitForSeconds( 0f );

				float	fFlashSlowTime = 0.4f;
				float	fFlashFastTime = 0.1f;
				float	fFlashVeryFastTime = 0.1f;

				setlvUpCharaFlash( 2 );
				yield return new WaitForSeconds( fFlashSlowTime );

				setlvUpCharaFlash( 1 );
				yield return new WaitForSeconds( fFlashSlowTime );

				setlvUpCharaFlash( 2 );
				yield return new WaitForSeconds( fFlashSlowTime );

				setlvUpCharaFlash( 1 );
				yield return new WaitForSeconds( fFlashFastTime );

				setlvUpCharaFlash( 2 );
				yield return new WaitForSeconds( fFlashFastTime );

				setlvUpCharaFlash( 1 );
				yield return new WaitForSeconds( fFlashFastTime );

				setlvUpCharaFlash( 2 );
				yield return new WaitForSeconds( fFlashFastTime );

				setlvUpCharaFlash( 1 );
				yield return new WaitForSeconds( fFlashFastTime );

				setlvUpCharaFlash( 2 );
				yield return new WaitForSeconds( fFlashFastTime );

				setlvUpCharaFlash( 1 );
		StartCoroutine("scWhiteFade");
				yield return new WaitForSeconds( fFlashFastTime );

				setlvUpCharaFlash( 2 );
				yield return new WaitForSeconds( fFlashFastTime );

				setlvUpCharaFlash( 1 );
				yield return new WaitForSeconds( fFlashFastTime );

				setlvUpCharaFlash( 2 );
		}

	/// <summary>
	/// Type 1 shows the old character image, and any other value shows the evolved one.
	/// </summary>
	public	void	setlvUpCharaFlash( int iType )
		{
				if( iType == 1 )
				{
						S_ObjChara.goObjImgChara.SetActive( true );
						goLvUpEvoChara.SetActive( false );
				}
				else
				{
						S_ObjChara.goObjImgChara.SetActive( false );
						goLvUpEvoChara.SetActive( true );
				}
		}

		private	IEnumerator	scWhiteFade()
		{
		yield return new WaitForSeconds( 0.5f );
				goLvUpBeforeWhite.GetComponent< TweenAlpha >().enabled = true;

		yield return new WaitForSeconds( 1.1f );

				// Stops the remaining flashes before the old character is replaced.
				StopCoroutine( "scLvUpEffect" );
				DestroyObject( goLvUpBeforeBg );
				goLvUpBeforeBg = null;

		DestroyObject( goLvUpEvoChara );
		goLvUpEvoChara = null;
		
		createChara();

goLvUpBeforeWhite2 =	MyMethod.setInstantiate( strGameResPath + "LvUpBeforeWhiteFade");
			MyMethod.setParrent ( ref goLvUpBeforeWhite2, ref goPanel4, Vector3.one, Vector3.zero ,"None");
			goLvUpBeforeWhite2.GetComponent<TweenAlpha>().from = 1f;
			goLvUpBeforeWhite2.GetComponent<TweenAlpha>().to = 0f;
			goLvUpBeforeWhite2.GetComponent<TweenAlpha>().ResetToBeginning();
		goLvUpBeforeWhite2.GetComponent< UISprite >().color = new Color32(255,255,255,255);

		goPanel4.SetActive( true );

		yield return new WaitForSeconds( 0.2f );

				goPanel3.SetActive( true );
				
				DestroyObject( goLvUpBeforeWhite );
				goLvUpBeforeWhite = null;
				
				Resources.UnloadUnusedAssets();
				
		goLvUpEvoChara = MyLibrary.MyMethod.setInstantiate(  strGameResPath + "Chara/LvUp/LvUpEvoChara" + gcPP.iNowlv.ToString() );
		// Level 8's evolved image is scaled to 0.9.
		if ( gcPP.iNowlv == 8 ) {
						MyLibrary.MyMethod.setParrent ( ref goLvUpEvoChara, ref goPanel4, new Vector3 ( 0.9f, 0.9f, 0.9f ), arrS_CPDT[gcPP.iNowlv - 1].v3LvUpPos, "Under" );
		} else {
						MyLibrary.MyMethod.setParrent ( ref goLvUpEvoChara, ref goPanel4, Vector3.one, arrS_CPDT[gcPP.iNowlv - 1].v3LvUpPos, "Under" );
		}
		goLvUpEvoChara.GetComponent< UISprite >().depth = 5;
		goLvUpEvoChara.SetActive( true );

				goLvUpResult	= MyMethod.setInstantiate(  strGameResPath + "LvUpResult" );
				MyMethod.setParrent ( ref goLvUpResult, ref goPanel4, Vector3.one, Vector3.zero ,"Under");

		goLvUpResultGrow = goLvUpResult.transform.FindChild ("GrowMongon").gameObject;
		goLvUpResultGrow.GetComponent< UISprite >().spriteName = "levelup_" + gcPP.iNowlv.ToString( "00" );

		goLvUpBeforeWhite2.GetComponent< TweenAlpha >().Play();

				AudioManager.instance._SE_EffectStop("sinka", 0.7f);
		AudioManager.instance._SE_PlayVolume("sinka2", fSEVolume , false );
				
				yield return new WaitForSeconds( 1f );

		//タップをここで戻す。
				goAllNoneActive.SetActive( false );
		}

		/// <summary>
		/// Closes the level-up result and resumes eating. The first queued food is eaten, or the
		/// character goes back to wandering.
		/// </summary>
		public	void	closeLvUpResult()
		{
				DestroyObject( goLvUpEvoChara );
				goLvUpEvoChara = null;

				DestroyObject( goLvUpBeforeWhite2 );
				goLvUpBeforeWhite2 = null;
				
				DestroyObject( goLvUpResultGrow );
				DestroyObject( goLvUpResult );
				goLvUpResultGrow = null;
				goLvUpResult = null;
				Resources.UnloadUnusedAssets();

				bLvUp = false;
				gcChara.setHaveFoodNo();
				if ( 0 < listFoodEat.Count && listFoodEat[0] != String.Empty && listFoodEat[0] != null ) {
						S_ObjChara.CharaScript.execFoodEatMove( new string[]{listFoodEat[0]} );
				} else {
						S_ObjChara.CharaScript.bEat = false;
						S_ObjChara.CharaScript.setCharaAutoMove();
				}

				S_ObjChara.CharaScript.getFoodBtn();
		
WebViewManager.instance.setWebViewShowFlg( true );
	    WebViewManager.instance.setShow();
				goPanel3.GetComponent<UIPanel>().alpha = 1f;

		}

		/// <summary>
		/// Marks the current level's story item as collected when it was not already, so entering
		/// the ending cannot leave it missing.
		/// </summary>
		private	void	preStoryBallGet()
		{
				if( ! gcPP.getPPGetStoryBall(gcPP.iNowlv - 1, gcPP.getGameLaps() ))
				{
						gcPP.setPPGetStoryBall( gcPP.iNowlv - 1, gcPP.getGameLaps() );
						gcPP.setPPScreenStoryBallNow(false);
				}
		}

		private	void	popUpLvUpText()
		{
		}

	public void popUpAfterOPText()
	{
		goLvUpText.SetActive(true);
		
		goOpeningVoice = MyMethod.setInstantiate(  strGameResPath + "AfterOpeningVoice" );
		MyMethod.setParrent ( ref goOpeningVoice, ref goPanel4, "Under" );
		
		asVoice = goOpeningVoice.GetComponent< AudioSource >();
	}

	private	IEnumerator	scOPVoicePlay()
	{
		yield return new WaitForSeconds( asVoice.clip.length );
		
		DestroyObject( goOpeningVoice );
		goOpeningVoice = null;
		Resources.UnloadUnusedAssets();
	}

		//Wall
		public	void	wallOpen( string[] wallAdNo )
		{

				AudioManager.instance._VOICE_StopALL(false);

		AdsManager.instance.ctrlShowWall();

		}

		 public void showInterS( )
	  {

		AdsManager.instance.ctrlShowInters( true, 9999f );
	  }


		public	void	companyApp()
		{
				Application.OpenURL( "https://play.google.com/store/apps/developer?id=Example+Games+Studio" );
		}
		public	void	playBGM2()
		{
		}

		//======================
		//PopUP
		//======================
public	void	openPopUp( string[] strArrArg )
{
		AudioManager.instance._VOICE_StopALL (false);
	StartCoroutine( "scOpenPopUp", strArrArg[0] );
}

	/// <summary>
	/// Every popup hides the web view first and then waits 0.5 s behind a full input blocker while
	/// its button animates.
	/// </summary>
	private	IEnumerator	scOpenPopUp( string strPopUp )
	{
	WebViewManager.instance.setWebViewShowFlg( false );
	    WebViewManager.instance.setHide();

	yield return new WaitForSeconds( 0f );
	
	MyDataType.ObjHeaderBtn	S_HBtn	= new MyDataType.ObjHeaderBtn();
	MyDataType.ObjFooterBtn	S_FBtn	= new MyDataType.ObjFooterBtn();

	switch( strPopUp )
	{
	case "Review":
				S_HBtn = S_Header.S_Review;

				break;
				case "Item":
				S_FBtn = S_Footer.S_Item; 
				break;

				case "Gallery":
				S_FBtn = S_Footer.S_Gallery; 
						AdsManager.instance.ctrlShowInters( true, 9999f );
				break;
		
				case "GalleryIndex":

				bGalleryOn = true;
				S_FBtn = S_Footer.S_Gallery; 

						AdsManager.instance.ctrlShowInters( true, 9999f );

						if( goStoryBall ){ goStoryBall.GetComponent< AudioSource >().enabled = false; }
						else if( goCMBall ) { goCMBall.GetComponent< AudioSource >().enabled = false; }
				break;

				case "Help":

		WebViewManager.instance.setWebViewShowFlg( false );
	    WebViewManager.instance.setHide();

				S_HBtn = S_Header.S_Help; 
				break;

				case "Setting":

				S_FBtn = S_Footer.S_Setting; 
					
				break;
			
	}
	
	// Help and Review use header buttons. Their bounce plays only before the opening is done and
	// while the first help is unread.
	if( strPopUp == "Help" || strPopUp == "Review" )
	{
		if ( gcPP.iHelpState != 1 ){
			if (  gcPP.iOpeningState == 1 ){

				}else{

				S_HBtn.twsObj.ResetToBeginning();
				S_HBtn.twsObj.Play();
				}
		}
	}
	else
	{ 
		S_FBtn.twsObj.ResetToBeginning(); 
		S_FBtn.twsObj.Play(); 
	}

	goAllNoneActive.SetActive( true );

	yield return new WaitForSeconds( 0.5f );

	createPopUp( strPopUp );
	goAllNoneActive.SetActive( false );
	
	if( strPopUp != "Help" && strPopUp != "Review" )
	{
		S_FBtn.goObj.transform.localScale = Vector3.one;
		S_FBtn.twsObj.enabled = false;
		S_FBtn.twsObj.ResetToBeginning();
	}
	else
	{ 
		if( strPopUp == "Review" )
		{
			 
			S_HBtn.goObj.transform.localScale = Vector3.one;
			S_HBtn.twsObj.enabled = false;
			S_HBtn.twsObj.ResetToBeginning();
			 
		}
	}
	}

		public	void	createPopUp( string[]	strArrPopUp )
		{
				createPopUp( strArrPopUp[0] );
		}

		public	void	createPopUp( string	strPopUp )
		{
				switch( strPopUp )
				{
						case "Review":
						ctrlPopUpReviewIndex( true );
						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgBlack");
						break;

						case "Item":
						ctrlPopUpItem( true );
						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgBlack");
						break;

						case "Gallery":
						ctrlPopUpGallery( true );
						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgGallery");
						break;
		
						case "GalleryStory":
						ctrlPopUpGalleryStory( true );
						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgGallery");
						break;
		
						case "GalleryIndex":
						ctrlPopUpGalleryIndex( true );
						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgGallery");
						break;	

						case "GalleryEDIndex":
						ctrlPopUpGalleryEDIndex( true );
						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgGallery");
						break;	
						
						case "EDStart":
						ctrPopUpEDStart( true );
						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgBlack");
						break;	

						case "Help":
				
						ctrlPopUpHelp( true );
						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgBlack");
						break;

						case "Setting":

						ctrlPopUpSetting( true );
						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgBlack");
						break;
				}

				// The dim background is parented only when the case created one. An unknown name
				// leaves the previous value.
				if ( goPopUpBgBlack ) MyMethod.setParrent( ref goPopUpBgBlack , ref goPanel4, Vector3.one,Vector3.zero ,"None");
		}
		
		public	void	ctrlPopUpItem( bool bCreate )
		{
				if( bCreate )
				{
						S_ItemAndShop.goObj = MyMethod.setInstantiate ( strGameResPath + "Shop");
						MyMethod.setParrent ( ref S_ItemAndShop.goObj , ref goPanel4, Vector3.one , Vector3.zero, "Under" );
						S_ItemAndShop.goCancel	= S_ItemAndShop.goObj.transform.FindChild( "Cancel" ).gameObject;
						S_ItemAndShop.bmCancel	= S_ItemAndShop.goCancel.GetComponent< BtnMng >();
						
						S_ItemAndShop.goUse		= S_ItemAndShop.goObj.transform.FindChild( "Use" ).gameObject;
						S_ItemAndShop.bmUse		= S_ItemAndShop.goUse.GetComponent< BtnMng >();
						S_ItemAndShop.bcUse		= S_ItemAndShop.goUse.GetComponent< BoxCollider >();
						S_ItemAndShop.uiwUse		= S_ItemAndShop.goUse.GetComponent< UIWidget >();
						S_ItemAndShop.uisUse		= S_ItemAndShop.goUse.GetComponent< UISprite >();
						
						goTmp = S_ItemAndShop.goObj.transform.FindChild( "HaveMoneyTxt" ).gameObject;
						S_ItemAndShop.uilHaveMoneyTxt	= goTmp.GetComponent< UILabel >();
						S_ItemAndShop.uilBuyNumTxt	= S_ItemAndShop.goObj.transform.FindChild( "BuyNumTxt" ).gameObject.GetComponent< UILabel >();
						goTmp = null;

						// The shop logic is added as a component on panel 4 and removed again when
						// the shop closes.
						goPanel4.AddComponent( typeof( ItemShop ) );
						gcItem	= goPanel4.GetComponent< ItemShop >();
				}
				else
				{
						if( gcItem )
						{
								gcItem.releaseMemory();
								Destroy( gcItem );
								gcItem = null;
						}
		
				if( S_ItemAndShop.goObj )
				{
								StartCoroutine("scDestroyShop");
				}
				}
		}

		private	IEnumerator	scDestroyShop( )
		{
				// The 0.17 s delay lets the close animation finish before the shop object goes
				// away.
				yield return new WaitForSeconds( 0.17f );


				DestroyObject( S_ItemAndShop.goObj );
				S_ItemAndShop	= new MyDataType.ObjPopUpItemAndShop();

		}


		public	void	ctrPopUpEDStart( bool bCreate )
		{
				if( bCreate )
				{
				preStoryBallGet();
						goPopUpEDStart = MyMethod.setInstantiate (strGameResPath + "Ending/PreEnd" );
						MyMethod.setParrent ( ref goPopUpEDStart, ref goPanel5, Vector3.one, Vector3.zero, "Under" );
				}
				else
				{
						DestroyObject( goPopUpEDStart );
						goPopUpEDStart = null;
						Resources.UnloadUnusedAssets();
				}
		}

		//レビューを促すスクリーン配置
		public	void	ctrlPopUpReviewIndex( bool bCreate )
		{
				if( bCreate )
				{
						goPopUpReviewIndex = MyMethod.setInstantiate ( strGameResPath + "PopUpReviewBefore");
						MyMethod.setParrent ( ref goPopUpReviewIndex, ref goPanel4, Vector3.one , Vector3.zero, "Under" );

				}
				else
				{
						DestroyObject( goPopUpReviewIndex );
						goPopUpReviewIndex = null;
						Resources.UnloadUnusedAssets();
				}
		}

		public	void	closePopUpCMBall()
		{
				ctrlPopUpCMBallGet( false );

			// The character is shown again only in the character room.
			if( GamePropertyMng.iScreenNo == 1 )
			{
					S_ObjChara.goObj.SetActive( true );
			}
		}

		public	void	closePopUpReviewComp()
		{
				ctrlPopUpReviewGet( false );
		}

		//CMゲット
		private	void	ctrlPopUpCMBallGet( bool bCreate )
		{
				if( bCreate )
				{
						goCMBallPopUp = MyMethod.setInstantiate ( strGameResPath + "CMPopUp");
						MyMethod.setParrent ( ref goCMBallPopUp, ref goPanel4, Vector3.one, Vector3.zero ,"Under" );

						if( ! goPopUpBgBlack )
						{
								goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgBlack");
								MyMethod.setParrent( ref goPopUpBgBlack , ref goPanel4, Vector3.one,Vector3.zero, "None");
						}
				}
				else
				{
						DestroyObject( goCMBallPopUp );
						goCMBallPopUp = null;
						DestroyObject( goPopUpBgBlack );
						goPopUpBgBlack = null;
						Resources.UnloadUnusedAssets();
				}


		}


	
		//レビュー報酬スクリーン配置
		public	void	ctrlPopUpReviewGet( bool bCreate )
		{
				if( bCreate )
				{
						goReviewCompPopUp = MyMethod.setInstantiate ( strGameResPath + "ReviewCompPopUp");
						MyMethod.setParrent ( ref goReviewCompPopUp, ref goPanel4, Vector3.one , Vector3.zero ,"Under");

						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgBlack");
						MyMethod.setParrent( ref goPopUpBgBlack , ref goPanel4, Vector3.one,Vector3.zero ,"None");
				}
				else
				{
						DestroyObject( goReviewCompPopUp );
						goReviewCompPopUp = null;
						DestroyObject( goPopUpBgBlack );
						goPopUpBgBlack = null;
						Resources.UnloadUnusedAssets();
				}
		}

		/// <summary>
		/// Overload without an argument: closes the gallery index and restores the whole room.
		/// </summary>
		public	void	ctrlPopUpGalleryIndex()
		{
			bGalleryOn = false;
				DestroyObject( goPopUpGalleryIndex );
				goPopUpGalleryIndex = null;
				if( GameObject.FindWithTag( "BgBlack" ) ) DestroyObject( GameObject.FindWithTag( "BgBlack" ) );
				Resources.UnloadUnusedAssets();

				S_Header.goObj.SetActive(true);
				S_Footer.goObj.SetActive(true);
				S_Footer.S_Gallery.goObj.transform.localScale = Vector3.one;
				S_Footer.S_Item.goObj.transform.localScale = Vector3.one;
				S_Footer.S_Setting.goObj.transform.localScale = Vector3.one;
				S_Footer.S_Food.goObj.transform.localScale = Vector3.one;
				S_ObjChara.goObj.SetActive(true);
				goNextRoomBtn.SetActive( true );

		TextChange.Instance.setSister();
		TextChange.Instance.changeSister(0);

				if( goCMBall ) { goCMBall.GetComponent< AudioSource >().enabled = true; }
				else if( goStoryBall ) { goStoryBall.GetComponent< AudioSource >().enabled = true; }
			WebViewManager.instance.setWebViewShowFlg( true );
			WebViewManager.instance.setShow();
		}

		public	void	ctrlPopUpGalleryIndex( bool bCreate )
		{
				if( bCreate )
				{
						goPopUpGalleryIndex = MyMethod.setInstantiate ( strGameResPath + "Gallery/GalleryIndex");
						MyMethod.setParrent ( ref goPopUpGalleryIndex, ref goPanel4, Vector3.one , Vector3.zero ,"Under");

						S_Footer.S_Gallery.goObj.transform.localScale = Vector3.one;
						S_ObjChara.goObj.SetActive( false );
						S_Header.goObj.SetActive(false);
						S_Footer.goObj.SetActive(false);
				}
				else
				{


						bGalleryOn = false;

						DestroyObject( goPopUpGalleryIndex );
						goPopUpGalleryIndex = null;
						if( GameObject.FindWithTag( "BgBlack" ) ) DestroyObject( GameObject.FindWithTag( "BgBlack" ) );
						Resources.UnloadUnusedAssets();

						// Closing the index clears the chosen round and step so the next replay
						// starts fresh.
						PlayerPrefs.SetInt("GalleryRoud",0);
						PlayerPrefs.SetInt("GalleryStep",0);
						PlayerPrefs.Save();
				}
		}

	public	void	ctrlPopUpGalleryEDIndex( bool bCreate )
	{
		if( bCreate )
		{
			if( goPopUpGalleryIndex )
			{
				closePopUp( new string[]{"GalleryIndex"} );
				bGalleryOn = true;
			}

			goPopUpGalleryEDIndex = MyMethod.setInstantiate ( strGameResPath + "Gallery/GalleryEDIndex");
			MyMethod.setParrent ( ref goPopUpGalleryEDIndex, ref goPanel4, Vector3.one , Vector3.zero ,"Under");
		}
		else
		{
			// Returns to the gallery index unless an ending story is open on top.
			if( ! goPopUpEDStory )
			{
				ctrlPopUpGalleryIndex( true );
			}

			DestroyObject( goPopUpGalleryEDIndex );
			goPopUpGalleryEDIndex = null;
			Resources.UnloadUnusedAssets();
		}
	}

	public	void	ctrlPopUpGalleryStory( bool bCreate )
		{
				if( bCreate )
				{
			if( goPopUpGalleryIndex )
			{
				closePopUp( new string[]{"GalleryIndex"} );
				bGalleryOn = true;
			}

						goPopUpGalleryStory = MyMethod.setInstantiate ( strGameResPath + "Gallery/GalleryStory");
						MyMethod.setParrent ( ref goPopUpGalleryStory, ref goPanel4, Vector3.one , Vector3.zero ,"Under");

						gcPP.setGalleryInfo();
		}
		else
				{
						// Closing the story list resets the chapter page to 1.
						iGallreyPageNo = 1;
			//ギャラリーストーリー閉じるのでギャラリー復帰
			if( ! goPopUpItemGet )
			{
				ctrlPopUpGalleryIndex( true );
			}

						DestroyObject( goPopUpGalleryStory );
						goPopUpGalleryStory = null;
						Resources.UnloadUnusedAssets();
				}
		}

		public	void	ctrlPopUpGallery( bool bCreate )
		{
				if( bCreate )
				{
						S_Gallery.goObj = MyMethod.setInstantiate ( strGameResPath + "Gallery/Gallery");
						MyMethod.setParrent ( ref S_Gallery.goObj, ref goPanel4, Vector3.one , Vector3.zero ,"Under");
			
						S_Gallery.goObjLeft	= S_Gallery.goObj.transform.FindChild( "Left" ).gameObject;
						S_Gallery.goObjRight	= S_Gallery.goObj.transform.FindChild( "Right" ).gameObject;

						S_Gallery.goObjPageNum	= S_Gallery.goObj.transform.FindChild( "PageNum" ).gameObject;

						iGalleryPageNum = 1;
						setGalleryPageNum( iGalleryPageNum );
						
						if( goPopUpGalleryIndex )
						{
				closePopUp( new string[]{"GalleryIndex"} );
				bGalleryOn = true;
						}
				}
				else
				{
						if( S_Gallery.goObj )
						{
								DestroyObject( S_Gallery.goObj );
								S_Gallery = new MyDataType.ObjPopUpGallery();
			 
								DestroyObject( S_GalleryPage.goObj );
								S_GalleryPage = new MyDataType.ObjPopUpGalleryPage();
						}
			
						if( S_GalleryPage.goObj )
						{
								DestroyObject( S_GalleryPage.goObj );
								S_GalleryPage = new MyDataType.ObjPopUpGalleryPage();
						}

						ctrlPopUpGalleryIndex( true );
				}
		}

		public	void	setGalleryPageNum( int iPageNum )
		{
				// The gallery has 3 pages. The arrow that would leave that range is disabled and
				// greyed.
				S_Gallery.goObjPageNum.GetComponent< UILabel >().text = iPageNum.ToString() + " / 3";
				switch( iPageNum )
				{
						case 1:
						S_Gallery.goObjLeft.GetComponent< BoxCollider >().enabled = false;
						S_Gallery.goObjLeft.GetComponent< UISprite >().color = new Color32( 140,140,140,255 );
						S_Gallery.goObjRight.GetComponent< BoxCollider >().enabled = true;
						S_Gallery.goObjRight.GetComponent< UISprite >().color = new Color32( 255,255,255,255 );
						break;
			
						case 2:
						S_Gallery.goObjLeft.GetComponent< BoxCollider >().enabled = true;
						S_Gallery.goObjLeft.GetComponent< UISprite >().color = new Color32( 255,255,255,255 );
						S_Gallery.goObjRight.GetComponent< BoxCollider >().enabled = true;
						S_Gallery.goObjRight.GetComponent< UISprite >().color = new Color32( 255,255,255,255 );
						break;
			
						case 3:
						S_Gallery.goObjLeft.GetComponent< BoxCollider >().enabled = true;
						S_Gallery.goObjLeft.GetComponent< UISprite >().color = new Color32( 255,255,255,255 );
						S_Gallery.goObjRight.GetComponent< BoxCollider >().enabled = false;
						S_Gallery.goObjRight.GetComponent< UISprite >().color = new Color32( 140,140,140,255 );
						break;
				}
		
				setGalleryPageContents( iPageNum );
		}

		public	void	setGalleryPageMove( string[] strArrArg )
		{
				if( strArrArg[0] == "1" )
				{
						iGalleryPageNum +=1;
				}
				else
				{
						iGalleryPageNum -=1;
				}
				setGalleryPageNum( iGalleryPageNum );
		}

		/// <summary>
		/// Pages start at character 1, 5 and 9. Page 3 has only three slots, so characters 9 to 11.
		/// </summary>
		public	void	setGalleryPageContents( int iPageNum )
		{
				if( S_GalleryPage.goObj )
				{
						DestroyObject( S_GalleryPage.goObj );
						S_GalleryPage = new MyDataType.ObjPopUpGalleryPage();
						Resources.UnloadUnusedAssets();
				}

				S_GalleryPage.goObj = MyMethod.setInstantiate ( strGameResPath + "Gallery/GalleryP" + iPageNum.ToString());
				MyMethod.setParrent ( ref S_GalleryPage.goObj, ref goPanel4, Vector3.one , Vector3.zero ,"Under");

				int iI = 0;
				bool bGet = false;
				switch( iPageNum )
				{
						case 2:
						iI = 4;
						break;
			
						case 3:
						iI = 8;
						break;
			
				}
				
				for( int iDetailNo =1; iDetailNo <= 4; iDetailNo++ )
				{
						// A slot shows its diary image and becomes tappable only when that
						// character was obtained. Locked slots keep the prefab's look.
						if ( gcPP.getPPCharaGet( iI + iDetailNo ) == true ) bGet = true;
						
						switch ( iDetailNo )
						{
								case 1:
								S_GalleryPage.goObjDetail1 = S_GalleryPage.goObj.transform.FindChild( "Detail" + (iI + iDetailNo).ToString()).gameObject;
								if( bGet == true )
								{
										S_GalleryPage.goObjDetail1.GetComponent< UISprite >().spriteName = "diary" + (iI + iDetailNo).ToString("00") + "_1";
					S_GalleryPage.goObjDetail1.GetComponent<BoxCollider>().enabled = true;
								}
								break;
								
								case 2:
								S_GalleryPage.goObjDetail2 = S_GalleryPage.goObj.transform.FindChild( "Detail" + (iI + iDetailNo).ToString()).gameObject;
								if( bGet == true )
								{
										S_GalleryPage.goObjDetail2.GetComponent< UISprite >().spriteName = "diary" + (iI + iDetailNo).ToString("00") + "_1";
					S_GalleryPage.goObjDetail2.GetComponent<BoxCollider>().enabled = true;
								}
								break;
								
								case 3:
								S_GalleryPage.goObjDetail3 = S_GalleryPage.goObj.transform.FindChild( "Detail" + (iI + iDetailNo).ToString()).gameObject;
								if( bGet == true )
								{
										S_GalleryPage.goObjDetail3.GetComponent< UISprite >().spriteName = "diary" + (iI + iDetailNo).ToString("00") + "_1";
					S_GalleryPage.goObjDetail3.GetComponent<BoxCollider>().enabled = true;
								}
								break;
								
								case 4:
								if( iPageNum != 3 )
								{
										S_GalleryPage.goObjDetail4 = S_GalleryPage.goObj.transform.FindChild( "Detail" + (iI + iDetailNo).ToString()).gameObject;
										if( bGet == true )
										{
												S_GalleryPage.goObjDetail4.GetComponent< UISprite >().spriteName = "diary" + (iI + iDetailNo).ToString("00") + "_1";
					S_GalleryPage.goObjDetail4.GetComponent<BoxCollider>().enabled = true;
										}
								}
								break;
								
						}

						bGet = false;
				}
		}

		public	void	setGalleryDetailChara( string[] strArrArg )
		{

				goPopUpBgBlack.GetComponent< UISprite >().depth = 99;


		S_GalleryDetailBg.goObj		= MyMethod.setInstantiate ( strGameResPath + "Gallery/GalleryDetailBg" );
						MyMethod.setParrent ( ref S_GalleryDetailBg.goObj, ref goPanel4, Vector3.one , Vector3.zero ,"Under");
						S_GalleryDetailBg.goClose	= S_GalleryDetailBg.goObj.transform.FindChild( "Close" ).gameObject;
						S_GalleryDetailBg.goVoice = S_GalleryDetailBg.goObj.transform.FindChild ( "Voice" ).gameObject;
						S_GalleryDetailBg.goVoice.GetComponent< BtnMng >().strArrArg = strArrArg;
		
				S_GalleryDetailChara.goObj	= MyMethod.setInstantiate ( strGameResPath + "Gallery/GalleryDetailChara" + strArrArg[0] );
						MyMethod.setParrent ( ref S_GalleryDetailChara.goObj, ref goPanel4, Vector3.one , Vector3.zero ,"Under");
				S_GalleryDetailChara.goChara		= S_GalleryDetailChara.goObj.transform.FindChild( "Chara" ).gameObject;
						S_GalleryDetailChara.goSerif	= S_GalleryDetailChara.goObj.transform.FindChild( "Serif" ).gameObject;
						int iCharaNum;
						iCharaNum = int.Parse( strArrArg[0] );

		}

	public	void	closeGalleryDetail()
		{

		StopCoroutine( "scGalleryVoice" );
		if( bGalleryVoiceFlg )
		{
			StopCoroutine( "scCharaLvUpVoicePlay" );
			bGalleryVoiceFlg = false;
			AudioManager.instance._VOICE_StopALL(false);
			AudioManager.instance._VOICE_DestroyALL(false);
		}

		S_GalleryDetailChara.goChara.GetComponent< UISpriteAnimation > ().enabled = true;
		S_GalleryDetailChara.goSerif.SetActive (false);

				goPopUpBgBlack.GetComponent< UISprite >().depth = -1000;

				DestroyObject( S_GalleryDetailBg.goObj );
				DestroyObject( S_GalleryDetailChara.goObj );

				S_GalleryDetailBg		= new MyDataType.ObjPopUpGalleryDetailBg();
				S_GalleryDetailChara	= new MyDataType.ObjPopUpGalleryDetailChara();

				Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Tapping again while a voice plays stops it instead of starting another one.
		/// </summary>
		public	void	setGalleryVoice( string[] strArrArg )
		{


		if( bGalleryVoiceFlg ) 
		{

			StopCoroutine( "scGalleryVoice" );
			StopCoroutine( "scCharaLvUpVoicePlay" );
			bGalleryVoiceFlg = false;
			AudioManager.instance._VOICE_StopALL(false);
			AudioManager.instance._VOICE_DestroyALL(false);
			S_GalleryDetailChara.goChara.GetComponent< UISpriteAnimation > ().enabled = true;
			S_GalleryDetailChara.goSerif.SetActive (false);
			S_GalleryDetailBg.goVoice.GetComponent< UISprite >().color = new Color32( 255,255,255,255 );
			return;
		}
		bGalleryVoiceFlg = true;
		S_GalleryDetailChara.goChara.GetComponent< UISpriteAnimation > ().enabled = false;
		S_GalleryDetailChara.goChara.GetComponent< UISprite > ().spriteName = "chara" + int.Parse ( strArrArg [0] ).ToString ( "00" ) + "_00";

			iVoiceNum = UnityEngine.Random.Range( 1 , iMaxVoice + 1 );

			// Voices are numbered in one sequence across all characters. For example, iMaxVoice 5,
			// character 2 and voice 3 gives virus_voice_008.
			voiceFleName = "Chara"+ strArrArg [0] + "/virus_voice_" + ( iVoiceNum + ( int.Parse( strArrArg [0] ) -1 ) * iMaxVoice).ToString( "000" );
		
		AudioManager.instance._VOICE_Play ( voiceFleName, false, true);


			S_GalleryDetailChara.goSerif.GetComponent< UISprite > ().spriteName =  "Chara" + int.Parse ( strArrArg [0] ).ToString ( "00" ) + "_serif" + iVoiceNum.ToString("00"); 
				S_GalleryDetailChara.goSerif.SetActive ( true );

				StartCoroutine( "scGalleryVoice", strArrArg[0] );
		}


		private	IEnumerator	scGalleryVoice( string CharaNO )
		{
		S_GalleryDetailBg.goVoice.GetComponent< UISprite >().color = new Color32( 70,70,70,255 );
			// The voice button stays greyed for the length of the clip.
			yield return new WaitForSeconds( AudioManager.instance._VOICE_ReturnAudioLength(voiceFleName) );
			AudioManager.instance._VOICE_StopALL(false);
			AudioManager.instance._VOICE_DestroyALL(false);

			Resources.UnloadUnusedAssets();

			bGalleryVoiceFlg = false;

		S_GalleryDetailChara.goChara.GetComponent< UISpriteAnimation > ().enabled = true;
		S_GalleryDetailChara.goSerif.SetActive (false);

		S_GalleryDetailBg.goVoice.GetComponent< BoxCollider >().enabled = true;
		S_GalleryDetailBg.goVoice.GetComponent< UISprite >().color = new Color32( 255,255,255,255 );
		}

		public	void	lvUpCharaVoice( int iLv )
		{
				if( ! asCharaVoice )
				{
						goTmp = GameObject.Find( "CharaVoice" ); 
						goTmp.AddComponent( typeof( AudioSource ) );
						asCharaVoice	= goTmp.GetComponent< AudioSource >();
						goTmp = null;
				}

				// The level-up voice clip is serif 00 of that level, for example
				// Chara3/chara03_serif00.
				asCharaVoice.clip = Resources.Load( "Voice/Chara" + iLv.ToString() + "/chara" + iLv.ToString("00") + "_serif" + "00" ) as AudioClip; 

				asCharaVoice.PlayOneShot( asCharaVoice.clip ); 
				StartCoroutine( "scCharaLvUpVoicePlay" );
		}


		private	IEnumerator	scCharaLvUpVoicePlay()
	{
		S_GalleryDetailBg.goVoice.GetComponent< UISprite >().color = new Color32(70,70,70,255);
		yield return new WaitForSeconds( asCharaVoice.clip.length );
		stopLvUpVoice();
	}

	public	void	stopLvUpVoice()
		{
		if ( S_GalleryDetailBg.goVoice != null )S_GalleryDetailBg.goVoice.GetComponent< UISprite >().color = new Color32( 255,255,255,255 );

				Destroy( asCharaVoice );
				asCharaVoice = null;
				Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Help shows a different page depending on the help states. Each page sets its own state
		/// as it is shown, so each appears once in the order help1_2, then help2.
		/// </summary>
		public	void	ctrlPopUpHelp( bool bCreate )
		{
				if( bCreate )
				{
						S_Help.goObj = MyMethod.setInstantiate ( strGameResPath + "Help" );

			// Help is created off screen at y -1000. Its own Help component is expected to bring
			// it into view.
			Vector3 vecTmp = new Vector3( 0, -1000f, 0 );
						MyMethod.setParrent ( ref S_Help.goObj, ref goPanel4, Vector3.one , vecTmp ,"Under");

						S_Help.goContents = S_Help.goObj.transform.FindChild( "Contents" ).gameObject;
						S_Help.uisContents = S_Help.goContents.GetComponent< UISprite >();
						
						goHelpNextBc = S_Help.goNext = S_Help.goObj.transform.FindChild( "next" ).gameObject;
						S_Help.twsNext = S_Help.goNext.GetComponent< TweenScale >();
						S_Help.bmNext = S_Help.goNext.GetComponent< BtnMng >();
						goHelpCancelBtn = S_Help.goObj.transform.FindChild( "Close" ).gameObject;

			if( gcPP.iHelpState2 == 0 && gcPP.iHelpState == 1 && gcPP.iHelpState3 == 1)
			{
				S_Help.uisContents.spriteName = "help2";
				gcPP.setPPHelp2State();
				goHelpNextBc.SetActive(false);
				goHelpCancelBtn.SetActive(true);
			}
			else if( gcPP.iHelpState3 == 0 && gcPP.iHelpState == 1)
			{
				S_Help.uisContents.spriteName = "help1_2";
				gcPP.setPPHelp3State();
				goHelpNextBc.SetActive(false);
				goHelpCancelBtn.SetActive(true);
			}
			else
			{
				goNextRoomBtn.SetActive( true );
				gcPP.setPPHelpState();
				goHelpCancelBtn.SetActive(true);
			}



			goPanel4.AddComponent( typeof( Help ) );
			gcHelp	= goPanel4.GetComponent< Help >();
				}
			else
			{
				// Closing the first help page goes straight on to the next help page instead of
				// returning to the game.
				if( gcPP.iHelpState3 == 0 && gcPP.iHelpState2 == 0 && gcPP.iHelpState == 1)
				{
					gcHelp.releaseMemory();
					Destroy( gcHelp );
					gcHelp = null;
					
					DestroyObject( S_Help.goObj );
					S_Help = new MyDataType.ObjPopUpHelp();

					ctrlPopUpHelp(true);

				if( ! gcHelp )
					{
					goPanel4.AddComponent( typeof( Help ) );
			gcHelp	= goPanel4.GetComponent< Help >();
					}
				}
				else
				{

					if( S_Help.goObj )
					     {
						      gcHelp.releaseMemory();
						       Destroy( gcHelp );
					      	 gcHelp = null;
					       DestroyObject( S_Help.goObj );
					    	 S_Help = new MyDataType.ObjPopUpHelp();
					     }

					// The dim background and web view return only once the help sequence is
					// finished.
					if( gcPP.iHelpState == 1 && gcPP.iHelpState3 == 1 || gcPP.iHelpState2 == 1 )
					{
						DestroyObject( goPopUpBgBlack );
						goPopUpBgBlack = null;

		WebViewManager.instance.setWebViewShowFlg( true );
	    WebViewManager.instance.setShow();
					}
				}
			}
		}

		public	void	nextHelpImg()
		{
			goHelpCancelBtn.SetActive(true);
			S_Help.uisContents.spriteName = "help3";
		}

		public	void	ctrlPopUpSetting( bool bCreate )
		{
				if( bCreate )
				{
						S_Setting.goObj = MyMethod.setInstantiate ( strGameResPath + "Setting" );
						MyMethod.setParrent ( ref S_Setting.goObj, ref goPanel4, Vector3.one , Vector3.zero ,"Under");

						S_Setting.goObjSetting		= S_Setting.goObj.transform.FindChild( "SettingContents" ).gameObject;
						S_Setting.goObjSettingSound	= S_Setting.goObjSetting.transform.FindChild( "SoundOnOff" ).gameObject;
						S_Setting.goObjSettingStaff	= S_Setting.goObjSetting.transform.FindChild( "Staff" ).gameObject;
						S_Setting.goObjStaff		= S_Setting.goObj.transform.FindChild( "StaffContents" ).gameObject;
						S_Setting.goObjStaffBack	= S_Setting.goObjStaff.transform.FindChild( "Back" ).gameObject;

						
						S_Footer.S_Setting.goObj.GetComponent< TweenScale >().ResetToBeginning();

						if( gcPP.iAudioSetting == 1 )
						{
				S_Setting.goObjSettingSound.GetComponent< UISprite >().spriteName = "sound_on";
						}
						else
						{
				S_Setting.goObjSettingSound.GetComponent< UISprite >().spriteName = "sound_off";
						}
				}
				else
				{
						if( S_Setting.goObj )
						{
								DestroyObject( S_Setting.goObj );
								S_Setting = new MyDataType.ObjPopUpSetting();
						}
				}
		}

		//Galleryでのストーリー再生
		public	void	ctrlPopUpStory( string[] str )
		{
		PlayerPrefs.SetInt("GalleryRoud",int.Parse(str[0]));
		PlayerPrefs.SetInt("GalleryStep",int.Parse(str[1]));
		PlayerPrefs.Save();
		StartCoroutine( "changeEvolPart" , false );
		StartCoroutine( "callTalkTitle" , false );
		if( goCMBall ) destroyCMBall();
		if( goItemUseBg ) goItemUseBg.SetActive(false);

		// The gallery popups are hidden 1.5 s later, after the fade has covered the screen.
		Invoke("hideGalleryObj",1.5f);
		}

public	void	ctrlPopUpChapter()
{
		StartCoroutine( "changeEvolPart" , false );
		StartCoroutine( "startChapter" );
		if( goCMBall ) destroyCMBall();
		if( goItemUseBg ) goItemUseBg.SetActive(false);

		Invoke("hideGalleryObj",1.5f);
}

private	void	hideGalleryObj()
{
goPopUpBgBlack.SetActive(false);
if( goPopUpGalleryStory ) goPopUpGalleryStory.SetActive( false );
if( goPopUpGalleryEDIndex ) goPopUpGalleryEDIndex.SetActive(false);
}

public	IEnumerator	activateGalleryObj()//come back gallery
{
startFadeInOut();
yield return new WaitForSeconds(1.0f);
setBgm( "story12" , true );
goPopUpBgBlack.SetActive(true);
		if( goPopUpGalleryStory ) goPopUpGalleryStory.SetActive( true );
		if( goPopUpGalleryEDIndex ) goPopUpGalleryEDIndex.SetActive( true );

		if( goBg ) goBg.SetActive(true);
		else createBg( 0 );
}

		/// <summary>
		/// Story numbers 1 to 4 close back to chapter page 1, 5 to 8 to page 2, and everything else
		/// to page 3.
		/// </summary>
		public	void	changePopUpGalleryPage( string str )
		{
		int iNO = int.Parse( str );
		if(iNO >= 1 &&iNO <= 4 )
		{
		goPopUpItemGet.transform.FindChild("Close").gameObject.GetComponent<BtnMng>().strArrArg = new string[]{"Story","GalleryStoryClose","1"};
		}
		else if(iNO >= 5 &&iNO <= 8 )
		{
		goPopUpItemGet.transform.FindChild("Close").gameObject.GetComponent<BtnMng>().strArrArg = new string[]{"Story","GalleryStoryClose","2"};
		}
		else
		{
			goPopUpItemGet.transform.FindChild("Close").gameObject.GetComponent<BtnMng>().strArrArg = new string[]{"Story","GalleryStoryClose","3"};
		}
  
}

public	void	ctrlPopUpEDStory( string[] str )
{
bEDinGallery = true;
		StartCoroutine( "changeEvolPart" , false );

		setEndingType(int.Parse(str[0]));

		TextChange.Instance.readEDPreText();

		setEndingStart();
		Invoke("hideGalleryObj",1.5f);
}
		
		public	void	ctrlPopUpItemGet( int Lv, int No )
		{
				// Level is padded to two digits and the lap is appended. For example, level 3 and
				// lap 2 gives story03_2.
				goPopUpItemGet = MyMethod.setInstantiate ( strGameResPath + "Story/StoryLv" + Lv.ToString().PadLeft( 2, '0' )	);
				goPopUpItemGet.transform.FindChild("Image").gameObject.GetComponent< UISprite >().spriteName = "story" + Lv.ToString().PadLeft( 2, '0' )	+ "_" + No.ToString();
				goPopUpItemGet.transform.FindChild("Title").gameObject.GetComponent< UISprite >().spriteName = "story_title" + Lv.ToString().PadLeft( 2, '0' )	+ "_" + No.ToString();
				
				MyMethod.setParrent ( ref goPopUpItemGet, ref goPanel4, Vector3.one , Vector3.zero, "Under" );

				goPopUpItemGet.transform.FindChild("Get").gameObject.GetComponent< BtnMng >().strArrArg	= new string[]{ Lv.ToString(), No.ToString()	};
				// The popup's own TextChange shows the story serif (the tables read when the ball appeared) on its text box.
				goPopUpItemGet.GetComponent< TextChange >().setTextUILabel( goPopUpItemGet.transform.FindChild( "TextBox/Text" ).gameObject.GetComponent< UILabel >() );
				goPopUpItemGet.GetComponent< TextChange >().awakeSerif( "Story" );
		}
	
		//ストーリーボールゲット削除
		public	void	closeStoryItemPopUp( string[] objArry )
		{
				setOneShot( "cancel" );

				switch( objArry[0] )
				{
						case "Story":
						// A Story close with a third argument comes from the gallery and reopens
						// the chapter list at that page. With fewer arguments it closes the
						// in-game item popup.
						if( objArry.Length >= 3 )
						{
								DestroyObject( goPopUpItemGet );
								Resources.UnloadUnusedAssets();

								iGallreyPageNo = 1;
								
								switch( objArry[2] )
								{
										case "2":
										iGallreyPageNo = 2;
										break;

										case "3":
										iGallreyPageNo = 3;
										break;

										default:
										iGallreyPageNo = 1;
										break;
								}

								createPopUp( new string[]{ "GalleryStory" } );

						}
						else
						{
								DestroyObject( goPopUpItemGet );
						}

						DestroyObject( goPopUpBgBlack );

						Resources.UnloadUnusedAssets();
						break;

						case "EDStory":
						DestroyObject( goPopUpEDStory );
						Resources.UnloadUnusedAssets();
						bEDinGallery = false;

						createPopUp( new string[]{"GalleryEDIndex"} );
						break;
				
						case "ItemGet":
						DestroyObject( goPopUpItemGet );
						Resources.UnloadUnusedAssets();
						break;
				}
		}

		//======================
		//設定系
		//======================
		public	void	setAudio()
		{
				if( gcPP.iAudioSetting == 1 )
				{
						gcPP.setPPAudioSetting( 2 );
						AudioListener.volume = 0f;
						S_Setting.goObjSettingSound.GetComponent< UISprite >().spriteName = "sound_off";
				}
				else
				{
						gcPP.setPPAudioSetting( 1 );
						AudioListener.volume = 1f;
						S_Setting.goObjSettingSound.GetComponent< UISprite >().spriteName = "sound_on";
				}
		}

		public	void	openGameStaff()
		{
				S_Setting.goObjSettingStaff.GetComponent< TweenScale >().ResetToBeginning();
				S_Setting.goObjSettingStaff.GetComponent< TweenScale >().Play();
				StartCoroutine( "scOpenGameStaff" );
		}

		private	IEnumerator	scOpenGameStaff()
		{
				yield return new WaitForSeconds( 0.5f );
				S_Setting.goObjSettingStaff.GetComponent< TweenScale >().enabled = false;
		S_Setting.goObjSettingStaff.GetComponent< TweenScale >().ResetToBeginning();
				S_Setting.goObjSetting.SetActive( false );
				S_Setting.goObjStaff.SetActive( true );
		}
		public	void	closeGameStaff()
		{
				S_Setting.goObjStaffBack.GetComponent< TweenScale >().ResetToBeginning();
				S_Setting.goObjStaffBack.GetComponent< TweenScale >().Play();
				StartCoroutine( "scCloseGameStaff" );
		}

		private	IEnumerator	scCloseGameStaff()
		{
				yield return new WaitForSeconds( 0.5f );
				S_Setting.goObjStaffBack.GetComponent< TweenScale >().enabled = false;
		S_Setting.goObjStaffBack.GetComponent< TweenScale >().ResetToBeginning();
				S_Setting.goObjStaff.SetActive( false );
				S_Setting.goObjSetting.SetActive( true );
		}

		//======================

		public	void	closePopUp( string[] strArrArg )
		{
				switch( strArrArg[0] )
				{
						case "Review":
				ctrlPopUpReviewIndex( false );
				reviewIconScreen();
						break;
			
						case "Item":
						ctrlPopUpItem( false );
			WebViewManager.instance.setWebViewShowFlg( true );
	    	WebViewManager.instance.setShow();
						break;
			
						case "Gallery":
						ctrlPopUpGallery( false );
						break;
			
						case "GalleryStory":
						ctrlPopUpGalleryStory( false );
						break;
			
						case "GalleryIndex":
						ctrlPopUpGalleryIndex( false );
						break;

				case "GalleryEDIndex":
						ctrlPopUpGalleryEDIndex( false );
						break;
			
						case "EDStart":
						ctrPopUpEDStart( false );
						break;
			
						case "Help":
						ctrlPopUpHelp( false );
						break;
			
						case "Setting":
						S_Footer.S_Setting.goObj.transform.localScale = Vector3.one;
						ctrlPopUpSetting( false );
			WebViewManager.instance.setWebViewShowFlg( true );
	    	WebViewManager.instance.setShow();
						break;
			
						case "ItemBuy":
						break;
				}

				if( strArrArg[0] != "Gallery" && strArrArg[0] != "GalleryStory" && strArrArg[0] != "GalleryEDIndex")
				{
						if( strArrArg[0] != "Help" )
						{
								DestroyObject( goPopUpBgBlack );
								goPopUpBgBlack = null;
								Resources.UnloadUnusedAssets();
						}
				}
		}

		//アイテムを適用
		public	void	setItemUse( string[] strArrArg )
		{
			if(gcPP.getIsTalking())return;

					if( ! bItemUseFlg )
			{
				//金の計算
				int iPricedMoney = gcPP.iHaveMoney - iItemPrice;
				updateHaveMoney(iPricedMoney);
			}
			
				bItemUseFlg = true;
				fFoodInterval = fFoodAppearTimeItem;
				AudioManager.instance._SE_PlayVolume( "kusuri", 1, false );

				S_Footer.S_Gallery.goObj.GetComponent< BoxCollider >().enabled	= false;
				S_Footer.S_Setting.goObj.GetComponent< BoxCollider >().enabled	= false;
		GameObject objTmp;
		objTmp = S_Footer.goObj.transform.FindChild("wallAd").gameObject;
		objTmp.GetComponent<BoxCollider> ().enabled 	= false;
				S_Footer.S_Item.goObj.GetComponent< BoxCollider >().enabled		= false;

		if( goItemUseBg == null ) 
		{
		goItemUseBg = MyMethod.setInstantiate(strGameResPath + "ItemUseBg");
		MyMethod.setParrent ( ref goItemUseBg, ref goPanel1, Vector3.one , Vector3.zero ,"Under");
		}

		// "0" marks a resume from setItemUseOnMidway, where no shop popup is open.
		if( strArrArg[0] != "0" )
		{
				string[]	strArrTmp = new string[1];
				strArrTmp[0] = "Item";
				closePopUp( strArrTmp );
		}
		}

		/// <summary>
		/// Ends the boost and clears the saved boost time. Footer buttons are re-enabled only
		/// in the character room and never during an ending.
		/// </summary>
		public	void	setItemUseEnd()
		{
		bScreenTransition = false;
		bItemUseFlg = false;
				gcPP.setPPItemRestTime( 0 );
				fItemUseTimer = 0f;
				fFoodInterval = fFoodAppearTime;

		GameObject[] goArr = GameObject.FindGameObjectsWithTag( "BonusBG" );
		foreach( GameObject goObj in goArr ) { DestroyObject( goObj ); }
		
		goArr = null;

		goItemUseBg = null;
				Resources.UnloadUnusedAssets();

		if(!bEnding)
		{
		if( GamePropertyMng.iScreenNo == 2 ) changeTwitterBtn();
		else
		{
				S_Footer.S_Gallery.goObj.GetComponent< BoxCollider > ().enabled	= true;
				S_Footer.S_Setting.goObj.GetComponent< BoxCollider > ().enabled	= true;
		GameObject objTmp;
		objTmp = S_Footer.goObj.transform.FindChild("wallAd").gameObject;
		objTmp.GetComponent<BoxCollider> ().enabled 	= true;
				S_Footer.S_Item.goObj.GetComponent< BoxCollider > ().enabled		= true;
		}
		}
		}

		public	void	setFoodFeaver( string[] strArrArg )
		{
				bFoodFeaverFlg = true;

				if( goItemUseBg == null ) 
				{

						goItemUseBg = MyMethod.setInstantiate(strGameResPath + "ItemUseBg");
						MyMethod.setParrent ( ref goItemUseBg, ref goPanel1, Vector3.one , Vector3.zero ,"Under");
				}

				if( strArrArg[0] != "0" )
				{
						string[]	strArrTmp = new string[1];
						strArrTmp[0] = "Item";
						closePopUp( strArrTmp );
				}
		}
		
		public	void	setFoodFeaverEnd()
		{
				bFoodFeaverFlg = false;
		gcPP.setPPItemRestTime( 0 );
		fItemUseTimer = 0f;
				fFoodInterval = fFoodAppearTime;
				
				DestroyObject( goItemUseBg );
				goItemUseBg = null;
				Resources.UnloadUnusedAssets();
		}

	public void changeIconScale( String IconType )
	{
		StartCoroutine ( "waitForChangeIconScale" , IconType );	
	}

	IEnumerator waitForChangeIconScale( String IconType )
	{
		UISprite uisTmp;
		TweenScale twsTmp;
		
		if( IconType == "Food" ){
			uisTmp = uisFoodIcon;
			twsTmp = twsFoodIcon;
		}else{
			uisTmp = uisCoinIcon;
			twsTmp = twsCoinIcon;
		}
		
		uisTmp.depth = 20;
		twsTmp.ResetToBeginning();
		
		twsTmp.enabled = true;
		twsTmp.Play();
		yield return new WaitForSeconds( 0.2f );
		
		uisTmp.depth = 14;
		twsTmp.ResetToBeginning();
	}

		//END

		//ゲームクリアシーンを設定する
		public	void	setEndingStart()
		{
				StartCoroutine( "scEndingStart" );
		}
		
		/// <summary>
		/// Leads into the ending talk. It does nothing while any title is up.
		/// </summary>
		private	IEnumerator	scEndingStart()
		{

				if( goTalkTitle ) yield break;

				if( ! bGalleryOn ) 	PlayerPrefs.SetInt ("isTalking",1);

				goTwitterBoostBtn.SetActive(false);
				goTalkTitle = MyMethod.setInstantiate (   strCommonResPath + "TalkTitle" );
				MyMethod.setParrent ( ref goTalkTitle, ref goPanel5, Vector3.one, Vector3.zero ,"None");
				twaTalkTitle = goTalkTitle.GetComponent< TweenAlpha >();

				goFadeInOut = MyMethod.setInstantiate( "Common/CommonBlack" );
				MyMethod.setParrent(ref goFadeInOut,ref goPanel5,Vector3.one,Vector3.zero,"None");
				twaFadeInOut = goFadeInOut.GetComponent< TweenAlpha >();

				yield return new WaitForSeconds( 1.2f );

				twaTalkTitle.enabled = true;

				// In the gallery the character is only hidden, since the game continues
				// afterwards. Otherwise it is destroyed.
				if( !bGalleryOn ) { Destroy( S_ObjChara.goObj ); S_ObjChara = new MyDataType.ObjCharaType(); }
				else S_ObjChara.goObj.SetActive( false );
				
				uilTalkTitle = goTalkTitle.transform.FindChild ( "TalkTitleLabel" ).gameObject.GetComponent<UILabel>();
				
				
				uilTalkTitle.text = "『退院』";

				TextChange.Instance.delSister();

				TextChange.Instance.readEDPreText();
		yield return new WaitForSeconds( 1.5f );

				twaTalkTitle.PlayReverse();
				twaFadeInOut.PlayReverse();
				
				EventDelegate.Set ( twaFadeInOut.onFinished, new EventDelegate.Callback ( endFadeInOut ) );
				EventDelegate.Set ( twaTalkTitle.onFinished, new EventDelegate.Callback ( endFadeTalkTitle ) );
				
				TextChange.Instance.startTalking();
				
				// Skipping is disabled on the first clear of an ending, or for the true end before
				// ending 3 is complete. Gallery replays can always skip.
				if( ( gcPP.getCompEnd01() == 0 && gcPP.getCompEnd02() == 0 && gcPP.getCompEnd03() == 0 || getTrueEndFlg() && gcPP.getCompEnd03() == 0 ) && ! bGalleryOn ) 
				{ TextChange.Instance.setSkipBtnEnable( false ); }
				else TextChange.Instance.setSkipBtnFunc( "skipEDToSelect" );

				DestroyObject( goBg );
				goBg = null;
				
				DestroyObject( goLvUpBeforeBg );
				goLvUpBeforeBg = null;
				
				goPanel3.SetActive( true );
				
				if( ! bGalleryOn )
				{
						DestroyObject( S_Header.goObj );
						S_Header = new MyDataType.ObjHeaderType();
						DestroyObject( S_Footer.goObj );
						S_Footer = new MyDataType.ObjFooterType();
				}
				else
				{
			S_Header.goObj.SetActive(false);
			S_Footer.goObj.SetActive(false);
				}

				goNextRoomBtn.SetActive( false );
				goFirstRoomBtn.SetActive( false );
				
				GameObject[] goArr = null;
				goArr = GameObject.FindGameObjectsWithTag( "Food" );
				foreach( GameObject goFoodTmp in goArr )
				{
						DestroyObject( goFoodTmp );
				}
				goArr = null;

				// The room is emptied and the stored food counts are zeroed, so no food is
				// restored after the ending.
				listFoodAppear = new List< MyDataType.ObjFoodType >();

				gcPP.setPPInitFoodAppearNum( 1 );
	gcPP.setPPInitFoodAppearNum( 2 );
	gcPP.setPPInitFoodAppearNum( 3 );
	clearMoney();
		yield return new WaitForSeconds( 1.3f);

				goAllNoneActive.SetActive( false );
		}

		//リセット
		public	void	resetGameData()
		{
				goAllNoneActive.SetActive( true );


				StartCoroutine( "scResetgameData" );
		}

public	void	resetWindowScreen()
{
		goPopUpEDStory.transform.FindChild ( "ResetConfirm" ).gameObject.GetComponent<TweenScale>().enabled = true;
		StartCoroutine( "scResetgameData2" );
}

		private	IEnumerator	scResetgameData()
		{
				yield return new WaitForSeconds( 0.5f );

				S_Reset.goObj		= MyMethod.setInstantiate (strGameResPath + "ResetWindow");
				MyMethod.setParrent ( ref S_Reset.goObj,ref goPanel5, Vector3.one, Vector3.zero ,"Under");
				S_Reset.goObjNo	= S_Reset.goObj.transform.FindChild( "No" ).gameObject;
				S_Reset.goObjYes	= S_Reset.goObj.transform.FindChild( "Yes" ).gameObject;

				goAllNoneActive.SetActive( false );
		}

		private	IEnumerator	scResetgameData2()
		{
				yield return new WaitForSeconds( 0.5f );

		goPopUpEDStory.transform.FindChild ( "ResetConfirm" ).gameObject.GetComponent<TweenScale>().enabled = false;
		S_Reset.goObj		= MyMethod.setInstantiate (strGameResPath + "ResetWindow");
		MyMethod.setParrent ( ref S_Reset.goObj,ref goPanel5, Vector3.one, Vector3.zero ,"Under");
		S_Reset.goObjNo	= S_Reset.goObj.transform.FindChild( "No" ).gameObject;
		S_Reset.goObjYes	= S_Reset.goObj.transform.FindChild( "Yes" ).gameObject;

		goAllNoneActive.SetActive( false );
}

		public	void	closeResetGameData()
		{
				goAllNoneActive.SetActive( true );

		S_Reset.goObjNo.GetComponent< TweenScale >().ResetToBeginning();
		S_Reset.goObjNo.GetComponent< TweenScale >().Play();

				StartCoroutine( "scCloseResetGameData" );
		}

		private	IEnumerator	scCloseResetGameData()
		{
		yield return new WaitForSeconds( 0.5f );

		execCloseReseGameWindow();

		goAllNoneActive.SetActive( false );
		}

	public void execCloseReseGameWindow()
		{
		DestroyObject( S_Reset.goObj );
		S_Reset.goObj = null;
		S_Reset = new MyDataType.ObjReset();
			Resources.UnloadUnusedAssets();
		}

		//リセット実行
		public	void	execResetGameData()
		{
				goAllNoneActive.SetActive( true );

		// The round number goes up before the reset, so the next lap reads that lap's text table.
		gcPP.setPPNowRound( gcPP.getPPNowRound() + 1 );


		StartCoroutine( "scExecResetGameData" );
		}

		private	IEnumerator	scExecResetGameData()
		{
				yield return new WaitForSeconds( 1.2f );
				
				startFadeInOut();
				
				yield return new WaitForSeconds( 1.2f );
				bEndNowFlg	= false;
				
				goAllNoneActive.SetActive( false );

		execCloseReseGameWindow();
				bEnding			= false;
				bEndingEnd		= false;

				if( goBg != null ) { DestroyObject( goBg ); goBg = null; }
				if( S_Header.goObj ) { DestroyObject( S_Header.goObj ); S_Header = new MyDataType.ObjHeaderType(); }
				if( S_Footer.goObj ) { DestroyObject( S_Footer.goObj ); S_Footer = new MyDataType.ObjFooterType(); }
				if( S_ObjChara.goObj ) { DestroyObject( S_ObjChara.goObj ); S_ObjChara = new MyDataType.ObjCharaType(); }
								
				
				GameObject[] goArr = GameObject.FindGameObjectsWithTag( "Food" );
				foreach( GameObject goFoodTmp in goArr ) { DestroyObject( goFoodTmp ); }
				goArr = null;

				listFoodAppear = new List< MyDataType.ObjFoodType >();

				gcPP.setPPInitFoodAppearNum( 1 );
				gcPP.setPPInitFoodAppearNum( 2 );
				gcPP.setPPInitFoodAppearNum( 3 );
				TextChange.Instance.delText();
				Resources.UnloadUnusedAssets();
				
				// Saved data is reset last, after all scene objects are gone.
				gcPP.setPPResetGameData();

		}

		public	void	setStartData()
		{
				bEnding		= false;
				bEndingEnd	= false;

				TextChange.Instance.delText();
			

    			gcPP.StartCoroutine( "setPPStart" );
		}

		//フェードインアウト
		public	void	startFadeInOut()
		{
				goFadeInOut	= MyMethod.setInstantiate ( strCommonResPath + "FadeInOut" );
				MyMethod.setParrent ( ref goFadeInOut, ref goPanel5, Vector3.one, Vector3.zero ,"None");
				twaFadeInOut	= goFadeInOut.GetComponent< TweenAlpha >();
				EventDelegate.Set ( twaFadeInOut.onFinished, new EventDelegate.Callback ( endFadeInOut ) );
		}

		public	void	endFadeInOut()
		{
		DestroyObject( goFadeInOut );
		goFadeInOut = null;
				twaFadeInOut = null;
		Resources.UnloadUnusedAssets();
		}

		//===========
		//レビュー
		//===========
		public	void	callReview()
		{
				if( gcPP.iReview == 0 )
				{
						gcPP.setPPeview();
						iFoodMaxNum	= iFoodMaxNumReview;

						// Reviewing happens only once. The raised food limit applies immediately,
						// and JustReview shows the reward on the next launch.
#if UNITY_IOS
						Application.OpenURL( gcApp.iOSReviewUrl );
#else
						Application.OpenURL( gcApp.AndroidReviewUrl );
#endif
						gcPP.setJustReview( 1 );
						closePopUp( new string[]{"Review"} );
				}
		}

		//リリース
		public	void	releaseMemory()
		{
				if( goBg != null ) { DestroyObject( goBg ); goBg = null; }
		DestroyObject( goPanel1 ); DestroyObject( goPanel2 ); DestroyObject( goPanel3 ); DestroyObject( goPanel4 ); DestroyObject( goPanel5 );
		goPanel1 = null; goPanel2 = null; goPanel3 = null; goPanel4 = null; goPanel5 = null;
				Resources.UnloadUnusedAssets();
		}

        public void jadgeCMBallScreen()
        {
			// Integer Range excludes the upper bound, so the roll is 0..iCMBallDrop, and a ball
			// appears when the roll is a multiple of iCMBallDrop. For example, with 5 the roll is
			// 0 to 5 and 0 or 5 hits, a 2-in-6 chance.
			int iRandTmp = UnityEngine.Random.Range( 0, iCMBallDrop + 1);

			if( gcApp.bDebug ) iCMBallDrop = 5;

            if ( iRandTmp % iCMBallDrop == 0 )
            {
                screenCMBall();
            }
        }

		//動画再生
	public	void	showVideoCM()
	{
		movieReward.playMovieReward ();
	}

	public	void	closePopUpCMComp()
	{
		ctrlPopUpCMComp( false );
	}

	//CMゲット
		private	void	ctrlPopUpCMComp( bool bCreate )
		{
				if( bCreate )
				{
			textCSVRead ( gcPP.getPPNowRound());
			sTextLvUp = MyCSVLoad.CSVLoad ( taTextCSVLvUp, false );
						goCMCompPopUp = MyMethod.setInstantiate ( strGameResPath + "CMCompPopUp");
						MyMethod.setParrent ( ref goCMCompPopUp, ref goPanel4, Vector3.one, Vector3.zero ,"Under" );

						goPopUpBgBlack = MyMethod.setInstantiate ( strGameResPath + "PopUpBgBlack");
						MyMethod.setParrent( ref goPopUpBgBlack , ref goPanel4, Vector3.one,Vector3.zero, "None");

						// The video reward adds iGetCMCoin to the saved money.
						int iMoney = gcPP.iHaveMoney + iGetCMCoin;
						updateHaveMoney( iMoney );

						if( GamePropertyMng.iScreenNo == 1 )
						{
								S_Footer.S_HaveFoodNo.goObj.GetComponent< UILabel >().text = gcPP.iHaveFood.ToString();
						}
				}
				else
				{
			if( goCMCompPopUp != null )
			{
				Destroy( goCMCompPopUp );
			}
			if( goPopUpBgBlack != null )
			{
				DestroyObject( goPopUpBgBlack );
			}
				if( GameObject.FindWithTag( "BgBlack" ) ) DestroyObject( GameObject.FindWithTag( "BgBlack" ) );
			goPopUpBgBlack = null;
			goCMCompPopUp = null;
					Resources.UnloadUnusedAssets();
				}
		}
		
		public	void	cMLooked()
		{
				ctrlPopUpCMComp( true );
		}

		public	void	setVideoReward()
		{
			// Portrait orientation is set again when returning from the video.
			Screen.orientation = ScreenOrientation.Portrait;
			closePopUpCMBall();
			cMLooked();

			if( GamePropertyMng.iScreenNo == 1 )
			{
				S_ObjChara.uisObjImgChara.spriteName = "chara" + gcPP.iNowlv.ToString("00") + "_0";
			}
		}

	private	void	tapSister()
	{
		// Tapping the sister does nothing on level 7 from step 3 on.
		if(gcPP.iNowlv == 7 && gcPP.iNowStep >= 3 ) return;
		TextChange.Instance.StopCoroutine( "sisterVoice" );
		TextChange.Instance.StartCoroutine( "sisterVoice" );
	}

	private	void	NurseAdd()
	{
		// Debug food adders do nothing in the character room or when the room is full.
		if(GamePropertyMng.iScreenNo == 1 || listFoodAppear.Count >= iFoodMaxNum)return;
		setAppearFood ( 1 );
	}

	private	void	RFoodAdd()
	{
		if(GamePropertyMng.iScreenNo == 1 || listFoodAppear.Count >= iFoodMaxNum)return;
		setAppearFood ( 2 );
	}

	private	void	SRFoodAdd()
	{
		if(GamePropertyMng.iScreenNo == 1 || listFoodAppear.Count >= iFoodMaxNum)return;
		setAppearFood ( 3 );
	}

	public	void	setCombo()
	{
		uilCombo.text = PlayerPrefs.GetInt("iSuccessionNum",0).ToString();
		goCombo.SetActive(true);
	}

	/// <summary>
	/// When the manager goes away during gallery playback, the talk flag is cleared.
	/// </summary>
	void	OnDestroy()	{
		if( bGalleryOn ) PlayerPrefs.SetInt ("isTalking",0);
	}
}
