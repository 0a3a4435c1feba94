// Stand-in for the SocialConnector sharing plug-in's manager: records and prints each share it is asked for.
using System.Collections.Generic;
using UnityEngine;

public class SocialConnectorManager
{
	static SocialConnectorManager mInstance;

	public static SocialConnectorManager Instance
	{
		get
		{
			if( mInstance == null ) mInstance = new SocialConnectorManager();
			return mInstance;
		}
	}

	public List<string> listShares = new List<string>();

	/// <summary>Opens the device's share sheet with the default text.</summary>
	public void call_SNS_Default()
	{
		listShares.Add( "SNS_Default" );
		Debug.Log( "Share: SNS default" );
	}
}
