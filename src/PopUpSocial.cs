/*
 * Popup component whose closeThisObj destroys its own object and then unloads unused assets.
 */
using UnityEngine;

public class PopUpSocial : MonoBehaviour
{

	private GameMng gcGm;



	// Use this for initialization
	void Start ()
	{
	}

	private void closeThisObj(){
		Destroy (gameObject);
		Resources.UnloadUnusedAssets ();
	}

}
