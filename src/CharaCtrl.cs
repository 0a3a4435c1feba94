/*
 * Drives the main character in the game scene: random wandering, idle bobbing, spoken lines and
 * the eat-food sequence, all through state held on GameMng (E_CharaState, S_ObjChara, bLvUp,
 * bEndingEnd) and PPMng (level, food count). Movement runs on the character's TweenPosition, whose
 * onFinished callback is switched between setCharaObjTwpEnd (wander loop: move, idle two seconds,
 * move again) and execFoodEat (eat loop). Food taps queue ids in listFoodEat, and bEat lets only
 * the first tap start a move; scFoodEat then takes up the next queued id after each bite.
 * Coroutines are started by name so stopCharaCoroutine can cancel them by name.
 */
using UnityEngine;
using System.Collections;
using MyLibrary;
using EnumCharaState = MyLibrary.MyDataType.EnumCharaState;

/// <summary>
/// 敵の動きのロジック
/// </summary>
public class CharaCtrl : MonoBehaviour {
	//マネージャー
	private GameObject			goManager;
	private GameMng				gcGame;
	private PPMng				gcPP;

	//所持エサ数
	private GameObject			goHaveFoodNo;
	private UILabel				uilHaveFoodNo;

	//エサボタン
	private TweenScale			twsFoodBtn;
	private FoodBtnCtr			fbCtr;
	private UISprite			uisBoodBtn;

	//エサEat管理
	[HideInInspector]public bool		bEat = false;
	/// <summary>
	/// Index into gcGame.listFoodAppear of the food currently targeted, found by
	/// MyMethod.getFoodTargetNum in execFoodEatMove.
	/// </summary>
	[HideInInspector]public int			iFoodListNum = 0;

	//都合上、一時的に格納場所
	private GameObject			goTmp;

	//キャラの画像
	private GameObject			goCharaImg;

	//自動移動スピード
	private float				fMoveSpeed = 0.0075f;
	//エサを食べる時のスピード
	private float				fMoveSpeedFast = 0.001f;
	/// <summary>
	/// These speeds are the last argument to MyMethod.getTwpDurationTime; execFoodEatMove uses
	/// fMoveSpeedFast once more than one food is queued, and fMoveSpeedFastItem when
	/// gcGame.bItemUseFlg is also set.
	/// </summary>
	private float				fMoveSpeedFastItem = 0.0005f;
	//食べる時の演出待機時間
	private float				fEatActWaitTime1 = 0.5f;
	/// <summary>
	/// Pauses inside scFoodEat before and after the bite frame; execFoodEat sets both to 0.2 before
	/// every bite, so these starting values are replaced on the first bite.
	/// </summary>
	private float				fEatActWaitTime2 = 1.0f;

	//セリフする時の音声待機時間
	private float				fVoiceLength;

	private bool				isPlayAnimation = true;

	void OnDestroy(){
		// Stopped first so no named coroutine resumes after the references below are cleared.
		stopCharaCoroutine();

		goManager = null;
		gcGame = null;
		gcPP = null;
		fbCtr = null;
		uisBoodBtn = null;
		fMoveSpeed = 0f;
		fMoveSpeedFast = 0f;
		bEat = false;
		iFoodListNum = 0;
		fEatActWaitTime1 = 0f;
		fEatActWaitTime2 = 0f;
		goTmp = null;
	}
	void Start(){
		// Needs an object tagged Manager carrying both GameMng and PPMng; Update and the other
		// methods use gcGame and gcPP without checks.
		goManager = GameObject.FindGameObjectWithTag("Manager");
		gcGame = goManager.GetComponent<GameMng>();
		gcPP = goManager.GetComponent<PPMng>();

		goCharaImg = gameObject.transform.FindChild("ImgChara").gameObject;

		// Must run after gcGame is set, since it reads gcGame.bLvUp.
		setHaveFoodNo();

		//プロパティ設定
		gcGame.setCharaProperty(ref gcGame.S_ObjChara);

		//主キャラを動く
		if(gcGame.bEndingEnd){
			setCharaIdol();
		}else{
			setCharaAutoMove();
		}

		getFoodBtn();

	}

