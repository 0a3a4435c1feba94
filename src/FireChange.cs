/*
 * When endTwa is called, plays the alpha tween forward if the sprite is fully transparent,
 * otherwise waits three seconds and plays it in reverse.
 */
using UnityEngine;
using System.Collections;

public class FireChange : MonoBehaviour {

    UISprite uisSelf;
    TweenAlpha twaSelf;
    
    void Awake () {
        uisSelf = this.gameObject.GetComponent<UISprite>();
        twaSelf = this.gameObject.GetComponent<TweenAlpha>();

	}
    
	public void endTwa(){
        if (uisSelf.color.a == 0f)
        {
            twaSelf.PlayForward();
        }
        else {
            StartCoroutine("waitFotFire");
        }
	}

	IEnumerator waitFotFire(){
		yield return new WaitForSeconds(3f);
		twaSelf.PlayReverse();
    }
}
