/*
 * Third ending. Start shows image "5" with the first line, records this ending as completed and
 * current in PPMng, shows the cancel button only from the gallery, starts BGM9 and the separate
 * goStoryED3BGM audio object, and reads the fade object's tween duration. nextText steps through
 * sixteen lines and changes the picture at steps 6 and 13. Step 16 starts scFade and
 * waitForUpDownSE("DOWN") together, so the screen fade and the audio fade-out share fFadeDuration.
 */
using UnityEngine;
using System.Collections;

public class StoryED3 : StoryED
{
	public GameObject goWhite;
	public GameObject goED3Last;
	public GameObject goCancelBtn;
	IEnumerator m_Coroutine;
	IEnumerator n_Coroutine;
	public GameObject goStoryED3BGM;
	public GameObject goFadeObj;
	/// <summary>
	/// Copied from goFadeObj's TweenAlpha in Start; scFade and waitForUpDownSE both wait on it, so
	/// Start must have run before step 16.
	/// </summary>
	private float fFadeDuration;

	private string[] texts = {
		"おじいさんと一緒に\n暮らしていたピノッキオ",
		"ある朝目が覚めると\n体の節々に違和感があった",
		"「お父さん、お父さん\nなんだか体が変なんだ」",
		"おじいさんを起こすと\nピノッキオを見て目を丸くした",
		"「おや、ピノッキオ\nお前さん木の体は\nどうしたんだい」",

		"おじいさんはピノッキオの体を\n一つ一つ確認していく",
		"頭、顔、腕、足……",
		"木で出来ていた\nピノッキオの体は\nとても柔らかく、温かくなっていた",
		"「…僕、人間になれたの？」",
		"おじいさんとピノッキオは\n顔を見合わせた\n次の瞬間、ピノッキオは\nおじいさんの胸へと飛び込んだ",

		"「やった！お父さん！\n僕、良い子にしてたから\n妖精さんが本当の人間に\nしてくれたんだ！」",
		"「見て見て！\nすごいね、目からお水が出てくるよ！\nこれが涙っていうんだね！」",
		"ピノッキオはとても嬉しそうに\n流れてくる涙を触っている",
		"「そうか…良い子にしてたから\n妖精さんがご褒美を\nくれたのかもしれないな」",
		"「わしの大事な息子、\nピノッキオ」",
		"おじいさんはピノッキオの頭を\n優しく撫でて言った。",
	
	};

	protected override void Start ()
	{
		base.Start ();
		firstScene ();
		gcPP.setCompEnd03 ();
		gcPP.setPPEndingState ("StoryED3Now");
		if (gcGm.bEDinGallery) {
			goCancelBtn.SetActive (true);
		} else {
			goCancelBtn.SetActive (false);
		}

		gcGm.setBgm ("BGM9", true);
		goStoryED3BGM.SetActive (true);

		fFadeDuration = goFadeObj.GetComponent<TweenAlpha> ().duration;
	}

	private void firstScene ()
	{
		// The fade object stays hidden until scFade activates it.
		goFadeObj.SetActive (false);
		goImg.SetActive (true);
		uisImg.spriteName = "5";
		goText.SetActive (true);
		uilText.text = texts [0];
		goED3Last.SetActive (false);
	}

	public void nextText ()
	{
		iTapNo++;
		BtnScaling (twsNext);
		gcGm.setOneShot ("button");
		switch (iTapNo) {
			case 1:
				fadeInTextChange (texts [1]);
				break;
			case 2:
				fadeInTextChange (texts [2]);
				break;
			case 3:
				fadeInTextChange (texts [3]);
				break;
			case 4:
				fadeInTextChange (texts [4]);
				break;
			case 5:
				fadeInTextChange (texts [5]);
				break;
			case 6:
				fadeInImageChange ("6");
				fadeInTextChange (texts [6]);
				break;
			case 7:
				fadeInTextChange (texts [7]);
				break;
			case 8:
				fadeInTextChange (texts [8]);
				break;
			case 9:
				fadeInTextChange (texts [9]);
				break;
			case 10:
				fadeInTextChange (texts [10]);
				break;
			case 11:
				fadeInTextChange (texts [11]);
				break;
			case 12:
				fadeInTextChange (texts [12]);
				break;
			case 13:
				fadeInImageChange ("10");
				fadeInTextChange (texts [13]);
				break;
			case 14:
				fadeInTextChange (texts [14]);
				break;
			case 15:
				fadeInTextChange (texts [15]);
				break;
			case 16:
				StartCoroutine ("scFade");
				IEnumerator coroutine = waitForUpDownSE ("DOWN", goStoryED3BGM);
				StartCoroutine (coroutine);
				break;
		}
	}

	//	ラストシーン&フェード
	private IEnumerator scFade ()
	{
		// Next is hidden during the fade. After one fFadeDuration the text clears and the last
		// screen appears; after a second one the button returns fully transparent at depth 13 and
		// its alpha tween is turned on.
		goNext.SetActive (false);
		goFadeObj.SetActive (true);
		yield return new WaitForSeconds (fFadeDuration);
		uilText.text = string.Empty;
		goED3Last.SetActive (true);
		uisNext.spriteName = "button_reset";
		if (gcGm.bEDinGallery) {
			uisNext.spriteName = "button_Close_Large";
			goNext.GetComponent<BtnMng> ().strFuncName = "closeThisObj";
		} else {
			uisNext.spriteName = "button_reset";
			goNext.GetComponent<BtnMng> ().strFuncName = "gameReset";
		}
		yield return new WaitForSeconds (fFadeDuration);
		uisNext.depth = 13;
		uisNext.color = new Color32 (255, 255, 255, 0);
		goNext.SetActive (true);
		goNext.GetComponent<TweenAlpha> ().enabled = true;
	}

	private void thunder ()
	{
		goWhite.GetComponent<AudioSource> ().Play ();
		bcNext.enabled = false;
		colorChange (uisNext, false);
		StartCoroutine ("waitForThunder");
	}

	private IEnumerator waitForUpDownSE (string vol, GameObject seObj)
	{
		AudioSource asObj = seObj.GetComponent<AudioSource> ();
		// "UP" raises the volume from 0 to 1 over 3 seconds. "DOWN" lowers it from 1 toward 0 over
		// 5 seconds, but turns the object off after fFadeDuration and resumes BGM9. Any other
		// value does nothing.
		if (vol == "UP") {
			asObj.volume = 0f;
			seObj.SetActive (true);

			iTween.AudioTo (seObj, 1f, 1f, 3f);
			yield return new WaitForSeconds (3f);
		} else if (vol == "DOWN") {
			asObj.volume = 1f;
			iTween.AudioTo (seObj, 0f, 1f, 5f);
			yield return new WaitForSeconds (fFadeDuration);
			seObj.SetActive (false);
			gcGm.setBgm ("BGM9", true);
		}
	}

}
