/*
 * Drives one falling coin that is destroyed after at most 12.4 seconds. The static iSuccessionNum
 * counts consecutive catches across all coins and is mirrored into PlayerPrefs. Touching a
 * "Wall"-tagged collider ends that streak, hides the combo display and knocks the coin sideways.
 * getMoney is called from outside on a catch: it pays out through PPMng, spawns the label and
 * particle effects, plays the pickup sound and destroys the coin.
 */
using UnityEngine;
using MyLibrary;
using MyLibrary.MyDataType;

public class Money : MonoBehaviour
{
	private GameObject goManager;
	private GameMng gcGame;
	private PPMng gcPP;
	private Vector3 dir;
	public GameObject goAddMobNo;
	private UILabel uilAddMobNo;
	private TweenAlpha twaAddMobNo;
	private TweenPosition twpAddMobNo;
	private Vector3 v3setLabeScale;
	/// <summary>
	/// Stays true until this coin touches the wall; while it is true, a catch pays the streak
	/// multiplier instead of the plain amount.
	/// </summary>
	private bool superCatchFlg = true;
	public static int iSuccessionNum;
	private int iBonusRate = 1;


	private void Awake ()
	{

		goManager = GameObject.FindGameObjectWithTag ("Manager");
		gcGame = goManager.GetComponent<GameMng> ();
		gcPP = goManager.GetComponent<PPMng>();

		gameObject.GetComponent<AudioSource> ().clip =
			Resources.Load ("Sounds/coin") as AudioClip;
	
	}

	void Start ()
	{
		Destroy (gameObject, 12.4f);
		Resources.UnloadUnusedAssets ();
	}

	private void OnCollisionEnter (Collision collision)
	{

		//	床に触れたらはじける
		if (collision.gameObject.tag == "Wall") {

			AudioManager.instance._SE_PlayVolume ("coin_fall", AudioManager.instance.getSEVol (), false);
			superCatchFlg = false;
			iSuccessionNum = 0;
			PlayerPrefs.SetInt ("iSuccessionNum", iSuccessionNum);
			iBonusRate = 1;
			gcGame.goCombo.SetActive (false);
			gameObject.GetComponent<AudioSource> ().PlayOneShot (gameObject.GetComponent<AudioSource> ().clip);
	
			// Integer Random.Range excludes the upper bound, so the roll is 1 or 2 and each
			// direction is picked half the time.
			if (Random.Range (1, 3) % 2 == 0) {
				dir = Vector3.right;
			} else {
				dir = Vector3.left;
			}
			gameObject.GetComponent<Rigidbody> ().AddForce (dir.normalized * Random.Range (0.3f, 0.5f), ForceMode.Impulse);
		}
	}

	//	加算したときの演出を作用させる
	private void waitForAddTapMob ()
	{
		GameObject goObj = (GameObject)Instantiate (goAddMobNo);
		Vector3 v3temp = new Vector3 (
			                 gameObject.transform.localPosition.x,
			                 gameObject.transform.localPosition.y,
			                 gameObject.transform.localPosition.z
		                 );
		MyMethod.setParrent (ref goObj, ref gcGame.goPanel2, Vector3.one, v3temp, "Under");
		goObj.GetComponent<UILabel> ().text = "×" + (iBonusRate).ToString ();
		iTween.MoveTo (goObj, iTween.Hash ("y", goObj.transform.localPosition.y + (100), "easeType", "linear", "isLocal",
		                                   true, "time", 1f));

		Destroy (goObj, 1);
		goObj = null;
	}

	public void getMoney ()
	{
	
		if (superCatchFlg) {
			iSuccessionNum++;
			PlayerPrefs.SetInt ("iSuccessionNum", iSuccessionNum);
			gcGame.setCombo ();
			// The multiplier is the streak plus one, capped at 6: the first catch in a row gives
			// ×2, the second ×3, and the fifth and later ×6.
			iBonusRate = iSuccessionNum + 1;
			if (iBonusRate > 6) {
				iBonusRate = 6;
			}
			// Runs after iBonusRate is set, because the floating label shows that value as "×n".
			waitForAddTapMob ();
			gcPP.setPPAddMoneyPlus (gcPP.iAddMoney * iBonusRate);
			gcPP.setPPAddFoodPlus (gcPP.iAddFood * iBonusRate - 1);
		} else {
			gcPP.setPPAddMoney ();
		}

		generateParticle ();
		gcGame.changeIconScale ("Coin");

		gameObject.GetComponent<AudioSource> ().clip =
			Resources.Load ("Sounds/coin2") as AudioClip;
		gameObject.GetComponent<AudioSource> ().PlayOneShot (gameObject.GetComponent<AudioSource> ().clip);
		// Turning off the collider stops the coin from being caught a second time before the
		// deferred Destroy removes it at the end of the frame.
		GetComponent<BoxCollider> ().enabled = false;

		gcGame.getCoinSound ();
		Destroy (gameObject);
		Resources.UnloadUnusedAssets ();
	}


	private void generateParticle ()
	{
		GameObject goObj = (GameObject)Instantiate (
			                   gcGame.goCoinParticle
		                   );
		MyMethod.setParrent (ref goObj, ref gcGame.goPanel2, Vector3.one, gameObject.transform.localPosition, "Under");
		goObj.SetActive (true);
		ParticleSystem particle = goObj.GetComponent<ParticleSystem> ();
		// Only looped particle systems get the auto-stop and auto-destruct components.
		if (particle != null && particle.loop) {
			particle.gameObject.AddComponent<CFX_AutoStopLoopedEffect> ();
			particle.gameObject.AddComponent<CFX_AutoDestructShuriken> ();
		}
	}
}
