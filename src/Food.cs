/*
 * Moves one food sprite around the play area and, when it is eaten, sends it off screen and pays
 * out. Each instance finds its own entry in the manager's listFoodAppear by passing iFoodNum to
 * getFoodTargetNum, and it drives that entry's position tween, scale tween, sprite and collider.
 * Update picks a random target once and starts the position tween, then keeps depth tied to
 * height; stopMove makes it pick again. scFoodEat removes the entry, spawns money and a particle,
 * and starts an iTween exit that ends in desroySelf, while a coroutine credits food after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Food - 動いてるフード
/// </summary>
public class Food : MonoBehaviour {

	GameObject			goManager;
	GameMng				gcGame;										// GameMng

	PPMng				gcPP;										// PPMng


	[HideInInspector]
	public int			iFoodNum;									// フード識別変数

	/// <summary>
	/// Last index found for this food in listFoodAppear; it is looked up again before use because
	/// RemoveAt shifts later entries down.
	/// </summary>
	int					iListNum;
	bool				bMovingFlg = false;							// false:ストップ true:動いてる

	/// <summary>
	/// The horizontal range for the random move target comes from the Inspector; the vertical range
	/// is computed from the walls in Update.
	/// </summary>
	[SerializeField]
	float				fXPosMin;									// フード移動X座標最少
	[SerializeField]
	float				fXPosMax;									// フード移動X座標最大	
	float				fYPosMin;									// フード移動Y座標最少
	float				fYPosMax;									// フード移動Y座標最大
	[HideInInspector]
	public bool			bDepth = true;								// デフォルトでdepth計算するか

	/// <summary>
	/// Seconds taken by the iTween exit move started in scFoodEat.
	/// </summary>
	float				moveTime = 1f;								// フードが出て消えるまでの時間
	/// <summary>
	/// Passed to getTwpDurationTime together with the move's end points to set the tween duration.
	/// </summary>
	float				fMoveSpeed = 0.01f;							// 移動速度（低速）

	/// <summary>
	/// Stays true after a target is picked; stopMove clears it so the next Update picks a new
	/// target and restarts the tween.
	/// </summary>
	bool				bMove = false;								// true:一度でも移動したことがある


	public UISpriteAnimation	uisaFood;							// フードオブジェクト
	public TweenPosition		twpFood;							// 移動TWEEN	
	private UISprite			uisFood;							// フードスプライト
	private TweenScale			twsFood;							// スケール変更TWEEN
	private TweenAlpha			twaFood;							// アルファTWEEN
	private BoxCollider			bcFood;								// フード用BOXCOLLIDER

	float						fScaleStart;							// TWEEN:スタートスケール
	float						fScaleEnd;								// TWEEN:スケール終了時のスケール

	TweenScale					twsObj;									// スケールTWEEN
	float						fDuration;								// duration時間

	/// <summary>
	/// Set in scFoodEat; once it is true, Update returns at once, so the leaving food no longer
	/// retargets or updates its depth.
	/// </summary>
	bool						bTapFlg;								// true:タップ済み


	//-----------------------------------------------
	// Awake
	//-----------------------------------------------
	void Awake () {
		// Picks a random start scale between 0.8 and 1.0 for the TweenScale, with a random
		// duration between 1 and 3 seconds.
		fScaleStart = Random.Range(0.8f, 1.0f);
		uisFood = gameObject.GetComponent<UISprite>();
		twaFood = gameObject.GetComponent<TweenAlpha>();
		bcFood	= gameObject.GetComponent<BoxCollider>();

		twsObj = gameObject.GetComponent<TweenScale>();
		twsObj.duration = Random.Range(1f, 3f);
		twsObj.from.x = fScaleStart;
		twsObj.from.y = fScaleStart;

		twsObj.to.x = fScaleEnd;
		twsObj.to.y = fScaleEnd;

	}

	//-----------------------------------------------
	// シーン開始時の処理
	//-----------------------------------------------
	void Start () {
		// The Manager-tagged object must carry both GameMng and PPMng.
		goManager = GameObject.FindGameObjectWithTag("Manager");
		gcGame = goManager.GetComponent<GameMng>();
		
		gcPP = goManager.GetComponent<PPMng>();
		
		// If gcGame.bEndingEnd is already set when this food starts, the collider of its list
		// entry is disabled.
		if( gcGame.bEndingEnd ){
			gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].bcObj.enabled = false;
		}
		

	}
	
	//-----------------------------------------------
	// 毎フレーム時の処理
	//-----------------------------------------------
	void Update () {
		
		if( bTapFlg == true ){
			return;
		}
		
		// Runs once per target, because bMove stays true until stopMove clears it.
		if( bMove == false ){
			bMove = true;	// 一度企動した
			
			// 移動先座標指定
			float	fRandomX = Random.Range(fXPosMin, fXPosMax);
			
			// The y range runs from 100 units above the lower wall up to the top wall, read each
			// time so the walls' current positions are used.
			fYPosMin = gcGame.goWallDown.transform.localPosition.y + 100f;
			fYPosMax = gcGame.goWallTop.transform.localPosition.y;
			

			float	fRandomY = Random.Range(fYPosMin, fYPosMax);
			

			// Tween
			iListNum = MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum);

			// Style Once plays a single pass from the current position to the target and then
			// stops.
			gcGame.listFoodAppear[iListNum].twpObj.style = UITweener.Style.Once;
			gcGame.listFoodAppear[iListNum].twpObj.from = new Vector3(gcGame.listFoodAppear[iListNum].goObj.transform.localPosition.x, gcGame.listFoodAppear[iListNum].goObj.transform.localPosition.y, 0f);
			gcGame.listFoodAppear[iListNum].twpObj.to = new Vector3(fRandomX, fRandomY, 0f);

			// Faces the target. When the food moves right, for example from x 0 to x 200, a 180°
			// turn about Y mirrors the sprite; otherwise the rotation is reset.
			if( gcGame.listFoodAppear[iListNum].goObj.transform.localPosition.x < fRandomX ){
				gcGame.listFoodAppear[iListNum].goObj.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			}
			else{
				gcGame.listFoodAppear[iListNum].goObj.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			}
			// getTwpDurationTime derives the duration from start x, target x, start y, target y
			// and fMoveSpeed, in that argument order.
			gcGame.listFoodAppear[iListNum].twpObj.duration = 
								MyLibrary.MyMethod.getTwpDurationTime(
										gcGame.listFoodAppear[iListNum].goObj.transform.localPosition.x, 
										fRandomX, 
										gcGame.listFoodAppear[iListNum].goObj.transform.localPosition.y, 
										fRandomY, 
										fMoveSpeed
									);


			// ResetToBeginning comes before Play so the tween starts from the new from value
			// instead of resuming.
			gcGame.listFoodAppear[iListNum].twpObj.ResetToBeginning();
			gcGame.listFoodAppear[iListNum].twpObj.Play();

		}

		if( bDepth == true ){
			iListNum = MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum);
			// Depth is the negated, rounded y, so lower sprites get higher depth. For example, y
			// -120.4 gives depth 120 and y 80 gives -80.
			gcGame.listFoodAppear[iListNum].uisObj.depth = Mathf.RoundToInt(gcGame.listFoodAppear[iListNum].goObj.transform.localPosition.y * -1);

		}
		
	}
	
	//-----------------------------------------------
	// メソッド：移動を止める
	//-----------------------------------------------
	public void stopMove(){
		
		// Only clears the flag; the running tween continues until the next Update replaces it.
		bMove = false;
		
	}
	
	//-----------------------------------------------
	// メソッド：フードタップ処理開始
	//-----------------------------------------------
	public void setTapStart(){
		
		
		// Each line repeats the getFoodTargetNum lookup. This one plays the entry's own
		// AudioSource clip once.
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].goObj.GetComponent<AudioSource>().PlayOneShot(gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].goObj.GetComponent<AudioSource>().clip);

		// Restarts the scale tween, then stops the movement and turns off taps by disabling the
		// position tween and the collider; setTapReset undoes these steps.
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].twsObj.ResetToBeginning();
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].twsObj.Play();
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].twsObj.enabled = true;
		
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].twpObj.enabled = false;
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].bcObj.enabled = false;
		
	}


	//-----------------------------------------------
	// メソッド：フードタップ時の処理をリセットする
	//-----------------------------------------------
	public void setTapReset(){
		
		// Rewinds and disables the scale tween, then turns the position tween and the collider
		// back on, reversing setTapStart.
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].twsObj.ResetToBeginning();
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].twsObj.enabled = false;
		
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].twpObj.enabled = true;
		gcGame.listFoodAppear[MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum)].bcObj.enabled = true;
		
	}
	
	//-----------------------------------------------
	// メソッド：タップスケール終了時の処理
	//-----------------------------------------------
	public void endTapScale(){

	}
	
	//-----------------------------------------------
	// scFoodEat内イベント：餌食べたので、お金発生、餌削除
	//-----------------------------------------------
	void scFoodEat( string[] strAry ){
		// strAry[0] must parse as an int, because it is passed both to createMoney and to
		// waitForDestroy.
		iListNum = MyLibrary.MyMethod.getFoodTargetNum(ref gcGame.listFoodAppear, iFoodNum);
		
		if( iListNum > gcGame.listFoodAppear.Count ){
			return;
		}
		
		// Marks the food as eaten so Update stops, and disables its own collider.
		bTapFlg = true;
		bcFood.enabled = false;
		AudioManager.instance._SE_PlayVolume("food",AudioManager.instance.getSEVol(),false);
		// The exit point has a random y from -500 to 554 (the int Range excludes its max) and x at
		// +600 or -600. Random.Range(1,3) returns 1 or 2, so each side has even odds.
		float	fY = Random.Range(-500, 555);
		float	fX;
		if( Random.Range(1,3) == 1 ){
			fX =  600f;
			// When the move completes, iTween calls desroySelf by name, which destroys the object
			// after moveTime seconds.
			iTween.MoveTo(gameObject, iTween.Hash("x", 600, "y", fY, "easeType", "linear", "isLocal", true, "time", moveTime, "oncomplete", "desroySelf"));
		}
		else{
			fX =  -600f;
			iTween.MoveTo(gameObject, iTween.Hash("x", -600, "y", fY, "easeType", "linear", "isLocal", true, "time", moveTime, "oncomplete", "desroySelf"));
		}
		
		// Uses the same facing rule as Update: the sprite is mirrored when it heads right.
		if( gameObject.transform.localPosition.x < fX ){
			gameObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		}
		else{
			gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		}
		
		generateParticle();

		// Disables the entry's position tween so that only the iTween move positions the food.
		gcGame.listFoodAppear[iListNum].twpObj.enabled = false;
		gcGame.createMoney(int.Parse(strAry[0]), gameObject.transform.localPosition);
		
		
		// The food type is read before RemoveAt, because after removal iListNum points at a
		// different entry or past the end of the list.
		gcPP.setPPDelFoodAppearNum(gcGame.listFoodAppear[iListNum].iFoodType);

		gcGame.listFoodAppear.RemoveAt(iListNum);
		
		// The coroutine is started by name with one int argument. Its 0.8 s wait ends before
		// iTween destroys the object at moveTime (1 s), so it finishes.
		StartCoroutine("waitForDestroy", int.Parse(strAry[0]));


	}
	// CO内イベント：タップした餌を食べて、食べ終わるまで待機してから所持餌を増やし、テキスト更新
	IEnumerator waitForDestroy(int iFoodNo){
		yield return new WaitForSeconds(0.8f);

		// Food numbers 1 to 3 add that amount through setPPAddFoodPlus; any other value uses
		// setPPAddFood. The food text is then refreshed and unused assets are unloaded.
		switch( iFoodNo ){
			case 1:
				gcPP.setPPAddFoodPlus(1);
				break;
			case 2:
				gcPP.setPPAddFoodPlus(2);
				break;
			case 3:
				gcPP.setPPAddFoodPlus(3);
				break;
			default:
				gcPP.setPPAddFood();
				break;
		}

		gcGame.updateFoodtext();
		
		Resources.UnloadUnusedAssets();
	
	}
	
	//-----------------------------------------------
	// メソッド：消去する
	//-----------------------------------------------
	void desroySelf () {
		Destroy(gameObject);
	}
	
	
	//-----------------------------------------------
	// メソッド：エフェクト発生
	//-----------------------------------------------
	void generateParticle(){
		// Clones the manager's particle prefab and parents it to goPanel3 at this food's local
		// position with unit scale.
		GameObject	goEffect = (GameObject)Instantiate( gcGame.goFoodParticle );
		MyLibrary.MyMethod.setParrent(ref goEffect, ref gcGame.goPanel3, Vector3.one, gameObject.transform.localPosition, "Under");
		goEffect.SetActive(true);

		ParticleSystem ps = goEffect.GetComponent<ParticleSystem>();
		// Only looping systems get the CFX auto-stop and auto-destruct components.
		if (ps != null && ps.loop){
			ps.gameObject.AddComponent<CFX_AutoStopLoopedEffect>();
			ps.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}

		
		
	}	


}
