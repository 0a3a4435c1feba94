// Stand-in for the iTween plug-in: MoveTo, ShakePosition and AudioTo run as an iTween component on the target (linear, no easing) that removes itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string type;
	Hashtable args;
	float delay;
	float time;
	float elapsed;
	bool started;
	bool isLocal;
	Vector3 from;
	Vector3 to;
	AudioSource audioSource;
	float fromVolume;
	float toVolume;
	float fromPitch;
	float toPitch;

	/// <summary>Arguments as name/value pairs; names are matched without regard to case, as iTween does.</summary>
	public static Hashtable Hash( params object[] args )
	{
		Hashtable table = new Hashtable( StringComparer.OrdinalIgnoreCase );
		for( int i = 0; i + 1 < args.Length; i += 2 ) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves to "x"/"y"/"z" (the axes not given stay), in local space with "islocal".</summary>
	public static void MoveTo( GameObject target, Hashtable args ) { Launch( target, "move", args ); }

	/// <summary>Shakes by up to "x"/"y"/"z", fading out, then puts the object back.</summary>
	public static void ShakePosition( GameObject target, Hashtable args ) { Launch( target, "shake", args ); }

	/// <summary>Changes the target's AudioSource volume and pitch over time.</summary>
	public static void AudioTo( GameObject target, float volume, float pitch, float time )
	{
		Launch( target, "audio", Hash( "volume", volume, "pitch", pitch, "time", time ) );
	}

	static void Launch( GameObject target, string strType, Hashtable args )
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = strType;
		tween.args = args;
		tween.time = getFloat( args, "time", 1f );
		tween.delay = getFloat( args, "delay", 0f );
		tween.isLocal = args.ContainsKey( "islocal" ) && Convert.ToBoolean( args["islocal"] );
	}

	static float getFloat( Hashtable args, string strKey, float fDefault )
	{
		return args.ContainsKey( strKey ) ? Convert.ToSingle( args[strKey] ) : fDefault;
	}

	Vector3 pos
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set { if( isLocal ) transform.localPosition = value; else transform.position = value; }
	}

	void Update()
	{
		if( delay > 0f )
		{
			delay -= Time.deltaTime;
			return;
		}
		if( !started ) begin();
		elapsed += Time.deltaTime;
		float t = ( time > 0f ) ? Mathf.Clamp01( elapsed / time ) : 1f;
		apply( t );
		if( t >= 1f ) complete();
	}

	void begin()
	{
		started = true;
		if( type == "audio" )
		{
			audioSource = GetComponent<AudioSource>();
			fromVolume = audioSource.volume;
			toVolume = getFloat( args, "volume", fromVolume );
			fromPitch = audioSource.pitch;
			toPitch = getFloat( args, "pitch", fromPitch );
			return;
		}
		from = pos;
		if( type == "move" )
		{
			to = new Vector3( getFloat( args, "x", from.x ), getFloat( args, "y", from.y ), getFloat( args, "z", from.z ) );
			if( args.ContainsKey( "speed" ) ) time = Vector3.Distance( from, to ) / getFloat( args, "speed", 1f );
		}
		else to = new Vector3( getFloat( args, "x", 0f ), getFloat( args, "y", 0f ), getFloat( args, "z", 0f ) );
	}

	void apply( float t )
	{
		if( type == "audio" )
		{
			audioSource.volume = Mathf.Lerp( fromVolume, toVolume, t );
			audioSource.pitch = Mathf.Lerp( fromPitch, toPitch, t );
		}
		else if( type == "move" ) pos = from + ( to - from ) * t;
		else if( t < 1f )
		{
			float fFade = 1f - t;
			pos = from + new Vector3( UnityEngine.Random.Range( -to.x, to.x ), UnityEngine.Random.Range( -to.y, to.y ), UnityEngine.Random.Range( -to.z, to.z ) ) * fFade;
		}
		else pos = from;
	}

	/// <summary>Removes itself, then sends "oncomplete" to "oncompletetarget" (default: the moved object) with "oncompleteparams".</summary>
	void complete()
	{
		Destroy( this );
		string strMethod = args["oncomplete"] as string;
		if( strMethod == null ) return;
		GameObject goTarget = args.ContainsKey( "oncompletetarget" ) ? (GameObject)args["oncompletetarget"] : gameObject;
		goTarget.SendMessage( strMethod, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver );
	}
}