	void Update(){
		// Before the ending, a level-up halts the named coroutines every frame; otherwise, outside
		// the eating states, depth follows height so lower characters draw over higher ones, e.g.
		// y=100 with fYPosDepth=20 gives depth -80, and y=-50 gives 70.
		if(!gcGame.bEndingEnd){
			if(gcGame.bLvUp){
				stopCharaCoroutine();
			}else if(gcGame.E_CharaState!=EnumCharaState.Eat &&
				gcGame.E_CharaState!=EnumCharaState.MoveEat &&
				gcGame.S_ObjChara.uisObjImgChara){
				//Y座標で表示順を変える
				gcGame.S_ObjChara.uisObjImgChara.depth =
					Mathf.RoundToInt( (gcGame.S_ObjChara.goObj.transform.localPosition.y - gcGame.arrS_CPDT[ gcPP.iNowlv-1 ].fYPosDepth) * -1f );
			}
		}
	}

	//==========================================
	//エサボタンの参照
	//==========================================
	public void getFoodBtn(){
		// If no FoodBtn-tagged object exists, fbCtr and uisBoodBtn keep their previous values.
		if(GameObject.FindWithTag("FoodBtn")){
			fbCtr = GameObject.FindWithTag("FoodBtn").GetComponent<FoodBtnCtr>();
			uisBoodBtn = GameObject.FindWithTag("FoodBtn").GetComponent<UISprite>();
		}
	}
	/// <summary>
	/// 所持ポイント
	/// </summary>
	public void setHaveFoodNo(){
		// Skipped during a level-up, leaving uilHaveFoodNo as it was; execFoodEat writes the food
		// count to this label.
		if(!gcGame.bLvUp){
			goHaveFoodNo = GameObject.FindGameObjectWithTag("HaveFoodNo");
			if(goHaveFoodNo){
				uilHaveFoodNo = goHaveFoodNo.GetComponent<UILabel>();
			}
		}
	}

