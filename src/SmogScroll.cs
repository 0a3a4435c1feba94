/*
 * Moves a smog sprite across the screen again and again. The first pass waits a random 0 to 10
 * seconds. Each pass picks a random height between -416 and 447 and tweens from x -541 to 629 over
 * 8 to 13 seconds, then the coroutine calls change to start the next pass.
 */
using UnityEngine;
using System.Collections;
using MyLibrary.MyDataType;

public class SmogScroll : MonoBehaviour
{
	private TweenPosition twpObj;
	private float fPosY;
	private float fFromPosX = -541;
	private float fToPosX = 629;
	private bool firstFlg = true;

	private void Awake ()
	{
		twpObj = gameObject.GetComponent<TweenPosition> ();
	}

	private void Start ()
	{
		change ();
	}

	private void change ()
	{
		StartCoroutine ("waitForChange");
	}

	private IEnumerator waitForChange ()
	{
		if (firstFlg) {
			float fInterval = Random.Range (0f, 10f);
			yield return new WaitForSeconds (fInterval);
			firstFlg = false;
		}

		fPosY = Random.Range (-416f, 447f);

		twpObj.from = new Vector3 (fFromPosX, fPosY, 0);
		twpObj.to = new Vector3 (fToPosX, fPosY, 0);
		twpObj.ResetToBeginning ();
		twpObj.PlayForward ();

		twpObj.duration = Random.Range (8f, 13f);
		yield return new WaitForSeconds (twpObj.duration);

		change ();
	}
}
