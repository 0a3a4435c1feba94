/*
 * Turns a click on its object into a SendMessage call on a target picked in the editor: a tagged
 * Manager, Chara or MainPanel object, an object named strTOName, itself or its parent. The tapOk
 * flag blocks further taps until the message is sent, either at once or after fWaitSecond when
 * bWait is set. For the Manager target, setAdvBtnCollider is sent false before the call and true
 * after it. An optional sound effect plays first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MyLibrary.MyDataType;

public class BtnMng : MonoBehaviour {

	public bool bWait;

	public EnumBtnTarget BtnTarget;	//Editor側でみたえる
	public string strTOName;		//EnumBtnTarget.Other時に使用
	public string strFuncName;		//関数の名前
	GameObject goTarget;
	[SerializeField]
	float fWaitSecond = 0.5f;
	public string[] strArrArg = new string[0];
	public string strSEName;//SE名
	bool tapOk = true;

	void OnClick () {
		// A tap is ignored when no function name is set or an earlier call is still pending.
		if ( string.Empty == strFuncName || !tapOk) return;
		switch (BtnTarget) {
		case EnumBtnTarget.Manager:
			goTarget = GameObject.FindGameObjectWithTag("Manager");
			//広告を押せなく
			goTarget.SendMessage ("setAdvBtnCollider", false);
			break;
		case EnumBtnTarget.Chara:
			goTarget = GameObject.FindGameObjectWithTag("Chara");
			break;
		case EnumBtnTarget.MainPanel:
			goTarget = GameObject.FindGameObjectWithTag("MainPanel");
			break;
		case EnumBtnTarget.Other:
			goTarget = GameObject.Find(strTOName);
			break;
		case EnumBtnTarget.Self:
			goTarget = this.gameObject;
			break;
		case EnumBtnTarget.Parrent:
			goTarget = this.gameObject.transform.parent.gameObject;
			break;
		default:
			break;
		}
		// Returning here leaves tapOk true, so a later tap can retry the lookup.
		if(null == goTarget) return;
		tapOk = false;
		if (strSEName != string.Empty) {
			// These two sounds play at volume 1, while any other sound uses the stored SE volume.
			if (strSEName == "end_button" || strSEName == "doa") {
				AudioManager.instance._SE_PlayVolume (strSEName, 1, false);
			} else {
				AudioManager.instance._SE_PlayVolume(strSEName, AudioManager.instance.getSEVol(), false);
			}
		}
		if (bWait) {
			StartCoroutine("scOnClick");
		}else{
			// When arguments exist, the whole string array goes to the target as one message
			// parameter.
			if (0 < strArrArg.Length) {
				goTarget.SendMessage(strFuncName,strArrArg);
			} else {
				goTarget.SendMessage(strFuncName);
			}
			//押せるように戻す
			tapOk = true;
			//Managerの場合は広告を押せるようにもどす
			if(BtnTarget == EnumBtnTarget.Manager) goTarget.SendMessage ("setAdvBtnCollider", true);
		}
	}
	IEnumerator scOnClick(){
		yield return new WaitForSeconds (fWaitSecond);
		if (0 < strArrArg.Length) {
			goTarget.SendMessage(strFuncName,strArrArg);
		} else {
			goTarget.SendMessage(strFuncName);
		}
		//押せるように戻す
		tapOk = true;
		//Managerの場合は広告を押せるようにもどす
		if(BtnTarget == EnumBtnTarget.Manager) goTarget.SendMessage ("setAdvBtnCollider", true);
	}
}
