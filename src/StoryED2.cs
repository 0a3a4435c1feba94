/*
 * Second ending, told as a thirteen-step text sequence. Start shows image "7" with the first line,
 * records this ending as completed and current in PPMng, shows the cancel button only from the
 * gallery, and plays BGM8. Each nextText call fades in texts[iTapNo] and changes the picture at
 * steps 4, 7 and 11; step 13 shows the last screen.
 */
using UnityEngine;
using System.Collections;
using MyLibrary;
using MyLibrary.MyDataType;

public class StoryED2 : StoryED
{
	public GameObject goWhite;
	public GameObject goED2Last;
	private TweenAlpha twaWhite;
	public GameObject goCancelBtn;

	private string[] texts = {
		"家を飛び出したピノッキオは\nキツネとネコの元へ\n足を運んでいた",
		"街に出ては悪戯をし、\n遊んで暮らすようになりました",
		"その噂を聞いた\nおじいさんは\n悲しい気持ちでいっぱいでした",
		"どうにかならないかと\n街の人たちから苦情が来て\n遂にはピノッキオを\n解体することを決意しました",
		"「ピノッキオ、街の人たちが\n困っているよ」",
		"「そんなの僕は知らない\n楽しいことをして何が悪いの？」",
		"おじいさんは、\nピノッキオの体を抱えて\n作業部屋へと連れて帰りました",
		"「…ごめんよ、ピノッキオ」",
		"ギィ…ギィ…",
		"「ごめんよ……。」",
		"ピノッキオの声は\n聞こえなくなり",
		"机の上には小さな洋服と\n傷だらけの木片",
		"おじいさんの目からは\nポツリ、ポツリと\n涙が流れ落ちていました。",
	};

	protected override void Start ()
	{
		base.Start ();
		twaWhite = goWhite.GetComponent<TweenAlpha> ();
		firstScene ();
		gcPP.setCompEnd02 ();
		gcPP.setPPEndingState ("StoryED2Now");

		if (gcGm.bEDinGallery) {
			goCancelBtn.SetActive (true);
		} else {
			goCancelBtn.SetActive (false);
		}
		gcGm.setBgm ("BGM8", true);
	}

	private void firstScene ()
	{
		goImg.SetActive (true);
		uisImg.spriteName = "7";
		goText.SetActive (true);
		uilText.text = texts [0];
		goED2Last.SetActive (false);
	}

	public void nextText ()
	{
		BtnScaling (twsNext);
		iTapNo++;
		gcGm.setOneShot ("button");
		// Step n shows texts[n], so the case numbers must stay aligned with the array's 13 entries
		// (indices 0 to 12); step 13 has no text.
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
				fadeInImageChange ("8");
				fadeInTextChange (texts [4]);
				break;
			case 5:
				fadeInTextChange (texts [5]);
				break;
			case 6:
				fadeInTextChange (texts [6]);
				break;
			case 7:
				// Changes the picture to the common_black sprite for steps 7 to 10.
				fadeInImageChange ("common_black");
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
				fadeInImageChange ("9");
				fadeInTextChange (texts [11]);
				break;
			case 12:
				fadeInTextChange (texts [12]);
				break;
			case 13:
				// In the gallery Next becomes a close button; in a normal run it becomes a reset
				// button that calls gameReset.
				goED2Last.SetActive (true);
				goText.SetActive (false);
				if (gcGm.bEDinGallery) {
					uisNext.spriteName = "button_Close_Large";
					goNext.GetComponent<BtnMng> ().strFuncName = "closeThisObj";
				} else {
					uisNext.spriteName = "button_reset";
					goNext.GetComponent<BtnMng> ().strFuncName = "gameReset";
				}
				break;
		}
	}

	private IEnumerator scED2LastScene ()
	{
		// Hides Next for about nine seconds while two steps advance on their own, three seconds
		// apart.
		goNext.SetActive (false);
		yield return new WaitForSeconds (3f);
		nextText ();
		yield return new WaitForSeconds (3f);
		nextText ();
		yield return new WaitForSeconds (3f);
		goNext.SetActive (true);
	}

	private void thunder ()
	{
		// The collider stays off for the full 3.0 seconds of flashes, so a tap cannot advance the
		// story during the effect.
		bcNext.enabled = false;

		StartCoroutine ("waitForThunder");
	}

	private IEnumerator waitForThunder ()
	{
		// The white alpha tween restarts four times, at 1, 2, 2.3 and 2.7 seconds, to make the
		// flashes.
		yield return new WaitForSeconds (1f);
		goWhite.SetActive (true);
		twaWhite.ResetToBeginning ();
		twaWhite.Play ();
		yield return new WaitForSeconds (1f);
		twaWhite.ResetToBeginning ();
		twaWhite.Play ();
		yield return new WaitForSeconds (0.3f);
		twaWhite.ResetToBeginning ();
		twaWhite.Play ();
		yield return new WaitForSeconds (0.4f);
		twaWhite.ResetToBeginning ();
		twaWhite.Play ();
		yield return new WaitForSeconds (0.3f);
		bcNext.enabled = true;
	}

}
