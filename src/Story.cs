/*
 * Base class for in-level story popups. Awake finds the Next button, the text label, the GameMng
 * on the "Manager" object and, except on an object named "StoryEDStart(Clone)", the Close child.
 * Subclasses advance iTapNo and finally call changeCloseBtn or changeCloseEDBtn, which turn Next
 * into a "Button_No" button that calls closeStoryItemPopUp on the manager.
 */
using UnityEngine;
using MyLibrary.MyDataType;

public class Story : MonoBehaviour
{

	protected GameObject goNext;
	protected UISprite uisNext;
	protected GameObject goText;
	protected UILabel uilText;
	protected BtnMng bm;
	protected int iTapNo;
	protected GameObject goClose;
	protected GameMng gcGm;

	private void Awake ()
	{
		getObj ();
	}

	protected void getObj ()
	{
		if (gameObject.name != "StoryEDStart(Clone)") {
			goClose = gameObject.transform.FindChild ("Close").gameObject;
		}
		goNext = gameObject.transform.FindChild ("Next").gameObject;
		uisNext = goNext.GetComponent<UISprite> ();
		goText = gameObject.transform.FindChild ("TextBox/Text").gameObject;
		uilText = goText.GetComponent<UILabel> ();
		bm = goNext.GetComponent<BtnMng> ();
		gcGm = GameObject.FindWithTag ("Manager").GetComponent<GameMng> ();
	}

	protected void changeCloseBtn ()
	{
		uisNext.spriteName = "Button_No";
		bm.BtnTarget = EnumBtnTarget.Manager;
		bm.strFuncName = "closeStoryItemPopUp";
		// When the Close button carries two arguments, Next gets the gallery variant with an extra
		// close argument; otherwise only the story kind is passed.
		if (goClose.GetComponent<BtnMng>().strArrArg.Length == 2) {
			bm.strArrArg = new string[] {"Story", "GalleryStoryClose"};
		} else {
			bm.strArrArg = new string[] {"Story"};
		}
	}

	protected void changeCloseEDBtn ()
	{
		uisNext.spriteName = "Button_No";
		bm.BtnTarget = EnumBtnTarget.Manager;
		bm.strFuncName = "closeStoryItemPopUp";
		if (goClose.GetComponent<BtnMng>().strArrArg.Length == 2) {
			bm.strArrArg = new string[] {"EDStory", "GalleryEDStoryClose"};
		} else {
			bm.strArrArg = new string[] {"EDStory"};
		}
	}
}
