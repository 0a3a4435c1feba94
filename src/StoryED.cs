/*
 * Base class for ending sequences. Awake gathers the Next button, text, image and their tweens,
 * plus GameMng and PPMng from the "Manager" object, and Start hides the story banner and icon.
 * Subclasses call the protected helpers on each tap: BtnScaling greys out and locks Next while its
 * scale tween plays, and the fade helpers swap an image or text midway between a fade-out and a
 * fade-in. closeThisObj and gameReset end the sequence.
 */
using UnityEngine;
using System.Collections;
using MyLibrary.MyDataType;
using MyLibrary;

public class StoryED : MonoBehaviour
{

	protected GameObject goNext;
	protected UISprite uisNext;
	protected TweenScale twsNext;
	protected BoxCollider bcNext;
	protected GameObject goText;
	protected TweenAlpha twaText;
	protected UILabel uilText;
	protected GameObject goImg;
	protected UISprite uisImg;
	protected TweenAlpha twaImg;
	protected BtnMng bm;
	protected int iTapNo;
	protected GameMng gcGm;
	protected PPMng	gcPP;

	private void Awake ()
	{
		getObj ();
	}

	protected virtual void Start(){
		AdsManager.instance.ctrlShowBanner (ShowTo.STORY,false);
		AdsManager.instance.ctrlShowIcon (ShowTo.STORY,false);
	}

	protected void getObj ()
	{
		goNext = gameObject.transform.FindChild ("Next").gameObject;
		uisNext = goNext.GetComponent<UISprite> ();
		twsNext = goNext.GetComponent<TweenScale> ();
		bcNext = goNext.GetComponent<BoxCollider> ();
		goText = gameObject.transform.FindChild ("Text").gameObject;
		twaText = goText.GetComponent<TweenAlpha> ();
		uilText = goText.GetComponent<UILabel> ();
		goImg = gameObject.transform.FindChild ("Img").gameObject;
		uisImg = goImg.GetComponent<UISprite> ();
		twaImg = goImg.GetComponent<TweenAlpha> ();
		bm = goNext.GetComponent<BtnMng> ();
		gcGm = GameObject.FindWithTag ("Manager").GetComponent<GameMng> ();
		gcPP = GameObject.FindWithTag ("Manager").GetComponent<PPMng> ();
	}

	//	タップボタン押したときの画像拡大
	protected void BtnScaling (TweenScale twsObj)
	{
		// With the collider off, Next cannot be tapped until waitForBtnScaling restores it after
		// 0.8 seconds, so one tap cannot trigger two steps.
		bcNext.enabled = false;
		colorChange (uisNext, false);
		StartCoroutine (waitForBtnScaling (twsObj));
	}

	private IEnumerator waitForBtnScaling (TweenScale twsObj)
	{
		twsObj.ResetToBeginning ();
		twsObj.enabled = true;
		yield return new WaitForSeconds (0.8f);
		twsObj.enabled = false;
		twsObj.ResetToBeginning ();
		colorChange (uisNext, true);
		bcNext.enabled = true;
	}

	//	フェードしながら切り替えるイメージ画像
	protected void fadeInImageChange (string spriteName)
	{
		StartCoroutine (waitForfadeInImageChange (spriteName));
	}

	private IEnumerator waitForfadeInImageChange (string spriteName)
	{
		twaImg.from = 1f;
		twaImg.to = 0f;
		twaImg.duration = 1f;
		twaImg.ResetToBeginning ();
		twaImg.enabled = true;
		// The sprite changes only after the 1 second fade to transparent and then fades back in
		// over 0.8 seconds, so a full change takes 1.8 seconds.
		yield return new WaitForSeconds (1f);
		uisImg.spriteName = spriteName;
		twaImg.from = 0f;
		twaImg.to = 1f;
		twaImg.duration = 0.8f;
		twaImg.enabled = true;
		twaImg.ResetToBeginning ();
	}

	//	フェードしながら切り替えるテキスト
	protected void fadeInTextChange (string changeText)
	{
		StartCoroutine (waitForfadeInTextChange (changeText));
	}

	private IEnumerator waitForfadeInTextChange (string changeText)
	{
		twaText.from = 1f;
		twaText.to = 0f;
		twaText.duration = 1f;
		twaText.ResetToBeginning ();
		twaText.enabled = true;
		yield return new WaitForSeconds (1f);
		uilText.text = changeText;
		twaText.from = 0f;
		twaText.to = 1f;
		twaText.duration = 0.8f;
		twaText.ResetToBeginning ();
		twaText.enabled = true;
	}

	//	画像をエフェクトさせる用
	protected void shakeImage ()
	{
		bcNext.enabled = false;
		StartCoroutine ("waitForShakeImage");
	}

	private IEnumerator waitForShakeImage ()
	{
		// The shake starts after a 1 second delay, and the Next collider is turned back on right
		// after the shake starts.
		yield return new WaitForSeconds (1f);
		iTween.ShakePosition (goImg, iTween.Hash ("x", -0.02f));
		bcNext.enabled = true;
	}

	protected void colorChange (UISprite uiSprite, bool type)
	{
		if (type) {
			// Full white shows the sprite unchanged; the 70,70,70 tint darkens it to mark the
			// button as disabled.
			uiSprite.color = new Color32 (255, 255, 255, 255);
		} else {
			uiSprite.color = new Color32 (70, 70, 70, 255);
		}
	}

	protected void closeThisObj ()
	{
		// Switches the music back to BGM5 before closing the popup as an "EDStory".
		gcGm.setBgm ("BGM5", true);
		gcGm.closeStoryItemPopUp (new string[] {"EDStory" });
	}

	protected void gameReset ()
	{
		gcGm.setOneShot ("button");
		BtnScaling (twsNext);
		gcGm.resetGameData ();
	}
}
