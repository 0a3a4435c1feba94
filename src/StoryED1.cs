/*
 * First ending. Start shows image "5" with the first line, records this ending as completed and
 * current in PPMng, shows the cancel button only when viewed from the gallery, and plays BGM7.
 */
using UnityEngine;
using MyLibrary;

public class StoryED1 : StoryED
{
	public GameObject goWhite;
	public GameObject goED1Last;
	private TweenAlpha twaWhite;
	public GameObject goCancelBtn;

	private string[] texts = {
		"おじいさんと一緒に\n暮らすことにしたピノッキオ",
		"ピノッキオはおじいさんのことを\n「お父さん」\nと呼ぶようになり",
		"優しく、時に厳しく\nたくさんの愛情を注がれて\nこれからも成長していくでしょう",
	};

	protected override void Start ()
	{
		base.Start ();
		goImg.SetActive (true);
		goED1Last.SetActive (false);
		uilText.text = texts [0];
		uisImg.spriteName = "5";
		gcPP.setCompEnd01();
		gcPP.setPPEndingState ("StoryED1Now");

		if (gcGm.bEDinGallery) {
			goCancelBtn.SetActive (true);
		} else {
			goCancelBtn.SetActive (false);
		}
		gcGm.setBgm ("BGM7", true);
	}

	public void nextText ()
	{
		gcGm.setOneShot ("button");
		BtnScaling (twsNext);
		iTapNo++;
		// Each tap moves one step forward. Tap 3 shows the last screen and rewires Next to
		// closeThisObj in the gallery or to gameReset otherwise; taps past 3 match no case.
		switch (iTapNo) {
			case 1:
				fadeInImageChange ("6");
				fadeInTextChange (texts [1]);
				break;
			case 2:
				fadeInTextChange (texts [2]);
				break;
			case 3:
				goED1Last.SetActive (true);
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
}