	//==========================================
	//ゲームシーン専用
	//キャラの行動
	//==========================================
	/// <summary>
	/// エサをあげる前のランダム移動とラベル位置調整
	/// TweenPositionのコールバックから取る
	/// </summary>
	public void setCharaAutoMove(){
		// Wandering is suppressed after the ending, during a level-up and while bEat is set; the
		// bEat guard keeps stopVoice, called at the start of execFoodEatMove, from starting a
		// wander over the eat move.
		if(gcGame.bEndingEnd || gcGame.bLvUp)return;
		if(bEat)return;

		//停止状態
		stopCharaIdol();

		//自動移動に切り替え
		gcGame.E_CharaState=EnumCharaState.Move;
		// arrS_CPDT is indexed by iNowlv-1, so levels start at 1.
		float fXpos=UnityEngine.Random.Range( gcGame.arrS_CPDT[ gcPP.iNowlv-1 ].fXposMin, gcGame.arrS_CPDT[ gcPP.iNowlv-1 ].fXposMax );

		// The lower Y bound is pushed down by fYPosPivotDiff, e.g. fYposMin=-100 and
		// fYPosPivotDiff=30 give a range of -130 to fYposMax.
		float temp_fYposMin = gcGame.arrS_CPDT[ gcPP.iNowlv-1 ].fYposMin - gcGame.arrS_CPDT[ gcPP.iNowlv-1 ].fYPosPivotDiff;
		float temp_fYposMax = gcGame.arrS_CPDT[ gcPP.iNowlv-1 ].fYposMax;

		float fYpos=UnityEngine.Random.Range( temp_fYposMin, temp_fYposMax );

		// The tween starts from the current position, so an interrupted move continues from where
		// the character stands.
		gcGame.S_ObjChara.twpObj.style=UITweener.Style.Once;
		gcGame.S_ObjChara.twpObj.from=new Vector3( gcGame.S_ObjChara.goObj.transform.localPosition.x,gcGame.S_ObjChara.goObj.transform.localPosition.y,0f );
		gcGame.S_ObjChara.twpObj.to=new Vector3( fXpos, fYpos, 0f );

		//origin 位置
		if( gcGame.S_ObjChara.goObj.transform.localPosition.x < fXpos ){
			if ( gcPP.iNowlv == 1
				|| gcPP.iNowlv == 3
				|| gcPP.iNowlv == 4
				|| gcPP.iNowlv == 7
			 ){
				MyMethod.setLocalRotate(ref gcGame.S_ObjChara.goObjImgChara, Vector3.zero);
			}else{
				MyMethod.setLocalRotate(ref gcGame.S_ObjChara.goObjImgChara, new Vector3(0f,-180f,0f) );
			}
			MyMethod.setLocalRotate(ref gcGame.S_ObjChara.goObjImgChara, new Vector3(0f,-180f,0f) );
		}else{
			if ( gcPP.iNowlv == 1
				|| gcPP.iNowlv == 3
				|| gcPP.iNowlv == 4
				|| gcPP.iNowlv == 7
			 ){
				MyMethod.setLocalRotate(ref gcGame.S_ObjChara.goObjImgChara, new Vector3(0f,-180f,0f) );
			}else{
				MyMethod.setLocalRotate(ref gcGame.S_ObjChara.goObjImgChara, Vector3.zero);
			}
			MyMethod.setLocalRotate(ref gcGame.S_ObjChara.goObjImgChara, Vector3.zero);
		}

		//移動時間を距離で変更
		gcGame.S_ObjChara.twpObj.duration =
						MyMethod.getTwpDurationTime(gcGame.S_ObjChara.goObj.transform.localPosition.x,fXpos,gcGame.S_ObjChara.goObj.transform.localPosition.y,fYpos,fMoveSpeed);
		//Tweenリセット
		gcGame.S_ObjChara.twpObj.ResetToBeginning();

		if(gcGame.S_ObjChara.uisaObjImgChara)gcGame.S_ObjChara.uisaObjImgChara.enabled=true;

		// Duration came from the distance between both points and fMoveSpeed; when the tween ends,
		// its onFinished callback, which scFoodEat sets to setCharaObjTwpEnd, continues the loop.
		gcGame.S_ObjChara.twpObj.Play();
	}

	/// <summary>
	/// キャラのtweenPositionの終点のコールバック
	/// </summary>
	public void setCharaObjTwpEnd(){
		// Called when the move tween ends, and directly from scFoodEat after a bite.
		if(gcGame.bEndingEnd)return;

		// A finished move or bite leads to idle and, two seconds later, a new wander; nothing
		// restarts if the character is already idling, idle or talking.
		if(!gcGame.bLvUp){
			//エサを食べ終わって、移動終了した場合は、待機状態になる
			if( gcGame.E_CharaState!=EnumCharaState.Idoling &&
				gcGame.E_CharaState!=EnumCharaState.Idol &&
				gcGame.E_CharaState!=EnumCharaState.Serif){
				setCharaIdol();
				// Started by name so stopCharaCoroutine and stopCharaCoroutineEat can cancel it.
				StartCoroutine("scSetCharaIdolingEnd");
			}
		}else{
			// During a level-up the tween end triggers the level-up effect instead, unless
			// gcGame.bEnding is set.
			if(!gcGame.bEnding){
				gcGame.setLvUpEffect();
			}
			//上記は回転アニメとSE用
		}
	}

	/// <summary>
	/// キャラの停止状態の後にキャラをランダム移動
	/// </summary>
	/// <returns>The chara idoling end.</returns>
	IEnumerator scSetCharaIdolingEnd(){
		//ふわふわ動きながらも、2秒間一時停止
		yield return new WaitForSeconds( 2.0f );
		//自動移動にする
		gcGame.E_CharaState=EnumCharaState.Idol;
		setCharaAutoMove();
	}

