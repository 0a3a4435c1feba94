/*
 * Plays a short press pulse on a button: BtnScaling rewinds the TweenScale, and a coroutine
 * enables it for 0.08 seconds, then disables and rewinds it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// FoodBtnCtr - シーン上のフード運ぶ用フードのUI制御用
/// </summary>
public class FoodBtnCtr : MonoBehaviour {

	TweenScale		twsObj;
	float			fTwsDuration = 0.08f;


	void Start () {
	
		twsObj = gameObject.GetComponent<TweenScale>();
		twsObj.duration = fTwsDuration;
		
	}
	
	public void BtnScaling(){
		twsObj.ResetToBeginning();
		StartCoroutine(waitForBtnScaling());
	}
	
	IEnumerator waitForBtnScaling(){

		twsObj.enabled = true;
		
		// TWEEN時間待つ
		yield return new WaitForSeconds( fTwsDuration );
		
		twsObj.enabled = false;
		twsObj.ResetToBeginning();
		
	}

}
