/*
 * Plays sound effects, music and voices by name. Each name gets its own AudioSource on this object
 * the first time it is asked for, with the clip loaded from Resources under that category's folder
 * prefix. The three dictionaries keep those sources per category, so stopping and destroying work
 * by name or over a whole category, and one name used in two categories makes two sources.
 * Fade-outs run as coroutines on this component that scale the volume down, then stop the source
 * and, when asked, destroy it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// SE・BGM・VOICE を名前で鳴らす。クリップは Resources から名前で読み、名前毎に AudioSource を1つ持つ
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	public float	fSEVol			= 0.5f;		// ゲーム中の SE
	public float	fSEVolDefault	= 1f;		// トーク中の SE と VOICE
	public float	fBGMVol			= 0.5f;

	/// <summary>
	/// Only the StopALL and DestroyALL fades use this time; _SE_EffectStop takes its own.
	/// </summary>
	private const float	fEffectTime	= 0.5f;		// フェードで止める時間

	private const string	strSEPath		= "Sounds/";
	private const string	strBGMPath		= "BGM/";
	private const string	strVOICEPath	= "Voice/";

	private Dictionary<string, AudioSource>	dicSE		= new Dictionary<string, AudioSource>();
	private Dictionary<string, AudioSource>	dicBGM		= new Dictionary<string, AudioSource>();
	private Dictionary<string, AudioSource>	dicVOICE	= new Dictionary<string, AudioSource>();

	void Awake()
	{
		// Every Awake overwrites the field, so with two AudioManagers the one woken last is the
		// one stored.
		instance = this;
	}

	//======================
	// 音量
	//======================
	public float getSEVol()			{ return fSEVol; }
	public float getSEVolDefault()	{ return fSEVolDefault; }
	public float getBGMVol()		{ return fBGMVol; }

	//======================
	// SE
	//======================
	public void _SE_PlayVolume( string strName, float fVol, bool bLoop = false )
	{
		play( getSource( dicSE, strSEPath, strName ), fVol, bLoop );
	}

	public void _SE_Stop( string strName )
	{
		stop( dicSE, strName );
	}

	// フェードで止める。BGM として鳴らした音 (sinka) もこれで止める
	public void _SE_EffectStop( string strName, float fTime )
	{
		AudioSource asTmp;
		// SE is checked first, so if both dictionaries hold the name, only the SE source fades. A
		// failed first lookup leaves asTmp null before the BGM lookup overwrites it.
		if( ( dicSE.TryGetValue( strName, out asTmp ) && asTmp != null ) ||
			( dicBGM.TryGetValue( strName, out asTmp ) && asTmp != null ) )
		{
			StartCoroutine( scEffectStop( asTmp, fTime, false ) );
		}
	}

	//======================
	// BGM
	//======================
	public void _BGM_SetData( string strName, bool bPlay, float fVol, bool bLoop )
	{
		AudioSource asTmp = getSource( dicBGM, strBGMPath, strName );
		asTmp.volume	= fVol;
		asTmp.loop		= bLoop;
		if( bPlay ) asTmp.Play();
	}

	public void _BGM_Play( string strName )
	{
		getSource( dicBGM, strBGMPath, strName ).Play();
	}

	public void _BGM_StopALL( bool bEffect = false )
	{
		stopAll( dicBGM, bEffect );
	}

	public void _BGM_DestroyALL( bool bEffect = false )
	{
		destroyAll( dicBGM, bEffect );
	}

	//======================
	// VOICE
	//======================
	// bSEVol	true: ゲーム中の SE の音量	false: トーク中の音量
	public void _VOICE_Play( string strName, bool bLoop = false, bool bSEVol = false )
	{
		// With bSEVol true the voice uses the in-game SE volume, otherwise the talk volume.
		play( getSource( dicVOICE, strVOICEPath, strName ), bSEVol ? fSEVol : fSEVolDefault, bLoop );
	}

	public void _VOICE_Stop( string strName )
	{
		stop( dicVOICE, strName );
	}

	public void _VOICE_Stop( string[] strArrName )
	{
		foreach( string strName in strArrName ) stop( dicVOICE, strName );
	}

	public void _VOICE_StopALL( bool bEffect = false )
	{
		stopAll( dicVOICE, bEffect );
	}

	public void _VOICE_DestroyALL( bool bEffect = false )
	{
		destroyAll( dicVOICE, bEffect );
	}

	// クリップの長さ (秒)。クリップが無い時は 0
	public float _VOICE_ReturnAudioLength( string strName )
	{
		AudioSource asTmp;
		// Only a voice already created through _VOICE_Play has a length here; a name never played
		// returns 0 even if its clip exists in Resources.
		if( dicVOICE.TryGetValue( strName, out asTmp ) && asTmp != null && asTmp.clip != null ) return asTmp.clip.length;
		return 0f;
	}

	//======================
	// 全部
	//======================
	public void _Audio_StopALL()
	{
		stopAll( dicSE, false );
		stopAll( dicBGM, false );
		stopAll( dicVOICE, false );
	}

	public void _Audio_DestroyALL()
	{
		destroyAll( dicSE, false );
		destroyAll( dicBGM, false );
		destroyAll( dicVOICE, false );
	}

	//======================
	// 内部
	//======================
	private AudioSource getSource( Dictionary<string, AudioSource> dic, string strPath, string strName )
	{
		AudioSource asTmp;
		// A missing entry, or one whose component was destroyed (Unity compares it as null), gets
		// a fresh source; if the clip is not found, clip stays null.
		if( ! dic.TryGetValue( strName, out asTmp ) || asTmp == null )
		{
			asTmp		= gameObject.AddComponent< AudioSource >();
			asTmp.clip	= Resources.Load( strPath + strName ) as AudioClip;
			dic[ strName ] = asTmp;
		}
		return asTmp;
	}

	private void play( AudioSource asTmp, float fVol, bool bLoop )
	{
		asTmp.volume	= fVol;
		asTmp.loop		= bLoop;
		asTmp.Play();
	}

	private void stop( Dictionary<string, AudioSource> dic, string strName )
	{
		AudioSource asTmp;
		if( dic.TryGetValue( strName, out asTmp ) && asTmp != null ) asTmp.Stop();
	}

	private void stopAll( Dictionary<string, AudioSource> dic, bool bEffect )
	{
		foreach( AudioSource asTmp in dic.Values )
		{
			if( asTmp == null ) continue;
			if( bEffect ) StartCoroutine( scEffectStop( asTmp, fEffectTime, false ) );
			else asTmp.Stop();
		}
	}

	private void destroyAll( Dictionary<string, AudioSource> dic, bool bEffect )
	{
		foreach( AudioSource asTmp in dic.Values )
		{
			if( asTmp == null ) continue;
			if( bEffect ) StartCoroutine( scEffectStop( asTmp, fEffectTime, true ) );
			else { asTmp.Stop(); Destroy( asTmp ); }
		}
		// The dictionary is cleared after the loop because it cannot change during foreach. With
		// fades on, the sources are destroyed by their coroutines after they have left the
		// dictionary, and a later call for the same name makes a new source.
		dic.Clear();
	}

	private IEnumerator scEffectStop( AudioSource asTmp, float fTime, bool bDestroy )
	{
		float fVol = asTmp.volume;
		float fTimer = 0f;
		// The fade is linear: with volume 0.5 and fTime 0.5, after 0.25 s the volume is 0.5 × (1 −
		// 0.5) = 0.25. A zero fTime skips the loop and stops at once, and the loop also ends if
		// the source is destroyed meanwhile.
		while( fTimer < fTime && asTmp != null )
		{
			asTmp.volume = fVol * ( 1f - fTimer / fTime );
			fTimer += Time.deltaTime;
			yield return null;
		}
		if( asTmp == null ) yield break;
		asTmp.Stop();
		// Restoring the volume lets a kept source start at its former level on a later Play that
		// does not set the volume, such as _BGM_Play.
		asTmp.volume = fVol;
		if( bDestroy ) Destroy( asTmp );
	}
}
