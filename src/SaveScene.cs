/*
 * When enabled, it flushes PlayerPrefs, then after fWaitSecond seconds asks the object tagged
 * Manager to run delRectangle.
 */
using UnityEngine;

/// <summary>
/// 場面転換(Rectangle)のプレハブに付く。有効になるとデータを保存し、
/// fWaitSecond後にManagerのdelRectangleで転換を終わらせる
/// </summary>
public class SaveScene : MonoBehaviour {

	[SerializeField]
	float fWaitSecond = 1f;

	void OnEnable () {
		PlayerPrefs.Save();
		Invoke("endSave", fWaitSecond);
	}

	void endSave () {
		GameObject.FindWithTag("Manager").SendMessage("delRectangle");
	}
}
