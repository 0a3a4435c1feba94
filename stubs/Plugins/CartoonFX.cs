// Stand-in for Cartoon FX's CFX_AutoStopLoopedEffect and CFX_AutoDestructShuriken: stop a looped effect after a while, destroy an effect once it has stopped.
using System.Collections;
using UnityEngine;

public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	float d;

	void OnEnable() { d = effectDuration; }

	void Update()
	{
		if( d <= 0f ) return;
		d -= Time.deltaTime;
		if( d <= 0f ) GetComponent<ParticleSystem>().Stop();
	}
}

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	void OnEnable() { StartCoroutine( "CheckIfAlive" ); }

	IEnumerator CheckIfAlive()
	{
		while( true )
		{
			yield return new WaitForSeconds( 0.5f );
			ParticleSystem ps = GetComponent<ParticleSystem>();
			if( ps == null || !ps.isPlaying )
			{
				Destroy( gameObject );
				yield break;
			}
		}
	}
}
