/*
 * Blinks a shared icon character by toggling a child named Mabuta. While
 * GameMng.bSubCharaMabatakiFlg is true, Update accumulates time; once it passes 2 seconds, Update
 * starts WaitForIt. WaitForIt clears the flag, waits 3 to 5 seconds, shows the eyelid for 0.1
 * seconds, and then sets the flag again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// MabatakiSub - ボタンクラス：まばたき：ゲーム中共通アイコン
/// </summary>
public class MabatakiSub : MonoBehaviour {
	
	float fBlinkWaitTime = 2f;
	float fBlinkTime = 0f;
	float fClearBlinkTime = 0.1f;
	GameMng		gcGm;
	GameObject	goMabuta;


	void Awake () {
		gcGm = GameObject.FindWithTag("Manager").GetComponent<GameMng>();
	}

	// Update is called once per frame
	void Update () {
		if(gcGm.bSubCharaMabatakiFlg){
			fBlinkTime += Time.deltaTime;
			if(fBlinkWaitTime < fBlinkTime){
				fBlinkTime = 0f;
				StartCoroutine("WaitForIt");
			}
		}
	}
	
	IEnumerator WaitForIt(){
		if(!goMabuta){
			goMabuta = transform.FindChild("Mabuta").gameObject;
		}
		gcGm.bSubCharaMabatakiFlg = false;
		fBlinkTime = 0f;
		goMabuta.SetActive(false);
		yield return new WaitForSeconds(Random.Range(3f, 5f));
		// Ends the blink if the eyelid object was destroyed during the wait.
		if(!goMabuta){
			yield break;
		}
		goMabuta.SetActive(true);
		yield return new WaitForSeconds(fClearBlinkTime);
		goMabuta.SetActive(false);
		gcGm.bSubCharaMabatakiFlg = true;
	}
}
