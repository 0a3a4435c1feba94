using UnityEngine;
using System.Collections;
using System;
using System.IO;

/// <summary>
/// WebViewマネージャークラス
/// </summary>
public class WebViewManager : MonoBehaviour {

	/// <summary>
	/// _webView
	/// </summary>
	private UniWebView _webView;
	/// <summary>
	/// _errorMessage
	/// </summary>
	private string _errorMessage;
	/// <summary>
	/// _iMarginTop
	/// </summary>
	private int _iMarginTop = 200;
	/// <summary>
	/// _iMarginLeft
	/// </summary>
	private int _iMarginLeft = 50;
	/// <summary>
	/// _iMarginBottom
	/// </summary>
	private int _iMarginBottom = 50;
	/// <summary>
	/// _iMarginRight
	/// </summary>
	private int _iMarginRight = 100;
	/// <summary>
	/// _strShowURL
	/// </summary>
	private string _strShowURL;

	/// <summary>
	/// Inspectorで指定する浸水仙マージン
	/// NativeADMarginTop
	/// NativeADMarginLeft
	/// NativeADMarginBottom
	/// NativeADMarginRight
	/// </summary>
	public int[] NativeADMargin = new int[0];

	/// <summary>
	/// URL_Android_Default
	/// </summary>
	public string URL_Android_Default;
	/// <summary>
	/// URL_iOS_WWW
	/// </summary>
	private string URL_iOS_WWW = string.Empty;
	/// <summary>
	/// URL_iOS_Default
	/// </summary>
	public string URL_iOS_Default;
	/// <summary>
	/// bDebugLog
	/// </summary>
	public bool bDebugLog;
	/// <summary>
	/// WebViewを開いているか確認する
	/// </summary>
	[NonSerialized]
	public bool webViewShowFlg;

	/// <summary>
	/// WebViewのURL取得用URL
	/// </summary>
	public string GetFileURL;
	/// <summary>
	/// fConnectWaitTime
	/// </summary>
	public float fConnectWaitTime = 30.0f;
	/// <summary>
	/// bWWWCheck
	/// </summary>
	bool bWWWCheck;
	/// <summary>
	/// bAwakeShowCheck
	/// </summary>
	bool bAwakeShowCheck = false;


	/// <summary>
	/// LoadURL
	/// </summary>
	private string LoadURL;

	/// <summary>
	/// WebViewManagerInstance
	/// </summary>
	private static WebViewManager WebViewManagerInstance = null;
	/// <summary>
	/// インスタンスを取得する
	/// </summary>
	public static WebViewManager instance
	{
		get
		{
			return WebViewManagerInstance;
		}
	}

