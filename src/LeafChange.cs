/*
 * Loops a willow sprite through frames 1, 2, 3, 2, 1 at 0.2 seconds each, waits a random 2 to 4
 * seconds, and starts over.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// LeafChange - 風になびく葉っぱ
/// </summary>
public class LeafChange : MonoBehaviour {
	
	UISprite	uisObj;

	void Awake () {
		
		uisObj = gameObject.GetComponent<UISprite>();
		
	}
	
	void Start () {
		change();
	}
	
	void change(){
		StartCoroutine("waitFotChange");
	}
	
	IEnumerator waitFotChange(){
		
		uisObj.spriteName = "bg05_11_yanagi1";
		yield return new WaitForSeconds(0.2f);
		
		uisObj.spriteName = "bg05_11_yanagi2";
		yield return new WaitForSeconds(0.2f);
		
		uisObj.spriteName = "bg05_11_yanagi3";
		yield return new WaitForSeconds(0.2f);
		
		uisObj.spriteName = "bg05_11_yanagi2";
		yield return new WaitForSeconds(0.2f);
		
		uisObj.spriteName = "bg05_11_yanagi1";
		
		
		
		float fInterval = Random.Range(2f, 4f);
		yield return new WaitForSeconds(fInterval);
		// Each cycle ends by starting a fresh coroutine for the next cycle.
		change();
	}

}
