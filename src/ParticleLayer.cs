/*
 * Sets the render queue of each particle renderer on this object and its children to 3000 plus a
 * layer offset, so higher layers draw later.
 */
using UnityEngine;

/// <summary>
/// ParticleSystemで概ね手前に描画する用のスクリプト
/// 
/// http://forum.unity3d.com/threads/124829-Sorting-ParticleSystem-objects-and-3D-objects
/// わかりにくいですが効果ありのようです。
/// 利用する用途も限定すれば使えないことは無い、という程度の認識で（忘れた頃に）こっそり使用しています。
/// </summary>
public class ParticleLayer : MonoBehaviour {
	private const int DefaultrenderQueue = 3000;
	
	[HideInInspector]
	public int p_RenderQueue=0;

	void Reset () {
		set_Layer(0);
	}

	public void set_Layer(int int_Layer){
		p_RenderQueue=int_Layer;
		ParticleSystem[] allParticles = transform.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in allParticles)
		{
			// The sharedMaterial is changed, so every renderer using that material gets the new
			// queue.
			p.GetComponent<Renderer>().sharedMaterial.renderQueue = DefaultrenderQueue +int_Layer;
			Debug.Log("material.renderQueue="+p.GetComponent<Renderer>().sharedMaterial.renderQueue);
		}
	}
}
