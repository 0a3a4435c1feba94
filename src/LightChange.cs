/*
 * Flickers a light by replaying its alpha tween forward with a random duration of 0.1 to 2
 * seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// LightChange - ライトの変化制御
/// </summary>
public class LightChange : MonoBehaviour {
	
	TweenAlpha	twaObj;
	
	void Awake () {
		
		twaObj = gameObject.GetComponent<TweenAlpha>();
		
	}
	
	void Start () {
		change();
	}
	
	void change(){
		StartCoroutine("waitFotChange");
	}
	
	IEnumerator waitFotChange(){
		
		twaObj.ResetToBeginning();
		twaObj.PlayForward();
		twaObj.duration = Random.Range(0.1f, 2f);
		// The wait is twice the duration, so a duration of 0.5 gives a 1 second wait before the
		// next round.
		float fInterval = twaObj.duration * 2f;
		yield return new WaitForSeconds(fInterval);	
		
		change();
	}

}
