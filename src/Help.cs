/*
 * Advances a help panel one page at a time. setHelpNext plays the next button's scale tween and
 * starts scHelpNext with the current page number n. After 0.6 seconds the coroutine resets the
 * button, shows sprite help(n+1), and either hides the button at the last page or stores n+1 as
 * the button's next argument.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Help - パネル
/// </summary>
public class Help : MonoBehaviour {
	
	GameObject	goMng;						// マネージャー
	AppMng		gcApp;						// アプリマネージャー
	GameMng		gcGame;						// ゲームマネージャー

	string		strPanelName = "Panel4(Zm)";			// ズーム パネル名


	
	//-----------------------------------------------
	// Awake
	//-----------------------------------------------
	void Awake(){
		goMng = GameObject.FindGameObjectWithTag("Manager");
		gcApp = goMng.GetComponent<AppMng>();
		gcGame = goMng.GetComponent<GameMng>();
		
	}
	//-----------------------------------------------
	// イベント　BoxManager から呼ばれる
	//-----------------------------------------------
	public void setHelpNext(string[] strArrArg){
		
		gcGame.S_Help.twsNext.ResetToBeginning();
		gcGame.S_Help.twsNext.Play();
		// strArrArg[0] must parse as an int.
		StartCoroutine("scHelpNext", int.Parse(strArrArg[0]));
	}
	IEnumerator scHelpNext( int iHelpNum ) {
		yield return new WaitForSeconds(0.6f);
		
		gcGame.S_Help.twsNext.enabled = false;
		gcGame.S_Help.goNext.transform.localScale = Vector3.one;
		
		
		gcGame.S_Help.uisContents.spriteName = "help" + (iHelpNum + 1).ToString();
		
		// With iMaxHelpNum 5, a tap on page 4 shows help5 and hides the next button, while a tap
		// on page 3 shows help4 and sets the button's argument to 4.
		if( gcGame.iMaxHelpNum <= (iHelpNum+1) ){
			gcGame.S_Help.goNext.SetActive(false);
		}
		else{
			gcGame.S_Help.bmNext.strArrArg = new string[]{ (iHelpNum + 1).ToString() };
		}
		
	}
	
		
	//-----------------------------------------------
	// メソッド：開放
	//-----------------------------------------------
	public void releaseMemory() {
		strPanelName	= null;
		goMng		= null;
		gcApp		= null;
		gcGame		= null;

	}
}
