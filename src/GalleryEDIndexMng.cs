/*
 * Shows three ending buttons as unlocked or locked, based on PPMng's ending completion flags.
 * Start caches each button's sprite and collider and then calls btnChange; OnEnable calls
 * btnChange again so the buttons follow the flags whenever the panel reappears.
 */
using UnityEngine;

public class GalleryEDIndexMng : MonoBehaviour {

	
	public GameObject		goBtn01;
	UISprite				uisBtn01;
	BoxCollider				bcBtn01;
	
	public GameObject		goBtn02;
	UISprite				uisBtn02;
	BoxCollider				bcBtn02;
	
	public GameObject		goBtn03;
	UISprite				uisBtn03;
	BoxCollider				bcBtn03;

	PPMng		gcPP;


	// Use this for initialization
	void Start () {

		gcPP = GameObject.FindWithTag("Manager").GetComponent<PPMng>();
		
		uisBtn01 = goBtn01.GetComponent<UISprite>();
		uisBtn02 = goBtn02.GetComponent<UISprite>();
		uisBtn03 = goBtn03.GetComponent<UISprite>();
		
		bcBtn01 = goBtn01.GetComponent<BoxCollider>();
		bcBtn02 = goBtn02.GetComponent<BoxCollider>();
		bcBtn03 = goBtn03.GetComponent<BoxCollider>();
		
		btnChange();

	}
	
	void btnChange(){
		// OnEnable runs before Start has found PPMng, so btnChange returns until gcPP is set.
		if(!gcPP){
			return;
		}
		// A flag of exactly 1 enables the button with its own sprite; any other value disables the
		// collider and shows the lock sprite.
		if( gcPP.getCompEnd01() == 1 ){
		

			bcBtn01.enabled = true;
			uisBtn01.spriteName = "record_ending_button1";
		}
		else{
			bcBtn01.enabled = false;
			uisBtn01.spriteName = "record_ending_button_Lock";
		}

		if( gcPP.getCompEnd02() == 1 ){
			bcBtn02.enabled = true;
			uisBtn02.spriteName = "record_ending_button2";
		}
		else{
			bcBtn02.enabled = false;
			uisBtn02.spriteName = "record_ending_button_Lock";

		}

		if( gcPP.getCompEnd03() == 1 ){
			bcBtn03.enabled = true;
			uisBtn03.spriteName = "record_ending_button3";
		}
		else{
			bcBtn03.enabled = false;
			uisBtn03.spriteName = "record_ending_button_Lock";

		}
		
		
	}
	
	void OnEnable ()
	{
		btnChange();
	}
}
