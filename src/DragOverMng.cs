/*
 * Forwards a drag-over on its object as a SendMessage call to a target picked in the editor: a
 * tagged Manager, Chara or MainPanel object, an object named strTOName, itself or its parent. With
 * bWait the call is delayed by fWaitSecond through a coroutine. It keeps no tap lock, plays no
 * sound and leaves the ad collider alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MyLibrary.MyDataType;

public class DragOverMng : MonoBehaviour {
	
	public bool bWait;
	
	public EnumBtnTarget BtnTarget;	//Editor側でみたえる
	public string strTOName;		//EnumBtnTarget.Other時に使用
	public string strFuncName;		//関数の名前
	GameObject goTarget;
	[SerializeField]
	float fWaitSecond = 0.5f;
	public string[] strArrArg = new string[0];
	
	void OnDragOver () {
		if(string.Empty == strFuncName) return;
		switch (BtnTarget) {
		case EnumBtnTarget.Manager:
			goTarget = GameObject.FindGameObjectWithTag("Manager");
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
		if(null == goTarget) return;
		
		// Because nothing blocks repeats, each drag-over during the wait starts another coroutine,
		// and each one later sends its own message.
		if (bWait) {
			StartCoroutine("scOnDrag");
		}else{
			if (0 < strArrArg.Length) {
				goTarget.SendMessage(strFuncName,strArrArg);
			} else {
				goTarget.SendMessage(strFuncName);
			}
		}
	}
	IEnumerator scOnDrag(){
		yield return new WaitForSeconds (fWaitSecond);
		if (0 < strArrArg.Length) {
			goTarget.SendMessage (strFuncName, strArrArg);
		} else {
			goTarget.SendMessage (strFuncName);
		}
	}
}