	/// <summary>
	/// 停止状態のフラグ切替
	/// </summary>
	public void setCharaIdol(){
		// Runs outside level-ups and also after the ending, when Start and stopVoice call it
		// instead of wandering; level 3, for example, gets the sprite chara03_0.
		if(!gcGame.bLvUp || gcGame.bEndingEnd){
			//停止状態
			if(gcGame.S_ObjChara.uisaObjImgChara)gcGame.S_ObjChara.uisaObjImgChara.enabled=false;
			gcGame.S_ObjChara.uisObjImgChara.spriteName="chara"+gcPP.iNowlv.ToString("00")+"_0";
			gcGame.E_CharaState=EnumCharaState.Idoling;
			setUpDownAct();
		}
	}
	/// <summary>
	/// SetUp downs the act.
	/// </summary>
	public void setUpDownAct(){
		if(!gcGame.bLvUp){
		// Bobs the image 10 units upward with its own TweenPosition; stopCharaIdol disables that
		// tween and snaps the image back to zero.
		gcGame.S_ObjChara.twpObjImgChara.from=Vector3.zero;
		gcGame.S_ObjChara.twpObjImgChara.to=new Vector3(0f,10f,0f);
		gcGame.S_ObjChara.twpObjImgChara.PlayForward();
		}
	}
	/// <summary>
	/// 主キャラの停止
	/// </summary>
	public void stopCharaIdol(){
		if(gcGame.bEndingEnd)return;

		if(!gcGame.bLvUp){
			//停止状態
			gcGame.S_ObjChara.twpObjImgChara.enabled=false;
			gcGame.S_ObjChara.goObjImgChara.transform.localPosition=Vector3.zero;
		}
	}