	/// <summary>
	/// シングルトンの作成
	/// WWW開始処理
	/// </summary>
	void Awake()
	{
		// A second instance destroys its own GameObject so only the first survives scene loads;
		// the early return keeps it from overwriting the singleton or starting another fetch.
		if(WebViewManagerInstance != null) {
			Destroy(gameObject);
			return;
		}
		WebViewManagerInstance = this;
		DontDestroyOnLoad(gameObject);
		// The fetch runs as a coroutine, so LoadURL below is set before any response arrives;
		// setShow uses this default until a fetched address is loaded.
		WWWConnectStart();
		LoadURL = URL_Android_Default;
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// WebView表示されているか取得する
	/// </summary>
	public bool getWebViewShowFlg()
	{
		return webViewShowFlg;
	}

	/// <summary>
	/// WebView表示判断をセットする
	/// </summary>
	/// <param name="showFlg"></param>
	public void setWebViewShowFlg( bool showFlg )
	{
		webViewShowFlg = showFlg;
	}

	/// <summary>
	/// WebViewの表示決め打ち
	/// </summary>
	public void setShow()
	{
		// Assumes NativeADMargin holds at least four entries in the order top, left, bottom,
		// right; the default empty array throws IndexOutOfRangeException here.
		for( int i = 0; i < 4; ++i ) {
			DebugLogger.Log( NativeADMargin[i] );
		}

		setShow (LoadURL, NativeADMargin[0], NativeADMargin[1], NativeADMargin[2], NativeADMargin[3] );
	}

	/// <summary>
	/// WebViewショー
	/// </summary>
	/// <param name="strLoadURL">String load URL.</param>
	/// <param name="iMarginTop">i margin top.</param>
	/// <param name="iMarginLeft">i margin left.</param>
	/// <param name="iMarginBottom">i margin bottom.</param>
	/// <param name="iMarginRight">i margin right.</param>
	public void setShow(string strLoadURL, int iMarginTop, int iMarginLeft, int iMarginBottom, int iMarginRight )
	{
		_iMarginTop = iMarginTop;
		_iMarginLeft = iMarginLeft;
		_iMarginBottom = iMarginBottom;
		_iMarginRight = iMarginRight;
		_strShowURL = strLoadURL;

		// WebViewの作成
		_webView = GetComponent<UniWebView> ();
		// Handlers are attached only when the component is newly added, so reusing an existing
		// UniWebView does not stack duplicate subscriptions.
		if (_webView == null) {
			_webView = gameObject.AddComponent<UniWebView>();
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
			_webView.OnReceivedMessage += OnReceivedMessage;
		}
		// This subscription runs on every call, so repeated setShow calls without setHide add the
		// insets handler again each time.
		_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

		// 指定のURLを表示する。
		_webView.url = LoadURL;
		// A non-null argument overrides LoadURL; a null one keeps the default address.
		if(strLoadURL != null)
		{
			bWWWCheck = true;
			_webView.url = strLoadURL;
		}
		_webView.Load();

		// Registering https as a scheme routes tapped https links to OnReceivedMessage instead of
		// navigating inside the panel.
		_webView.AddUrlScheme("https");

		//LoadCompleteを取る方法が見つからないので、遅延表示してみる
		_webView.Invoke("Show",0.3f);
	}

	/// <summary>
	/// WebViewショー実行
	/// </summary>
	private void setShowExecWWW()
	{
		_webView.url = URL_iOS_WWW;
		_webView.Load();
	}

	/// <summary>
	/// WebView非表示
	/// </summary>
	public void setHide()
	{
		// Safe to call when nothing is shown, as on a pause before any setShow.
		if(!_webView) {
			return;
		}
		_webView.Hide();
		_webView.OnReceivedMessage		-= OnReceivedMessage;
		_webView.OnLoadComplete			-= OnLoadComplete;
		_webView.OnWebViewShouldClose 	-= OnWebViewShouldClose;
		_webView.OnEvalJavaScriptFinished 	-= OnEvalJavaScriptFinished;
		_webView.InsetsForScreenOreitation	-= InsetsForScreenOreitation;
		// The component is destroyed after unsubscribing, so the next setShow adds a fresh one and
		// re-attaches all handlers.
		Destroy(_webView);
		_webView = null;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// 受け取ったメッセージ
	/// </summary>
	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
		if (bDebugLog) {
			Debug.Log("message.rawMessage => " + message.rawMessage);
			Debug.Log("message.path => " + message.path);
		}

		// Only absolute http or https addresses are handed to the device browser; anything else is
		// ignored.
		if (!IsBrowserURL(message.rawMessage)) {
			return;
		}

		//AndroidではURLを受け取って、個別起動
		setHide();

		Application.OpenURL( message.rawMessage );
	}

	/// <summary>
	/// ブラウザで開けるURL(http/https)か判定する
	/// </summary>
	private static bool IsBrowserURL(string strURL)
	{
		Uri uri;
		// TryCreate with UriKind.Absolute rejects relative paths, so a bare path never reaches the
		// browser.
		if (string.IsNullOrEmpty(strURL) || !Uri.TryCreate(strURL, UriKind.Absolute, out uri)) {
			return false;
		}
		return uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp;
	}
	
	/// <summary>
	/// ロードが完了したら起動
	/// </summary>
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			webView.Show();
		} else {
			if (bDebugLog) {
				Debug.Log("Something wrong in webview loading: " + errorMessage);
			}
		}
	}

	/// <summary>
	/// WebViewが閉じられたら
	/// </summary>
	/// <returns><c>true</c> if this instance on web view should close the specified webView; otherwise, <c>false</c>.</returns>
	/// <param name="webView">Web view.</param>
	bool OnWebViewShouldClose(UniWebView webView) {
		// Only the managed instance may close; clearing the field first keeps later calls from
		// using a closed view.
		if (webView == _webView) {
			_webView = null;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// JavaScript実行結果
	/// </summary>
	/// <param name="webView">Web view.</param>
	/// <param name="result">Result.</param>
	void OnEvalJavaScriptFinished(UniWebView webView, string result) {
		if (bDebugLog) {
			Debug.Log("js result: " + result);
		}
	}
	
	/// <summary>
	/// 画面回転時の補正
	/// </summary>
	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {

		int iMarginTopCalc  		= (int)((_iMarginTop/2.0f)*AdsManager.instance.C_AdsDeviceInfo.fWDIP*AdsManager.instance.C_AdsDeviceInfo.fRatioCalc);
		int iMarginLeftCalc 		= (int)((_iMarginLeft/2.0f)*AdsManager.instance.C_AdsDeviceInfo.fWDIP*AdsManager.instance.C_AdsDeviceInfo.fRatioCalc);
		int iMarginBottomCalc 		= (int)((_iMarginBottom/2.0f)*AdsManager.instance.C_AdsDeviceInfo.fWDIP*AdsManager.instance.C_AdsDeviceInfo.fRatioCalc);
		int iMarginRightCalc 		= (int)((_iMarginRight/2.0f)*AdsManager.instance.C_AdsDeviceInfo.fWDIP*AdsManager.instance.C_AdsDeviceInfo.fRatioCalc);

		// The scaled values above are replaced here, so the raw editor margins are passed to the
		// insets unchanged.
		iMarginTopCalc = _iMarginTop;
		iMarginLeftCalc = _iMarginLeft;
		iMarginBottomCalc = _iMarginBottom;
		iMarginRightCalc = _iMarginRight;

		if (bDebugLog) {
			Debug.Log("iMarginTopCalc => " + iMarginTopCalc);
			Debug.Log("iMarginLeftCalc => " + iMarginLeftCalc);
			Debug.Log("iMarginBottomCalc => " + iMarginBottomCalc);
			Debug.Log("iMarginRightCalc => " + iMarginRightCalc);
		}

		return new UniWebViewEdgeInsets(iMarginTopCalc, iMarginLeftCalc, iMarginBottomCalc, iMarginRightCalc);
	}

	/// <summary>
	/// WebViewURLを取得するタイムアウトにつなげるため、WWWコールバック取得へ
	/// </summary>
	IEnumerator ResponceCheckForTimeOutWWW(WWW www, float fTimeOut)
	{
		float fRequestTime = Time.time;
		// The loop stops after fTimeOut seconds even if the request is unfinished; with the
		// default 30 a request started at 2.0 gives up once Time.time reaches 32.0.
		while(!www.isDone) {
			if(Time.time - fRequestTime < fTimeOut) {
				yield return null;
			}else {
				break;
			}
		}
		//Coroutineを利用した関数でreturnを呼ぶと、処理は終了する 
		yield return null;
	}

	/// <summary>
	/// WWW開始処理
	/// </summary>
	void WWWConnectStart()
	{
		if( bDebugLog ) {
	  		Debug.Log ("WWWConnectStart");
		}
		StartCoroutine("scWWWConnectStart");
	}

	/// <summary>
	/// WWW開始コールバック　これだけコールバックに引数使えないので
	/// </summary>
	IEnumerator scWWWConnectStart()
	{
		if( bDebugLog ) {
	  		Debug.Log ("WebView ConnectURL => " + GetFileURL);
		}
		
		WWW www = new WWW( GetFileURL );
		yield return StartCoroutine( ResponceCheckForTimeOutWWW (www, fConnectWaitTime ) );
		// A request cut off by the timeout is a failure too.
		if (!www.isDone || www.error != null) {
			//error
			if( bDebugLog ) {
		  		Debug.Log ("WebView Connect Failed");
			}
		}
		else {
			//download sceces
			if( bDebugLog ) {
		  		Debug.Log ("WebView Connect Success");
			}
			
			//ファイルの保存先を指定して保存(別に必要ない)
			File.WriteAllBytes(Application.temporaryCachePath + "/" + Path.GetFileName(www.url), www.bytes);
			
			// The whole response body is used as the address, so any trailing whitespace or
			// newline stays in it.
			URL_iOS_WWW = www.text;

			if( bDebugLog ) {
			  Debug.Log ("URL_iOS_WWW => " + URL_iOS_WWW);
			}
		}

		// Set on both success and failure, marking that the fetch has finished either way.
		bWWWCheck = true;

		// bAwakeShowCheck starts false and nothing shown sets it, so this branch only runs if
		// another caller raises it before the fetch ends.
		if( bAwakeShowCheck ) {
			if( bDebugLog ) {
				Debug.Log ("Auto WebView Show");
			}
			bAwakeShowCheck = false;
			setShowExecWWW();
		}
	}
	
	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="isPause">If set to <c>true</c> is pause.</param>
	void OnApplicationPause(bool isPause) {
		// setHide destroys the view rather than just hiding it; the resume path rebuilds it
		// through setShow with the address and margins last shown.
		if (isPause) {
			// just hide for pausing our app.
			// Hide() method will ensure the webview going back to the exactly position and size.
			setHide();
		} else {
			// resume webview.
			// show will display the webview again and fade in.
			if( getWebViewShowFlg() ) {
				setShow(_strShowURL, _iMarginTop, _iMarginLeft, _iMarginBottom, _iMarginRight);
			}
		}
	}

}
