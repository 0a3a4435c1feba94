/*
 * Blinks this object's UISprite: after about 0.7 seconds visible, a coroutine hides it for 0.7
 * seconds, and isBlinking pauses the timer meanwhile.
 */
using UnityEngine;
using System.Collections;

public class EndMark : MonoBehaviour {

    float fBlinkTime;
	float fBlinkWaitTime = 0.7f;
	float fClearBlinkTime = 0.7f;
    UISprite uisTmp;
	bool isBlinking = false;

	void Awake(){
        uisTmp = this.gameObject.GetComponent<UISprite>();
    }

    void Update() {
		if(!isBlinking){
        fBlinkTime += Time.deltaTime;
        if (fBlinkWaitTime < fBlinkTime)
        {
            fBlinkTime = 0;
            StartCoroutine("WaitForIt");

        }
		}
    }


    IEnumerator WaitForIt() {
		isBlinking = true;
        fBlinkTime = 0;
        //点滅待機
        this.gameObject.GetComponent<UISprite>().enabled = false;
        yield return new WaitForSeconds(fClearBlinkTime);
        this.gameObject.GetComponent<UISprite>().enabled = true;
		isBlinking = false;
    }

    void OnEnable() {
        // Clears isBlinking because Unity stops coroutines when the object is disabled, which
        // would otherwise leave the flag stuck true.
        isBlinking = false;
    }
}