	//==========================================
	//ゲームシーン専用
	//キャラの音声
	//==========================================
	/// <summary>
	/// キャラがセリフ
	/// </summary>
	public void ctrlCharaVoice(){
		if(!gcGame.bLvUp){
			//キャラボイス専用オブジェクト生成
			if(!gcGame.asCharaVoice){
			// Requires an object named CharaVoice; the AudioSource is added once and kept on
			// gcGame.asCharaVoice.
			goTmp = GameObject.Find("CharaVoice");
			goTmp.AddComponent<AudioSource>();
			gcGame.asCharaVoice = goTmp.GetComponent<AudioSource>();
			goTmp = null;
			}

			//当たり判定を切り替え
			gcGame.S_ObjChara.goObjImgEat.SetActive(false);
			// While talking, the eat effect is hidden, the food button panel is dimmed to 0.3
			// alpha, goAllNoneActive is shown and food colliders are off; stopVoice undoes each of
			// these.
			gcGame.goPanel3.GetComponent<UIPanel>().alpha=0.3f;			//エサボタン
			gcGame.goAllNoneActive.SetActive(true);
			gcGame.setFoodObjCollider(false);			//エサ
			//全てに共通のコルーチンを停止する
			stopCharaCoroutine();
			//自動移動を停止
			gcGame.S_ObjChara.twpObj.enabled=false;
		 	//フラグ切替
			gcGame.E_CharaState = EnumCharaState.Serif;
			//"ゆらゆら"しない
			gcGame.S_ObjChara.uisaObjImgChara.enabled=false;
			//停止状態の画像に切り替える
			gcGame.S_ObjChara.uisObjImgChara.spriteName="chara"+gcPP.iNowlv.ToString("00")+"_00";
			//ふわふわ浮くtwp
			setUpDownAct();
			
			// Integer Random.Range excludes its maximum, so iRnd runs from 1 to iMaxVoice.
			int iRnd = UnityEngine.Random.Range(1,gcGame.iMaxVoice+1);
			
			// Each level owns a block of iMaxVoice clips: with iMaxVoice=5, level 3 and iRnd=2 the
			// number is 2+10=12, giving Chara3/virus_voice_012 and the balloon sprite
			// Chara03_serif02.
			string strClip="Chara"+gcPP.iNowlv.ToString()+"/virus_voice_"+((iRnd)+((gcPP.iNowlv-1)*gcGame.iMaxVoice)).ToString("000");
			
			////////////////////////
			//キャラセリフ
			AudioManager.instance._VOICE_Play(strClip,false,true);
			//前回を保持
			fVoiceLength=AudioManager.instance._VOICE_ReturnAudioLength(strClip);
			
			//エサボタンの当たり判定を無効
			gcGame.S_ObjChara.bcObjImgChara.enabled=false;

			//セリフの切り替え
			gcGame.S_ObjChara.uisObjImgSerif.spriteName="Chara"+gcPP.iNowlv.ToString("00")+"_serif"+iRnd.ToString("00");
			gcGame.S_ObjChara.goObjImgSerif.SetActive(true);
			
			//ゆらゆら方向で相対位置を変える
			DebugLogger.Log(gcGame.S_ObjChara.bcObjImgChara.transform.localRotation.y);

			// localRotation.y is a quaternion component, 0 with no turn and -1 after a -180 degree
			// turn about Y; for levels 10 and 11 it places the balloon on the matching side, while
			// other levels keep its current position.
			if ( gcPP.iNowlv == 10 ) {
				if(gcGame.S_ObjChara.bcObjImgChara.transform.localRotation.y==0f){
					gcGame.S_ObjChara.goObjImgSerif.transform.localPosition = new Vector3( 240f, 82f, 0f);
				}
			}
			if ( gcPP.iNowlv == 10 ) {
				if(gcGame.S_ObjChara.bcObjImgChara.transform.localRotation.y==-1f){
					gcGame.S_ObjChara.goObjImgSerif.transform.localPosition = new Vector3( 40f, 82f, 0f);
				}
			}
			if ( gcPP.iNowlv == 11 ) {
				if(gcGame.S_ObjChara.bcObjImgChara.transform.localRotation.y==0f){
					gcGame.S_ObjChara.goObjImgSerif.transform.localPosition = new Vector3( 90f, 100f, 0f);
				}
			}
			if ( gcPP.iNowlv == 11 ) {
				if(gcGame.S_ObjChara.bcObjImgChara.transform.localRotation.y==-1f){
					gcGame.S_ObjChara.goObjImgSerif.transform.localPosition = new Vector3( 240f, 100f, 0f);
				}
			}
			
			//セリフ終了時
			StartCoroutine("scCharaVoicePlay");
		}
	}
	/// <summary>
	/// レベルアップ時の画面からの呼出用
	/// </summary>
	public void lvUpCharaVoice(){
		//キャラボイス専用オブジェクト生成
		if(!gcGame.asCharaVoice){
		goTmp = GameObject.Find("CharaVoice");
		goTmp.AddComponent<AudioSource>();
		gcGame.asCharaVoice = goTmp.GetComponent<AudioSource>();
		goTmp = null;
		}
		// Plays no clip itself; it waits out whatever length fVoiceLength last held, then runs
		// stopVoice.
		StartCoroutine("scCharaVoicePlay");
	}
	/// <summary>
	/// SE流して表示切替
	/// </summary>
	/// <returns>The chara voice play.</returns>
	private IEnumerator scCharaVoicePlay(){
		// fVoiceLength holds the length of the last clip started by ctrlCharaVoice or execFoodEat.
		yield return new WaitForSeconds(fVoiceLength);
		gcGame.goPanel3.GetComponent<UIPanel>().alpha=1f;
		stopVoice();
	}

	/// <summary>
	/// Stops the voice.
	/// </summary>
	public void stopVoice(){
		// Restores what ctrlCharaVoice changed; execFoodEatMove also calls it before each move,
		// where the bEat guard in setCharaAutoMove stops it from starting a wander.
		gcGame.goPanel3.GetComponent<UIPanel>().alpha=1f;

		AudioManager.instance._VOICE_StopALL(false);
		AudioManager.instance._VOICE_DestroyALL(false);
		//オーディオの使い回しが出来ないので、破棄
		Resources.UnloadUnusedAssets();

		gcGame.S_ObjChara.bcObjImgChara.enabled=true;
		gcGame.S_ObjChara.goObjImgSerif.SetActive(false);

		//主キャラを動く
		if(gcGame.bEndingEnd){
			setCharaIdol();
		}else{
			setCharaAutoMove();
		}

		gcGame.setFoodObjCollider(true);
		gcGame.goAllNoneActive.SetActive(false);
		gcGame.changeFotterCollider(true);
	}

