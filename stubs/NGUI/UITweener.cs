// Stand-in for NGUI's UITweener and its TweenAlpha, TweenPosition and TweenScale: they interpolate over game time and call onFinished.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives tweens on game time. Each Update advances a 0–1 factor by deltaTime over duration and
/// wraps it for Loop or PingPong. For Once, it clamps the factor, samples the end, disables itself
/// and runs onFinished, while subclasses apply the factor through OnUpdate.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished is running (NGUI runs no nested onFinished meanwhile).</summary>
	static UITweener current;

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	float amountPerDelta
	{
		get
		{
			if( mDuration != duration )
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs( ( duration > 0f ) ? 1f / duration : 1000f ) * ( mAmountPerDelta < 0f ? -1f : 1f );
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01( value ); } }

	void Start() { Update(); }

	void Update()
	{
		if( !mStarted )
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if( Time.time < mStartTime ) return;

		// This always uses Time.deltaTime, whereas NGUI's tweener has an ignoreTimeScale option
		// that this stub lacks.
		mFactor += amountPerDelta * Time.deltaTime;
		if( style == Style.Loop )
		{
			if( mFactor > 1f ) mFactor -= Mathf.FloorToInt( mFactor );
		}
		else if( style == Style.PingPong )
		{
			if( mFactor > 1f )
			{
				mFactor = 1f - ( mFactor - Mathf.FloorToInt( mFactor ) );
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if( mFactor < 0f )
			{
				mFactor = -mFactor;
				mFactor -= Mathf.FloorToInt( mFactor );
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if( style == Style.Once && ( duration == 0f || mFactor > 1f || mFactor < 0f ) )
		{
			mFactor = Mathf.Clamp01( mFactor );
			Sample( mFactor, true );
			enabled = false;
			if( current == null )
			{
				// As NGUI: the callbacks run from a copy; what they add stays, and they stay too.
				current = this;
				List<EventDelegate> listTemp = onFinished;
				onFinished = new List<EventDelegate>();
				EventDelegate.Execute( listTemp );
				foreach( EventDelegate ed in listTemp ) if( ed != null ) EventDelegate.Add( onFinished, ed );
				current = null;
			}
		}
		else Sample( mFactor, false );
	}

	void OnDisable() { mStarted = false; }

	/// <summary>
	/// The clamped factor goes straight to OnUpdate, with no animation curve or easing method, both
	/// of which NGUI applies here.
	/// </summary>
	public void Sample( float factor, bool isFinished )
	{
		OnUpdate( Mathf.Clamp01( factor ), isFinished );
	}

	public void PlayForward() { Play( true ); }

	public void PlayReverse() { Play( false ); }

	public void Play( bool forward = true )
	{
		mAmountPerDelta = Mathf.Abs( amountPerDelta );
		if( !forward ) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	/// <summary>Back to the start of the current direction.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = ( amountPerDelta < 0f ) ? 1f : 0f;
		Sample( mFactor, false );
	}

	protected abstract void OnUpdate( float factor, bool isFinished );

	/// <summary>The tween of that type on the object (added if missing), set to run once from the start over duration.</summary>
	public static T Begin<T>( GameObject go, float duration ) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if( comp == null ) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs( comp.amountPerDelta );
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>The widget or panel on this object (GetComponents adds none to a placeholder).</summary>
	UIRect rect
	{
		get
		{
			UIRect[] arrRect = GetComponents<UIRect>();
			return arrRect.Length > 0 ? arrRect[0] : null;
		}
	}

	public float value
	{
		get { UIRect r = rect; return r != null ? r.alpha : 1f; }
		set { UIRect r = rect; if( r != null ) r.alpha = value; }
	}

	protected override void OnUpdate( float factor, bool isFinished ) { value = Mathf.Lerp( from, to, factor ); }

	public static TweenAlpha Begin( GameObject go, float duration, float alpha )
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>( go, duration );
		comp.from = comp.value;
		comp.to = alpha;
		if( duration <= 0f )
		{
			comp.Sample( 1f, true );
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate( float factor, bool isFinished ) { value = from * ( 1f - factor ) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate( float factor, bool isFinished ) { value = from * ( 1f - factor ) + to * factor; }
}
