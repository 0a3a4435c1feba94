// Stand-in for NGUI's EventDelegate: a callback kept in a list (a tween's onFinished) and run by Execute.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate( Callback call ) { mCallback = call; }

	public void Execute()
	{
		if( mCallback != null ) mCallback();
	}

	/// <summary>Replaces the list's contents with this one callback.</summary>
	public static EventDelegate Set( List<EventDelegate> list, Callback callback )
	{
		EventDelegate del = new EventDelegate( callback );
		list.Clear();
		list.Add( del );
		return del;
	}

	/// <summary>Adds the delegate unless the list already holds the same callback.</summary>
	public static void Add( List<EventDelegate> list, EventDelegate ev )
	{
		foreach( EventDelegate del in list ) if( del != null && Equals( del.mCallback, ev.mCallback ) ) return;
		list.Add( ev );
	}

	/// <summary>Runs each delegate; an exception is logged and the rest still run, as NGUI does.</summary>
	public static void Execute( List<EventDelegate> list )
	{
		for( int i = 0; i < list.Count; i++ )
		{
			if( list[i] == null ) continue;
			try { list[i].Execute(); }
			catch( Exception ex ) { Debug.LogError( ex.ToString() ); }
		}
	}
}
