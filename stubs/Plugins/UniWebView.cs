// Stand-in for the UniWebView plug-in (web view, its message and edge insets): records and prints what it is asked to load, show and hide; tests raise its events.
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate( UniWebView webView, bool success, string errorMessage );
	public delegate void ReceivedMessageDelegate( UniWebView webView, UniWebViewMessage message );
	public delegate void EvalJavaScriptFinishedDelegate( UniWebView webView, string result );
	public delegate bool WebViewShouldCloseDelegate( UniWebView webView );
	public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate( UniWebView webView, UniWebViewOrientation orientation );

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

	public string url;
	// What it was asked: the loaded pages, the schemes, and whether it is shown with which insets.
	public List<string> listLoaded = new List<string>();
	public List<string> listSchemes = new List<string>();
	public bool bShown;
	public UniWebViewEdgeInsets insets;

	public void Load()
	{
		listLoaded.Add( url );
		Debug.Log( "WebView: load " + url );
	}

	public void AddUrlScheme( string scheme )
	{
		listSchemes.Add( scheme );
		Debug.Log( "WebView: url scheme " + scheme );
	}

	/// <summary>Shows the page, with the insets that its handler gives for portrait.</summary>
	public void Show()
	{
		if( InsetsForScreenOreitation != null ) insets = InsetsForScreenOreitation( this, UniWebViewOrientation.Portrait );
		bShown = true;
		Debug.Log( "WebView: show " + url + ( insets != null ? " insets " + insets.top + "," + insets.left + "," + insets.bottom + "," + insets.right : "" ) );
	}

	public void Hide()
	{
		bShown = false;
		Debug.Log( "WebView: hide" );
	}

	/// <summary>For tests: the page sends a message (a tapped link of a registered scheme).</summary>
	public void ReceiveMessage( string rawMessage )
	{
		if( OnReceivedMessage != null ) OnReceivedMessage( this, new UniWebViewMessage( rawMessage ) );
	}

	/// <summary>For tests: the page finished loading.</summary>
	public void LoadComplete( bool success, string errorMessage )
	{
		if( OnLoadComplete != null ) OnLoadComplete( this, success, errorMessage );
	}
}

public struct UniWebViewMessage
{
	public string rawMessage;
	public string path;

	/// <summary>"scheme://path?args": path is the part between.</summary>
	public UniWebViewMessage( string rawMessage )
	{
		this.rawMessage = rawMessage;
		int iStart = rawMessage.IndexOf( "://" );
		string strRest = ( iStart >= 0 ) ? rawMessage.Substring( iStart + 3 ) : rawMessage;
		int iArgs = strRest.IndexOf( '?' );
		path = ( iArgs >= 0 ) ? strRest.Substring( 0, iArgs ) : strRest;
	}
}

public class UniWebViewEdgeInsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets( int aTop, int aLeft, int aBottom, int aRight )
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}
