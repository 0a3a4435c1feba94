// The start: does the Unity player's part for the one scene, MainScene, and reads commands from standard input.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	public const float fStep = 0.02f;

	/// <summary>Registers MainScene, loads it and runs the first frames, until the scripts made at launch have had their Start.</summary>
	public static void Start()
	{
		Engine.RegisterScene( "MainScene", MainScene.Build );
		Engine.prefabs = MainScene.Prefabs();
		Engine.LoadScene( "MainScene" );
		do Engine.Step( fStep ); while( Engine.StartsPending() );
	}

	/// <summary>Runs one command line; returns false on quit.</summary>
	public static bool Execute( string strLine )
	{
		string[] arrWords = strLine.Split( new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
		if( arrWords.Length == 0 || arrWords[0].StartsWith( "#" ) ) return true;
		switch( arrWords[0] )
		{
		case "wait":
			Engine.Run( float.Parse( arrWords[1], System.Globalization.CultureInfo.InvariantCulture ), fStep );
			break;
		case "send":
			GameObject goTarget = findTarget( arrWords[1] );
			if( goTarget == null ) { Console.WriteLine( "no object " + arrWords[1] ); break; }
			if( arrWords.Length > 3 ) goTarget.SendMessage( arrWords[2], arrWords.Skip( 3 ).ToArray() );
			else goTarget.SendMessage( arrWords[2] );
			Engine.Step( fStep );
			break;
		case "tap":
			string strPath = strLine.Trim().Substring( 4 ).Trim();
			GameObject goBtn = GameObject.Find( strPath );
			if( goBtn == null ) { Console.WriteLine( "no object " + strPath ); break; }
			if( goBtn.GetComponents<BoxCollider>().Any( bc => !bc.enabled ) ) { Console.WriteLine( "collider off " + strPath ); break; }	// NGUI clicks no object whose collider is off
			goBtn.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
			Engine.Step( fStep );
			break;
		case "show":
			Console.Write( Show() );
			break;
		case "pause":
			Engine.Pause( true );
			Engine.Step( fStep );
			break;
		case "resume":
			Engine.Pause( false );
			Engine.Step( fStep );
			break;
		case "quit":
			Engine.Quit();
			return false;
		default:
			Console.WriteLine( "unknown command " + arrWords[0] );
			break;
		}
		return true;
	}

	/// <summary>An object by tag, else by name or path.</summary>
	static GameObject findTarget( string strName )
	{
		GameObject goObj = null;
		try { goObj = GameObject.FindWithTag( strName ); } catch( Exception ) { }
		return goObj != null ? goObj : GameObject.Find( strName );
	}

	/// <summary>The active objects as a tree, with each label's text and each sprite's name.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach( GameObject goRoot in Engine.Roots() ) showTree( sb, goRoot.transform, 0 );
		return sb.ToString();
	}

	static void showTree( StringBuilder sb, Transform tr, int iDepth )
	{
		if( !tr.gameObject.activeSelf ) return;
		sb.Append( new string( ' ', iDepth * 2 ) ).Append( tr.name );
		UILabel uil = tr.GetComponents<Component>().OfType<UILabel>().FirstOrDefault();
		if( uil != null ) sb.Append( " \"" ).Append( uil.text ).Append( "\"" );
		UISprite uis = tr.GetComponents<Component>().OfType<UISprite>().FirstOrDefault();
		if( uis != null ) sb.Append( " [" ).Append( uis.spriteName ).Append( "]" );
		sb.AppendLine();
		for( int i = 0; i < tr.childCount; i++ ) showTree( sb, tr.GetChild( i ), iDepth + 1 );
	}

	static void Main()
	{
		Start();
		string strLine;
		while( ( strLine = Console.ReadLine() ) != null )
		{
			if( !Execute( strLine ) ) return;
		}
		Engine.Quit();
	}
}
