/*
 * Replays the fox face sprite animation from its first frame, then reschedules itself with Invoke
 * after a random gap of 1 to 5 seconds.
 */
using UnityEngine;

/// <summary>
/// KitsuneAnimCtrl - キツネの顔アニメーション用
/// </summary>
public class KitsuneAnimCtrl : MonoBehaviour {

	// シーン中キツネ用UISpriteAnimation
	[SerializeField]
	private UISpriteAnimation	uisaObj;	

	void Awake () {

	}

	void Start () {
		animePlay();
	}
	
	void animePlay(){
		uisaObj.Reset();
		float	fInterval = Random.Range(1f, 5f);
		uisaObj.enabled = true;
		Invoke("animePlay", fInterval);
	}
}
