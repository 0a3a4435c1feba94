/*
 * Blinks the main character by toggling a child named Mabuta. While GameMng.bMainCharaMabatakiFlg
 * is true, Update accumulates time; once it passes 2 seconds, Update starts WaitForIt. WaitForIt
 * clears the flag so no second blink starts, waits 2 to 6 seconds, shows the eyelid for 0.1
 * seconds, and then sets the flag again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Mabataki - ボタンクラス：まばたき：ゲーム中枠
/// </summary>
public class Mabataki : MonoBehaviour {
	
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
		if(gcGm.bMainCharaMabatakiFlg){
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
		gcGm.bMainCharaMabatakiFlg = false;
		fBlinkTime = 0f;
		goMabuta.SetActive(false);
		yield return new WaitForSeconds(Random.Range(2f, 6f));
		// Ends the blink if the eyelid object was destroyed during the wait.
		if(!goMabuta){
			yield break;
		}
		goMabuta.SetActive(true);
		yield return new WaitForSeconds(fClearBlinkTime);
		goMabuta.SetActive(false);
		gcGm.bMainCharaMabatakiFlg = true;
	}
}
