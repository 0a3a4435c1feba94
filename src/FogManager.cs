/*
 * Moves this object across the screen on its TweenPosition: each run goes from X=-500 to X=560 at
 * one random height, and Update restarts it with a new height and duration once it arrives.
 */
using UnityEngine;

public class FogManager : MonoBehaviour {
	float startPositionX;
	float startPositionY;
	float endPositionX = 560;
	float endPositionY;
	float fogSpeed;
	
	int iFogTurnNo;
	
	
	void Start () {
		creatNewtweenPosition();
	}
	
	
	
	void Update () {
		resetTween();
	}
	
	void creatNewtweenPosition () {
		iFogTurnNo++;
	// Only the first run may start anywhere along the path, spreading the initial placement;
	// integer Random.Range excludes its maximum, giving -500 to 559.
	if(iFogTurnNo==1){
			startPositionX = UnityEngine.Random.Range(-500,560);	
		} else {
			startPositionX =-500;
		}
		startPositionY = UnityEngine.Random.Range(-320,320);

		endPositionY = startPositionY;
		
		
		this.gameObject.GetComponent<TweenPosition>().from.x = startPositionX;
		this.gameObject.GetComponent<TweenPosition>().from.y = startPositionY;
		this.gameObject.GetComponent<TweenPosition>().to.x = endPositionX;
		this.gameObject.GetComponent<TweenPosition>().to.y = endPositionY;
	}
	
	void creatNewSpeed () {
		fogSpeed = UnityEngine.Random.Range(5,70);
		// A whole number from 5 to 69 seconds, set only on restarts, so the first run keeps the
		// duration configured on the tween.
		this.gameObject.GetComponent<TweenPosition>().duration = fogSpeed;
	}
	
	void resetTween () {
		if(this.gameObject.transform.localPosition.x == endPositionX){
			this.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
			this.gameObject.GetComponent<TweenPosition>().enabled = true;
			creatNewtweenPosition();
			creatNewSpeed();
		}
	}
}
