// Test helper: starts MainScene through the start on a fresh save folder and drives it with the start's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public static class Scene
{
	public static string strSaveDir;

	public static void Start( string strDir = null )
	{
		strSaveDir = strDir ?? Directory.CreateTempSubdirectory( "save" ).FullName;
		Environment.SetEnvironmentVariable( "GAME_SAVE_DIR", strSaveDir );
		Engine.Reset();
		Host.Start();
	}

	/// <summary>Starts on a fresh save that already holds these ints.</summary>
	public static void StartWith( params (string, int)[] arrPrefs )
	{
		strSaveDir = Directory.CreateTempSubdirectory( "save" ).FullName;
		Environment.SetEnvironmentVariable( "GAME_SAVE_DIR", strSaveDir );
		Engine.Reset();
		foreach( (string strKey, int iValue) in arrPrefs ) PlayerPrefs.SetInt( strKey, iValue );
		Host.Start();
	}

	/// <summary>Quits and launches again on the same save.</summary>
	public static void Restart()
	{
		Host.Execute( "quit" );
		Start( strSaveDir );
	}

	public static void Run( params string[] arrLines )
	{
		foreach( string strLine in arrLines ) Host.Execute( strLine );
	}

	public static GameObject Manager { get { return GameObject.FindWithTag( "Manager" ); } }
	public static GameMng Game { get { return Manager.GetComponent<GameMng>(); } }
	public static PPMng PP { get { return Manager.GetComponent<PPMng>(); } }

	public static string Label( string strPath ) { return GameObject.Find( strPath ).GetComponent<UILabel>().text; }

	/// <summary>No script threw since the start.</summary>
	public static void NoErrors() { Assert.Empty( Engine.errors ); }
}
