/*
 * Blinks the assigned sprite for as long as the object lives, flipping its visibility every half
 * second through a self-rescheduling Invoke.
 */
using UnityEngine;

public class EffectNextObj : MonoBehaviour {
	public UISprite	uisObj;
	
	private bool	bFlg=true;
	
	void Start () {
		uisObj.enabled=true;
		onOffSprite();
	}
	//-----------------------
	private void onOffSprite(){
		if(bFlg){
			uisObj.enabled=false;
			bFlg=false;
		}else{
			uisObj.enabled=true;
			bFlg=true;
		}
		Invoke("onOffSprite",0.5f);
	}
	
}