	//==========================================
	//ゲームシーン専用
	//エサの実行
	//==========================================
	/// <summary>
	/// リスト登録と、動きフラグ切替
	/// </summary>
	/// <param name="strArrArg">String arr argument.</param>
	public void setFoodEatMove(string[] strArrArg){
		if(gcGame.bEndingEnd)return;

		if(!gcGame.bLvUp){
			//リストへ食って対象を登録
			gcGame.listFoodEat.Add(strArrArg[0]);

			// Every tap queues its id, but only the first while not eating starts a move; the rest
			// wait for scFoodEat to take them up.
			if(bEat)return;
			bEat=true;

			execFoodEatMove(strArrArg);
		 }
	}
	/// <summary>
	/// 通常/チップ移動の計算処理
	/// </summary>
	/// <param name="strArrArg">String arr argument.</param>
	public void execFoodEatMove(string[] strArrArg){
		if(gcGame.bEndingEnd)return;

		// Unlike stopCharaCoroutine, the stop below leaves scFoodEat running, because scFoodEat
		// calls this method for the next queued food; it still cancels the idle timer that
		// setCharaObjTwpEnd has just started.
		if(!gcGame.bLvUp){
			//ヴォイス止める
			stopVoice();
			//当たり判定を切り替え
			gcGame.S_ObjChara.bcObjImgChara.enabled=false;
			//全てに共通のコルーチンを停止する
			stopCharaCoroutineEat();
			//停止状態
			stopCharaIdol();
			//フラグ切替
			gcGame.E_CharaState=EnumCharaState.MoveEat;

			//どのえさを食べるかのTag
			iFoodListNum = MyMethod.getFoodTargetNum( ref gcGame.listFoodAppear, int.Parse(strArrArg[0]) );
			//座標調整
			float fXpos=gcGame.listFoodAppear[iFoodListNum].goObj.transform.localPosition.x;
			// Stops short of the food on the side nearer the centre: food at x=200 with
			// fXPosEatDiff=50 gives 150, and at x=-200 gives -150; Y is raised by fYPosEatDiff.
			if(0f<fXpos){
				fXpos-=gcGame.arrS_CPDT[gcPP.iNowlv-1].fXPosEatDiff;
			}else{
				fXpos+=gcGame.arrS_CPDT[gcPP.iNowlv-1].fXPosEatDiff;
			}
			float fYpos=gcGame.listFoodAppear[iFoodListNum].goObj.transform.localPosition.y;
			fYpos+= gcGame.arrS_CPDT[gcPP.iNowlv-1].fYPosEatDiff;
			
			//origin 位置/////////ここから
			if( gcGame.S_ObjChara.goObj.transform.localPosition.x < fXpos){
				MyMethod.setLocalRotate(ref gcGame.S_ObjChara.goObjImgChara, new Vector3(0f,180f,0f) );
			}else{
				MyMethod.setLocalRotate(ref gcGame.S_ObjChara.goObjImgChara, Vector3.zero);
			}
			
			//スピードの設定(1=連続)
			float fMoveSpeedTmp=fMoveSpeed;						//遅い
			// listFoodEat still holds the current id, so a Count above 1 means more food is
			// waiting.
			if(1<gcGame.listFoodEat.Count){
				fMoveSpeedTmp=fMoveSpeedFast;					//早い
				if(gcGame.bItemUseFlg){
					fMoveSpeedTmp=fMoveSpeedFastItem;			//超早い
				}
			}
			
			//移動させてから実効
			gcGame.S_ObjChara.twpObj.style=UITweener.Style.Once;
			gcGame.S_ObjChara.twpObj.from=new Vector3( gcGame.S_ObjChara.goObj.transform.localPosition.x,gcGame.S_ObjChara.goObj.transform.localPosition.y,0f );
			gcGame.S_ObjChara.twpObj.to=new Vector3( fXpos, fYpos, 0f );
			//移動時間を距離で変更
			gcGame.S_ObjChara.twpObj.duration =
				MyMethod.getTwpDurationTime(gcGame.S_ObjChara.goObj.transform.localPosition.x,fXpos,gcGame.S_ObjChara.goObj.transform.localPosition.y,fYpos,fMoveSpeedTmp);
			// Disabling before ResetToBeginning and enabling after Play restarts the tween from
			// the new from value, even if a wander was mid-way.
			gcGame.S_ObjChara.twpObj.enabled=false;
			//Tweenリセット
			gcGame.S_ObjChara.twpObj.ResetToBeginning();
			
			//移動再開
			gcGame.S_ObjChara.twpObj.Play();
			// On arrival the onFinished callback, replaced by EventDelegate.Set below, runs
			// execFoodEat; scFoodEat puts setCharaObjTwpEnd back after the bite.
			gcGame.S_ObjChara.twpObj.enabled=true;

			//"ゆらゆら"を停止する
			gcGame.S_ObjChara.uisaObjImgChara.Reset();
			gcGame.S_ObjChara.uisaObjImgChara.enabled=true;

			//エサを食べる
			EventDelegate.Set(gcGame.S_ObjChara.twpObj.onFinished, execFoodEat);
		}
	}
	/// <summary>
	/// Eat用フラグ操作
	/// </summary>
	public void execFoodEat(){
		// Runs as the move tween's onFinished callback set by execFoodEatMove.
		if(gcGame.bEndingEnd || gcPP.iHaveFood<=0)return;

		//食べる演出時には、当たり判定無効
		gcGame.changeFotterCollider(false);
		
		// Level 11 without the bTrueEndFlg preference plays only the kiru SE; otherwise the attack
		// SE plays with voice 4 of the level's block, e.g. level 2 with iMaxVoice=5 gives 4+5=9,
		// clip Chara2/virus_voice_009.
		if ( PlayerPrefs.GetInt("bTrueEndFlg", 0) == 0 && gcPP.iNowlv == 11 ) {
			AudioManager.instance._SE_PlayVolume("kiru", AudioManager.instance.getSEVol(), false);
		}else{
			////////////////////////
			//攻撃SE
			AudioManager.instance._SE_PlayVolume("atk", AudioManager.instance.getSEVol(), false);
			////////////////////////
			//キャラセリフ
			gcGame.S_ObjChara.uisObjImgSerif.spriteName="Chara"+gcPP.iNowlv.ToString("00")+"_serif04";
			
			string strClip="Chara"+gcPP.iNowlv.ToString()+"/virus_voice_"+(4+((gcPP.iNowlv-1)*gcGame.iMaxVoice)).ToString("000");
			//ストップをしつつ
			AudioManager.instance._VOICE_Stop( new string[]{ strClip } );
			//再生
			AudioManager.instance._VOICE_Play(strClip,false,true);
			//前回を保持
			fVoiceLength=AudioManager.instance._VOICE_ReturnAudioLength(strClip);
		}

		// Each bite consumes one food, saves the count through setPPHaveFood, updates the label
		// and greys the button when none are left.
		if(!gcGame.bLvUp && gcPP.iHaveFood>0){
			//フードエフェクト
			gcGame.foodGive=true;
			gcGame.foodEffect();
			gcGame.jadgeCMBallScreen();

			//エサボタン演出制御
			fbCtr.BtnScaling();
			
			//ふわふわ空中停止を停止する
			gcGame.S_ObjChara.twpObj.enabled=false;
			//フラグを切り替える
			gcGame.E_CharaState = EnumCharaState.Eat;
			//"ゆらゆら"を停止する
			gcGame.S_ObjChara.uisaObjImgChara.enabled=false;
			//画像をEat用の行動に切り替える
			if ( PlayerPrefs.GetInt("bTrueEndFlg", 0) == 1 && gcPP.iNowlv == 11 ) {
				// After the true ending, level 11 uses frames _6 and _7 instead of _3 and _4.
				gcGame.S_ObjChara.uisObjImgChara.spriteName="chara"+gcPP.iNowlv.ToString("00")+"_6";
			}else{
				gcGame.S_ObjChara.uisObjImgChara.spriteName="chara"+gcPP.iNowlv.ToString("00")+"_3";
			}
			//コルーチン時間を短く
			fEatActWaitTime1=0.2f;
			fEatActWaitTime2=0.2f;
			//ふつうは消費
			gcPP.iHaveFood--;
			gcPP.setPPHaveFood( gcPP.iHaveFood );
			//UIも同時
			uilHaveFoodNo.text=gcPP.iHaveFood.ToString();
			//０だったら、ボタンの画像をエサが少ないに切り替える
			if(gcPP.iHaveFood<=0){
				uisBoodBtn.color=new Color32(70,70,70,255);
			}
			//動く
			StartCoroutine("scFoodEat");
		}
	}
	/// <summary>
	/// エサを食べる演出処理SE付き
	/// </summary>
	/// <returns>The food eat.</returns>
	private IEnumerator scFoodEat(){
		//エフェクト切り替えと、SE
		yield return new WaitForSeconds( fEatActWaitTime1 );
		// Plays the clip already assigned to the character object's AudioSource.
		gcGame.S_ObjChara.goObj.GetComponent<AudioSource>().PlayOneShot( gcGame.S_ObjChara.goObj.GetComponent<AudioSource>().clip );
		//"ときめく瞬間"に切り替える
		if ( PlayerPrefs.GetInt("bTrueEndFlg", 0) == 1 && gcPP.iNowlv == 11 ) {
			gcGame.S_ObjChara.uisObjImgChara.spriteName="chara"+gcPP.iNowlv.ToString("00")+"_7";
		}else{
			gcGame.S_ObjChara.uisObjImgChara.spriteName="chara"+gcPP.iNowlv.ToString("00")+"_4";
		}
		gcGame.S_ObjChara.goObjImgEat.SetActive(true);
		
		//1秒ポーズ後、char行動END->エサを食べ続けるか、ストップするか
		yield return new WaitForSeconds( fEatActWaitTime2 );
		//ELの停止
		gcGame.S_ObjChara.goObjImgEat.SetActive(false);
		
		// Restores the wander callback and calls it directly, since no tween end will arrive now;
		// this idles the character and starts the two-second timer.
		EventDelegate.Set(gcGame.S_ObjChara.twpObj.onFinished, setCharaObjTwpEnd);
		if(!gcGame.bLvUp){
		setCharaObjTwpEnd();
		}
		
		//当たり判定を戻す
		gcGame.S_ObjChara.bcObjImgChara.enabled=true;
		
		//フィーバーチェック
		gcGame.addExp(1);
		
		//リストの呼び出し
		if(!gcGame.bLvUp){
			// With food still queued the next move starts, and its stopCharaCoroutineEat cancels
			// that timer; otherwise bEat is cleared so the timer's setCharaAutoMove can wander
			// again. Count is tested first, so an empty list is never indexed.
			if( 0<gcGame.listFoodEat.Count && gcGame.listFoodEat[0]!=string.Empty && gcGame.listFoodEat[0]!=null ){
				execFoodEatMove( new string[]{ gcGame.listFoodEat[0] } );
			}else{
				bEat=false;
			}
		}

		// Reached on both branches, re-enabling the footer colliders turned off in execFoodEat.
		gcGame.changeFotterCollider(true);
	}

	/// <summary>
	/// 特定のコルーチンを停止させる　Charaシーンをまたいだ共通mate
	/// </summary>
	public void stopCharaCoroutine(){
		// StopCoroutine with a string stops only coroutines started with that same string, which
		// is why every StartCoroutine here passes a name.
		StopCoroutine("scSetCharaIdolingEnd");
		StopCoroutine("scCharaVoicePlay");
		StopCoroutine("scFoodEat");
	}
	public void stopCharaCoroutineEat(){
		// Same as stopCharaCoroutine without scFoodEat, for use from inside the eat loop.
		StopCoroutine("scSetCharaIdolingEnd");
		StopCoroutine("scCharaVoicePlay");
	}
}
