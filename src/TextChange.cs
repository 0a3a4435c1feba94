/*
 * Runs a dialogue screen in Unity: CSV scripts are loaded from Resources into string grids, and
 * the screen then moves through them one row at a time. manageTalk advances iTextIndex and passes
 * that row of sLoadText to changeText (typed out by the textWriter coroutine), changeName, the
 * figure and background handlers, BGM, SE, voice and shake. Rows marked END or END_ADV instead
 * lead to chapter changes, route and ending choices, the rectangle transition or the gallery exit,
 * mostly through coroutines started by name. startTalking must run first, because it builds the
 * objects every handler touches; endTalking destroys them. A separate popup mode reads GameMng's
 * text tables through awakeSerif and clickText.
 */
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using MyLibrary_CSVLoad;
using UnityEngine;
using MyLibrary;

/// <summary>
/// Game state is read from GameMng (gcGm) and PPMng (gcPP), which Start finds on the object tagged
/// Manager.
/// </summary>
public class TextChange : MonoBehaviour
{

	// 喋る内容が設定されているCSVファイルを格納するtextAsset
	TextAsset LoadTextAsset;

	// 喋る内容が設定されているCSVファイルを格納するstring型配列
	string[,] sLoadText;

	// 妹の画像変更用テキストのtextAsset
	TextAsset LoadSisterTextAsset;
	// 妹の画像変更用テキストのstring型配列
	string[,] sLoadSisterText;
	/// <summary>
	/// Holds the whole sister table as parsed. readSisterText copies the current level's rows from
	/// it into sLoadSisterText and reuses it for as long as LoadSisterTextAsset stays loaded.
	/// </summary>
	string[,] sLoadSisterTextTmp;

	// 喋るタイトルが設定されているCSVファイルを格納するTextAsset
	TextAsset LoadTalkTitleTextAsset;

	// 喋るタイトルが設定されているCSVファイルを格納するstring型配列
	string[,] sLoadTalkTitleText;

	// 現在のタイトル
	string nowTitle;

	// 妹ボイスのゲームオブジェクト
	GameObject goSister;
	// 妹の目ゲームオブジェクト
	UISprite uisSister;
	UISprite uisSisterEyes;
	// 妹マスクゲームオブジェクト
	GameObject goSisterMask;
	/// <summary>
	/// startTalking points this at the label inside the new text box, and setNameUILabel can point
	/// it elsewhere.
	/// </summary>
	[System.NonSerialized]
		public UILabel uilNameObj;
	[System.NonSerialized]
		public UILabel uilTextObj;
	GameObject goText;
	GameObject goTextBg;
	GameObject goName;
	GameObject goNameLabel;
	GameObject goEndMark;
	GameObject goNextBtn;
	BoxCollider boNextBtn;
	GameObject goSkipBtn;
	UISprite uisSkipBtn;
	BoxCollider boSkipBtn;
	GameObject goLogBtn;
	BoxCollider boLogBtn;
	GameObject goTalkBg;
	GameObject goLogo;
	GameObject goLogShow;
	GameObject goMainChara;
	UISprite uisMainChara;
	UISprite uisMainCharaEyes;
	GameObject goMainCharaMask;
	GameObject goSubChara;
	UISprite uisSubChara;
	UISprite uisSubCharaEyes;
	GameObject goBackChara;
	UISprite uisBackChara;
	GameObject goBackCharaMask;
	GameObject goClose;

	[System.NonSerialized]
		public bool bTalkingFlg;
	/// <summary>
	/// Set by setIsFirst. While it is true, manageTalk leaves the background and BGM as they are
	/// for that row.
	/// </summary>
	bool isFirst;
	GameObject goUseSelect;
	GameObject goEDLogo;
	GameObject goEDMsg;
	GameObject goResetConfirm;
	GameObject goRectangle;
	/// <summary>
	/// Set by pushSelect in the gallery, so the gallery page offers the route choice only once per
	/// run. It is cleared when a chapter or gallery talk ends.
	/// </summary>
	bool bGallerySelectFlg;
	/// <summary>
	/// Collider on goPanel1. hideText enables it and OnText disables it, so it is on only while the
	/// text box is hidden.
	/// </summary>
	BoxCollider boUnder;
	/// <summary>
	/// Seconds to wait before each typed character in textWriter. Each character also waits one
	/// more frame after it appears.
	/// </summary>
	float fTextInterval = 0.05f;
	BtnMng Bm;
	GameMng gcGm;
	PPMng gcPP;
	/// <summary>
	/// Awake sets this. Until Awake runs, Instance falls back to a scene search, which yields null
	/// when no TextChange exists.
	/// </summary>
	static TextChange myInstance;
	public static TextChange Instance {
		get {
			if (myInstance == null) {
				myInstance = FindObjectOfType(typeof(TextChange)) as TextChange;
			}
			return myInstance;
		}
	}
	string beforeBg = string.Empty;
	/// <summary>
	/// Index of the sLoadText row now on screen. At -1 nothing has been shown yet: manageTalk
	/// increments before it reads, so its first call shows row 0, and showLog returns at once while
	/// the index is negative.
	/// </summary>
	int iTextIndex = -1;
	/// <summary>
	/// Counts playVoice calls over the lifetime of the component and is never reset here.
	/// </summary>
	int voicePlayCount;
	/// <summary>
	/// Number of rows that readSisterText filled in sLoadSisterText. sisterVoice draws its random
	/// row below this count.
	/// </summary>
	int iSisterTextNum = 0;

	// Use this for initialization
	void Awake() {
		myInstance = this;
		// goNextChapter sets this key back to 0 once the opening is over.
		PlayerPrefs.SetInt("BGMChange", 1);
	}

	// Use this for initialization
	void Start() {
		Bm = this.gameObject.GetComponent<BtnMng>();
		// Both managers must be on the object tagged Manager; if FindWithTag returns null, these
		// lines throw.
		gcGm = GameObject.FindWithTag("Manager").GetComponent<GameMng>();
		gcPP = GameObject.FindWithTag("Manager").GetComponent<PPMng>();
	}

	// テキスト処理開始処理
	public void startTalking() {
		// Reset so that the first manageTalk shows row 0. sLoadText must already hold a script
		// from one of the read methods.
		iTextIndex = -1;
		//　立ち絵
		goMainChara = MyMethod.setInstantiate("Game/ADV/Chara/CharaMain");
		MyMethod.setParrent(ref goMainChara, ref gcGm.goPanel3, Vector3.one, Vector3.zero, "Under");
		uisMainChara = goMainChara.GetComponent<UISprite>();
		uisMainCharaEyes = goMainChara.transform.FindChild("Eyes").gameObject.GetComponent<UISprite>();
		goMainCharaMask = goMainChara.transform.FindChild("Mask").gameObject;
		//　立ち絵
		goSubChara = MyMethod.setInstantiate("Game/ADV/Chara/CharaSub");
		MyMethod.setParrent(ref goSubChara, ref gcGm.goPanel3, Vector3.one, Vector3.zero, "Under");
		uisSubChara = goSubChara.GetComponent<UISprite>();
		uisSubCharaEyes = goSubChara.transform.FindChild("Eyes").gameObject.GetComponent<UISprite>();
		//　立ち絵
		goBackChara = MyMethod.setInstantiate("Game/ADV/Chara/CharaBack");
		MyMethod.setParrent(ref goBackChara, ref gcGm.goPanel3, Vector3.one, Vector3.zero, "Under");
		uisBackChara = goBackChara.GetComponent<UISprite>();
		goBackCharaMask = goBackChara.transform.FindChild("Mask").gameObject;
		// Keeps the prefab's own height but centres the text box horizontally.
		goTextBg = MyMethod.setInstantiate("Common/TextBg");
		MyMethod.setParrent(ref goTextBg, ref gcGm.goPanel3, Vector3.one, new Vector3(0f, goTextBg.transform.localPosition.y, 0f), "Under");
		goText = goTextBg.transform.FindChild("TextLabel").gameObject;
		uilTextObj = goText.GetComponent<UILabel>();
		goName = goTextBg.transform.FindChild("Name").gameObject;
		goNameLabel = goName.transform.FindChild("NameLabel").gameObject;
		uilNameObj = goNameLabel.GetComponent<UILabel>();

		goEndMark = goTextBg.transform.FindChild("EndMark").gameObject;
		goNextBtn = goTextBg.transform.FindChild("NextBtn").gameObject;
		boNextBtn = goNextBtn.GetComponent<BoxCollider>();
		goSkipBtn = goTextBg.transform.FindChild("SkipBtn").gameObject;
		uisSkipBtn = goSkipBtn.GetComponent<UISprite>();
		boSkipBtn = goSkipBtn.GetComponent<BoxCollider>();
		goLogBtn = goTextBg.transform.FindChild("LogBtn").gameObject;
		boLogBtn = goLogBtn.GetComponent<BoxCollider>();
		// Looked up under goPanel1, not inside the text box, so it survives endTalking.
		boUnder = gcGm.goPanel1.transform.FindChild("UnderCollider").gameObject.GetComponent<BoxCollider>();
		// 使われていない妹ボイスのゲームオブジェクトを持っているかどうか
		if (goSister) {
			goSister.SetActive(false);
		}
		// startChapterHeadTalk stores a 6 second voiceDelay. It delays the first line once and is
		// then zeroed and saved, so later talks use the 1.5 second default.
		if (PlayerPrefs.GetFloat("voiceDelay") > 0f) {
			manageTalk(PlayerPrefs.GetFloat("voiceDelay"));
			PlayerPrefs.SetFloat("voiceDelay", 0f);
			PlayerPrefs.Save();
		} else {
			manageTalk(1.5f);
		}
	}

	/// <summary>
	/// Looks the button up by name on every call, so it works only while goTextBg exists, between
	/// startTalking and endTalking.
	/// </summary>
	public void setSkipBtnFunc(string funcName) {
		goTextBg.transform.FindChild("SkipBtn").gameObject.GetComponent<BtnMng>().strFuncName = funcName;
	}

	/// <summary>
	/// A disabled skip button loses its collider and is greyed to 100/255. Enabling it restores the
	/// collider and full white.
	/// </summary>
	public void setSkipBtnEnable(bool enableFlg) {
		// 触らないように
		if (!enableFlg) {
			boSkipBtn.enabled = false;
			uisSkipBtn.color = new Color32(100, 100, 100, 255);
		} else {
			boSkipBtn.enabled = true;
			uisSkipBtn.color = new Color32(255, 255, 255, 255);
		}
	}

	// テキスト処理終了処理
	public void endTalking() {
		// Each field is set to null right after Destroy, so checks such as if (goEDLogo) treat the
		// object as gone at once.
		Destroy(goMainChara);
		goMainChara = null;
		Destroy(goSubChara);
		goSubChara = null;
		Destroy(goBackChara);
		goBackChara = null;
		Destroy(goTextBg);
		goTextBg = null;
		if (goSister) {
			goSister.SetActive(true);
		}
		Destroy(goTalkBg);
		goTalkBg = null;
		if (goEDLogo) {
			Destroy(goEDLogo);
			goEDLogo = null;
		}

		// Hands control back to GameMng. endTalking also runs from OnDestroy and from several
		// delayed Invoke calls.
		gcGm.delOpening();
	}

	// 妹
	public void delSister() {
		Destroy(goSister);
		goSister = null;
	}
	public void setSister() {
		// The sister is created only once; calling again while it exists does nothing.
		// readSisterText depends on this having run, because changeSister writes to the sister's
		// sprites.
		if (goSister) {
			return;
		}
		goSister = MyMethod.setInstantiate("Game/Bg/Sister");
		MyMethod.setParrent(ref goSister, ref gcGm.goPanel1, Vector3.one, Vector3.zero, "Under");
		uisSister = goSister.GetComponent<UISprite>();
		uisSisterEyes = goSister.transform.FindChild("Eyes").gameObject.GetComponent<UISprite>();
		goSisterMask = goSister.transform.FindChild("Mask").gameObject;
	}

	public void setTextUILabel(UILabel uiLabelObj) {
		uilTextObj = uiLabelObj;
	}
	public void setNameUILabel(UILabel uiLabelObj) {
		uilNameObj = uiLabelObj;
	}

	// オープニング用のテキストを読み取る
	public void readOpText() {
		// Unloads the previous script asset before loading the new one, so LoadTextAsset holds
		// only one ADV script.
		if (LoadTextAsset) {
			Resources.UnloadAsset(LoadTextAsset);
			LoadTextAsset = null;
		}
		// 通常テキスト(ADV)のCSVテキストを読み込む用、指定のテキストファイルがあるか調べて、あればLoadTextAssetに格納する
		LoadTextAsset = Resources.Load("Text/OP") as TextAsset;
		// 格納したファイルをstring型配列に格納する
		sLoadText = MyCSVLoad.CSVLoad(LoadTextAsset);
	}

	// チャプター用のテキストを読み取る
	public void readChapterText() {
		// The asset path is built from level, round and step. For example, level 3, round 1, step
		// 2 loads Text/ChapterText/Chapter3_1_2. If no such asset exists, the as-cast gives null.
		if (LoadTextAsset) {
			Resources.UnloadAsset(LoadTextAsset);
			LoadTextAsset = null;
		}
		// 通常テキスト(ADV)のCSVテキストを読み込む用、指定のテキストファイルがあるか調べて、あればLoadTextAssetに格納する
		LoadTextAsset = Resources.Load("Text/ChapterText/Chapter" + gcPP.iNowlv.ToString() + "_" + gcPP.getPPNowRound().ToString() + "_" + gcPP.iNowStep.ToString()) as TextAsset;
		// 格納したファイルをstring型配列に格納する
		sLoadText = MyCSVLoad.CSVLoad(LoadTextAsset);
	}

	/// <summary>
	/// Does the same as the overload above, but takes the numbers as arguments instead of reading
	/// PPMng's current position.
	/// </summary>
	public void readChapterText(int chapter, int round, int step) {
		if (LoadTextAsset) {
			Resources.UnloadAsset(LoadTextAsset);
			LoadTextAsset = null;
		}
		// 通常テキスト(ADV)のCSVテキストを読み込む用、指定のテキストファイルがあるか調べて、あればLoadTextAssetに格納する
		LoadTextAsset = Resources.Load("Text/ChapterText/Chapter" + chapter.ToString() + "_" + round.ToString() + "_" + step.ToString()) as TextAsset;
		// 格納したファイルをstring型配列に格納する
		sLoadText = MyCSVLoad.CSVLoad(LoadTextAsset);
	}

	// 妹ボイス読み込み
	public void readSisterText() {
		// The counter restarts at 0 on every call, so the filtered table is rebuilt for the
		// current level each time.
		iSisterTextNum = 0;
		// 通常テキスト(ADV)のCSVテキストを読み込む用、指定のテキストファイルがあるか調べて、あればLoadTextAssetに格納する
		if (!LoadSisterTextAsset) {
			// The raw table is parsed only on the first call, or after delText has unloaded it,
			// and is reused after that.
			LoadSisterTextAsset = Resources.Load("Text/Sister/SisterVoice") as TextAsset;
			// 格納したファイルをstring型配列に格納する
			sLoadSisterTextTmp = MyCSVLoad.CSVLoad(LoadSisterTextAsset);
		}
		// Ten rows of five columns: 0 is the voice file under Sister/, 1 the body sprite, 2 the
		// face sprite, 3 the mask flag and 4 the level.
		sLoadSisterText = new string[10, 5];
		for (int i = 0; i < sLoadSisterTextTmp.GetLength(0); i++) {
			// Column 4 is compared as text with the level number. At level 7, for example, only
			// rows whose column 4 is "7" are kept, packed from row 0 in file order.
			if (sLoadSisterTextTmp[i, 4] == gcPP.iNowlv.ToString()) {
				for (int j = 0; j < 5; j++) {
					sLoadSisterText[iSisterTextNum, j] = sLoadSisterTextTmp[i, j];
				}
				iSisterTextNum++;
			}
		}

		// Rows 0 and 1 of the filtered table are the resting images. Level 7 from step 2 onward
		// rests on row 1; every other case rests on row 0.
		if (gcPP.iNowlv == 7 && gcPP.iNowStep >= 2) {
			changeSister(1);
		} else {
			changeSister(0);
		}
	}

	// タイトルのCSVテキストを読み込む
	public void readTalkTitleText() {
		// 通常テキスト(ADV)のCSVテキストを読み込む用、指定のテキストファイルがあるか調べて、あればLoadTextAssetに格納する
		if (!LoadTalkTitleTextAsset) {
			LoadTalkTitleTextAsset = Resources.Load("Text/TalkTitle") as TextAsset;
			// 格納したファイルをstring型配列に格納する
			sLoadTalkTitleText = MyCSVLoad.CSVLoad(LoadTalkTitleTextAsset);
		}
		Debug.Log("Text/ChapterText/Chapter" + gcPP.iNowlv.ToString() + "_" + gcPP.getPPNowRound().ToString() + "_" + gcPP.iNowStep.ToString());

		// comparing string
		for (int i = 0; i < sLoadTalkTitleText.GetLength(0); i++) {
			// The loop doesn't stop at a match, so the last matching row wins. If no row matches,
			// nowTitle keeps its earlier value.
			if (gcPP.iNowlv.ToString() == sLoadTalkTitleText[i, 0]
				&& gcPP.iNowRound.ToString() == sLoadTalkTitleText[i, 1]
				&& gcPP.iNowStep.ToString() == sLoadTalkTitleText[i, 2]) {
				nowTitle = sLoadTalkTitleText[i, 3];
			}
		}
	}

	public void readTalkTitleText(int chapter, int round, int step) {
		// 通常テキスト(ADV)のCSVテキストを読み込む用、指定のテキストファイルがあるか調べて、あればLoadTextAssetに格納する
		if (!LoadTalkTitleTextAsset) {
			LoadTalkTitleTextAsset = Resources.Load("Text/TalkTitle") as TextAsset;
			// 格納したファイルをstring型配列に格納する
			sLoadTalkTitleText = MyCSVLoad.CSVLoad(LoadTalkTitleTextAsset);
		}
		// comparing string
		for (int i = 0; i < sLoadTalkTitleText.GetLength(0); i++) {
			// Same matching rule as above: the last match wins, and no match leaves nowTitle
			// unchanged.
			if (chapter.ToString() == sLoadTalkTitleText[i, 0]
			    && round.ToString() == sLoadTalkTitleText[i, 1]
			    && step.ToString() == sLoadTalkTitleText[i, 2]) {
				nowTitle = sLoadTalkTitleText[i, 3];
			}
		}
	}

	// ed_pre用のテキストを読み取る
	public void readEDPreText() {
		if (LoadTextAsset) {
			Resources.UnloadAsset(LoadTextAsset);
			LoadTextAsset = null;
		}
		// 通常テキスト(ADV)のCSVテキストを読み込む用、指定のテキストファイルがあるか調べて、あればLoadTextAssetに格納する
		LoadTextAsset = Resources.Load("Text/ED_pre") as TextAsset;
		// 格納したファイルをstring型配列に格納する
		sLoadText = MyCSVLoad.CSVLoad(LoadTextAsset);
	}

	// ed用のテキストを読み取る
	public void readEDText() {
		if (LoadTextAsset) {
			Resources.UnloadAsset(LoadTextAsset);
			LoadTextAsset = null;
		}
		// 通常テキスト(ADV)のCSVテキストを読み込む用、指定のテキストファイルがあるか調べて、あればLoadTextAssetに格納する
		LoadTextAsset = Resources.Load("Text/ED") as TextAsset;
		// Parses the whole ED script into a temporary grid, then copies only the rows for the
		// current ending into sLoadText.
		string[,] tmpLoadText = MyCSVLoad.CSVLoad(LoadTextAsset);
		// Sized for every row of the file. Rows after the last copied one stay null.
		sLoadText = new string[tmpLoadText.GetLength(0), 18];
		int j = 0;
		DebugLogger.Log("readEDText :: " + gcGm.getEndingType());
		for (int i = 0; i < tmpLoadText.GetLength(0); i++) {
			// Column 17 selects rows by ending type t. "0" is kept for every ending, t+2 only for
			// that ending, "1" for endings 1 and 2, and "2" for endings 2 and 3. So t = 1 keeps
			// "0", "1" and "3", while t = 3 keeps "0", "2" and "5".
			if (tmpLoadText[i, 17] == (gcGm.getEndingType() + 2).ToString()
				|| tmpLoadText[i, 17] == "0"
				|| ((((gcGm.getEndingType() == 1 || gcGm.getEndingType() == 2) && tmpLoadText[i, 17] == "1")
						|| ((gcGm.getEndingType() == 2 || gcGm.getEndingType() == 3) && tmpLoadText[i, 17] == "2")))
				) {
				for (int k = 0; k < 18; k++) {
					sLoadText[j, k] = tmpLoadText[i, k];
				}
				j++;
			}
		}
		tmpLoadText = null;
	}

	// 各種テキストファイルを念のため消しておく
	public void delText() {
		// 通常テキスト(ADV)のCSVテキストを読み込む用
		if (LoadTextAsset) {
			// Each asset and its parsed grid are cleared together, and only if the asset is
			// loaded, so a second delText call does nothing.
			Resources.UnloadAsset(LoadTextAsset);
			LoadTextAsset = null;
			sLoadText = null;
		}

		// 妹のCSVテキストを読み込む用
		if (LoadSisterTextAsset) {
			Resources.UnloadAsset(LoadSisterTextAsset);
			LoadSisterTextAsset = null;
			sLoadSisterTextTmp = null;
			sLoadSisterText = null;
		}

		// タイトルのCSVテキストを読み込む用
		if (LoadTalkTitleTextAsset) {
			Resources.UnloadAsset(LoadTalkTitleTextAsset);
			LoadTalkTitleTextAsset = null;
			sLoadTalkTitleText = null;
		}
	}

	public string getNowTitle() {
		return nowTitle;
	}

	// 妹画像動き
	public void changeSister(int index) {
		// The index is a row of sLoadSisterText. Body "9" switches to bg_s_9 and turns off the
		// eyes and the collider. Any other value N shows bg_game_N with the face from column 2,
		// and the mask shows when column 3 is not empty.
		if (sLoadSisterText[index, 1] == "9") {
			uisSister.spriteName = "bg_s_9";
			uisSisterEyes.enabled = false;
			goSister.GetComponent<BoxCollider>().enabled = false;
			goSisterMask.SetActive(false);
		} else {
			uisSister.spriteName = "bg_game_" + sLoadSisterText[index, 1];
			uisSisterEyes.enabled = true;
			goSister.GetComponent<BoxCollider>().enabled = true;
			uisSisterEyes.spriteName = "bg_game_face_" + sLoadSisterText[index, 2];
			if (sLoadSisterText[index, 3].Length > 0) {
				goSisterMask.SetActive(true);
			} else {
				goSisterMask.SetActive(false);
			}
		}
	}

	// テキスト動き
	public void changeText() {
		// The cell text goes through _TextReplacement with '@' as its marker. The result is set on
		// the label and also passed to textWriter, which clears the label and types it out again.
		uilTextObj.text = MyCSVLoad._TextReplacement(sLoadText[iTextIndex, 1], '@');
		goEndMark.SetActive(false);
		// Started by name so that skipText and the skip paths can stop it with
		// StopCoroutine("textWriter").
		StartCoroutine("textWriter", uilTextObj.text);
	}

	/*
	 * テキストを一文字ずつ表示する
	 * 
	 * sbuf
	 * [*]が含まれた場合はスキップする
	 */
	IEnumerator textWriter(string text) {
		// len is the index of the next source character; sb holds the text visible so far.
		int len = 0;
		StringBuilder sb = new StringBuilder();
		uilTextObj.text = sb.ToString();
		// NGUI color markup such as "[FF0000]" (8 characters) and the closing "[-]" (3 characters)
		// is copied whole in one step, so a half-written tag never shows on screen, also when the
		// tag ends the text.
		var r = new Regex(@"^\[[0-9A-F]{6}\]$");
		yield return null;
		while (len < text.Length) {
			yield return new WaitForSeconds(fTextInterval);
			var str = text.Substring(len, 1);
			// Example with "[FF0000]A[-]". The first step finds that "[FF" is not "[-]", matches
			// "[FF0000]", appends it, moves len to 8 and appends A in the same step. The next step
			// appends "[-]" and stops at the end. A "[" that starts no tag is typed as a plain
			// character.
			if (str == "[") {
				if (len + 3 <= text.Length) {
					str = text.Substring(len, 3);
					if (str == "[-]") {
						sb.Append(str);
						len += 3;
					} else if (len + 8 <= text.Length) {
						str = text.Substring(len, 8);
						if (r.IsMatch(str)) {
							sb.Append(str);
							len += 8;
						}
					}
				}
				if (len >= text.Length) {
					break;
				}
			}
			sb.Append(text.Substring(len, 1));
			uilTextObj.text = sb.ToString();
			++len;
			yield return null;
		}
		yield return null;

		// && binds tighter than ||, so END moves to the next chapter only when iOpeningState is 1,
		// while END_ADV always does. Otherwise the next button is set to preManageTalk with a
		// delay argument of "0".
		if (gcPP.iOpeningState == 1 && sLoadText[iTextIndex, 0] == "END" || sLoadText[iTextIndex, 0] == "END_ADV") {
			StartCoroutine("goNextChapter");
		} else {
			goNextBtn.GetComponent<BtnMng>().strFuncName = "preManageTalk";
			goNextBtn.GetComponent<BtnMng>().strArrArg = new string[] {
				"0"
			};
		}
		// Turns the next button's collider back on, since the opening-logo and choice branches of
		// manageTalk switch it off.
		goNextBtn.GetComponent<BoxCollider>().enabled = true;
		// The end mark stays off while the text label is hidden, as during the opening logo.
		if (goText.activeSelf) {
			goEndMark.SetActive(true);
		}
		// A "shock" SE plays when the line is complete. manageTalk does not pass this value to
		// playSE.
		if (sLoadText[iTextIndex, 12] == "shock") {
			AudioManager.instance._SE_PlayVolume(sLoadText[iTextIndex, 12], AudioManager.instance.getSEVolDefault());
		}
	}

	public IEnumerator sisterVoice() {
		//　再生するボイスとイメージをランダムで決定する
		int index = UnityEngine.Random.Range(1, iSisterTextNum);
		// Unity's integer Random.Range excludes its upper bound, so the row above is drawn from 1
		// to iSisterTextNum - 1. Level 7 always uses row 2.
		if (gcPP.iNowlv == 7) {
			index = 2;
		}
		changeSister(index);
		AudioManager.instance._VOICE_StopALL();
		AudioManager.instance._VOICE_Play("Sister/" + sLoadSisterText[index, 0]);
		// Waits for the clip length plus one second, then returns to the resting image that
		// readSisterText chose by the same rule.
		yield return new WaitForSeconds(AudioManager.instance._VOICE_ReturnAudioLength("Sister/" + sLoadSisterText[index, 0]) + 1f);
		if (gcPP.iNowlv == 7 && gcPP.iNowStep >= 2) {
			changeSister(1);
		} else {
			changeSister(0);
		}
	}

	// テキストを最後まで表示させる
	void skipText() {
		// Stops typing and shows the whole line at once, then sets the next button up the same way
		// textWriter does when it finishes.
		StopCoroutine("textWriter");
		uilTextObj.text = MyCSVLoad._TextReplacement(sLoadText[iTextIndex, 1], '@');
		goEndMark.SetActive(true);
		if (sLoadText[iTextIndex, 12] == "shock") {
			AudioManager.instance._SE_PlayVolume(sLoadText[iTextIndex, 12], AudioManager.instance.getSEVolDefault());
		}
		if (gcPP.iOpeningState == 1 && sLoadText[iTextIndex, 0] == "END") {
			StartCoroutine("goNextChapter");
		} else {
			goNextBtn.GetComponent<BtnMng>().strFuncName = "preManageTalk";
			goNextBtn.GetComponent<BtnMng>().strArrArg = new string[] {
				"0"
			};
		}
	}

	// ログボタン動き
	void showLog() {
		// Nothing has been shown yet, so there is nothing to list.
		if (iTextIndex < 0) {
			return;
		}
		goLogShow = MyMethod.setInstantiate("Common/Log");
		MyMethod.setParrent(ref goLogShow, ref gcGm.goPanel5, Vector3.one, Vector3.zero, "Under");
		// The text box is hidden while the log is open; closeLog shows it again.
		goTextBg.SetActive(false);

		GameObject goTextLabel;
		// Shows at most the five latest lines, newest first, and fills labels up to TextLabel5.
		// With iTextIndex 2, labels 3, 4 and 5 get rows 2, 1 and 0, and the loop stops at 6. With
		// iTextIndex 10, nowCount is clamped to 1, and labels 1 to 5 get rows 10 down to 6.
		int nowCount = 5 - iTextIndex;
		if (nowCount <= 0) {
			nowCount = 1;
		}
		for (int i = 0; i <= 4; i++) {
			if (nowCount <= 5) {
				goTextLabel = goLogShow.transform.FindChild("TextLabel" + nowCount.ToString()).gameObject;
				goTextLabel.SetActive(true);
				goTextLabel.GetComponent<UILabel>().text = MyCSVLoad._TextReplacement(sLoadText[iTextIndex - i, 1], '@');
				// ボタンにログの配列番号を返す
				goTextLabel.GetComponent<BtnMng>().strArrArg[0] = (iTextIndex - i).ToString();
				// The voice icon appears only for rows with a voice in column 13. playLogVoice
				// reads the row index back from strArrArg[0].
				if (sLoadText[iTextIndex - i, 13] != string.Empty) {
					goTextLabel.transform.FindChild("Voice").gameObject.SetActive(true);
				}
			} else {
				break;
			}
			goTextLabel = null;
			nowCount++;
		}
	}

	void closeLog() {
		Destroy(goLogShow);
		goLogShow = null;
		goTextBg.SetActive(true);
		// Removes every voice, including one started from the log.
		AudioManager.instance._VOICE_DestroyALL();
	}

	/*
	 * ログの吹き出しを押したら対応する吹き出しのボイスを再生する
	 * 
	 * strArrArg
	 * [0]に配列番号
	 */
	void playLogVoice(string[] strArrArg) {
		// The row index is the text that showLog stored on the label's button.
		int arrayNum = int.Parse(strArrArg[0]);
		if (sLoadText[arrayNum, 13] != string.Empty) {
			AudioManager.instance._VOICE_StopALL();
			AudioManager.instance._VOICE_Play("Sister/" + sLoadText[arrayNum, 13]);
		}
	}

	// 名前変更
	public void changeName() {
		// 表示しない時
		if (sLoadText[iTextIndex, 0] == "4") {
			// Speaker "4" hides the name plate and leaves the label text unchanged.
			goName.SetActive(false);
			return;
		}
		// 喋っているキャラが変わらない場合
		if (iTextIndex > 1 && sLoadText[iTextIndex - 1, 0] == sLoadText[iTextIndex, 0]) {
			// From row 2 onward, an unchanged speaker leaves the plate as it is. At row 1 this
			// check is skipped, and the check further down keeps the label if the speaker matches
			// row 0.
			return;
		}

		goName.SetActive(true);

		// Codes 0 to 3 map to fixed names; any other code leaves the name empty.
		string strName = string.Empty;
		// 俺
		if (sLoadText[iTextIndex, 0] == "0") {
			strName = "俺";
		}
		// 妹
		if (sLoadText[iTextIndex, 0] == "1") {
			strName = "妹";
		}
		// ナース
		if (sLoadText[iTextIndex, 0] == "2") {
			strName = "ナース";
		}
		// 医者
		if (sLoadText[iTextIndex, 0] == "3") {
			strName = "医者";
		}
		if (iTextIndex > 0) {
			if (sLoadText[iTextIndex - 1, 0] != sLoadText[iTextIndex, 0]) {
				uilNameObj.text = strName;
			}
		} else {
			uilNameObj.text = strName;
		}
	}

	// 立ち絵動き
	public void mainCharaChange() {
		// Returns once skipOP or endTalking has destroyed the figure.
		if (!goMainChara) {
			return;
		}
		if (sLoadText[iTextIndex, 2] == "99") {
			// Column 2: "99" hides the main figure, an empty cell keeps the current pose, and a
			// number sets a pose.
			goMainChara.SetActive(false);
		} else if (sLoadText[iTextIndex, 2] != string.Empty) {
			goMainChara.SetActive(true);
			// Values 0 to 3 are lit poses, shown as main_N at depth 5. A larger value, such as 5,
			// keeps the current sprite but greys it to 75/255 and moves it to depth 3, behind a
			// lit sub figure at depth 4. int.Parse throws on a non-numeric cell.
			if (int.Parse(sLoadText[iTextIndex, 2]) <= 3) {
				uisMainChara.color = new Color32(255, 255, 255, 255);
				uisMainCharaEyes.color = new Color32(255, 255, 255, 255);
				goMainChara.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				// The mask is tinted only if it is visible now. If column 8 below turns it on, it
				// keeps its earlier tint for this row.
				if (goMainCharaMask.activeSelf) {
					goMainCharaMask.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				}
				uisMainChara.spriteName = "main_" + sLoadText[iTextIndex, 2];
				uisMainChara.depth = 5;
			} else {
				uisMainChara.color = new Color32(75, 75, 75, 255);
				uisMainCharaEyes.color = new Color32(75, 75, 75, 255);
				goMainChara.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>().color = new Color32(75, 75, 75, 255);
				if (goMainCharaMask.activeSelf) {
					goMainCharaMask.GetComponent<UISprite>().color = new Color32(75, 75, 75, 255);
				}
				uisMainChara.depth = 3;
			}
		}
		// Column 8: "0" shows the mask, "99" hides it, and any other value leaves it as it is.
		if (sLoadText[iTextIndex, 8] == "0") {
			goMainCharaMask.SetActive(true);
		} else if (goMainCharaMask.activeSelf && sLoadText[iTextIndex, 8] == "99") {
			goMainCharaMask.SetActive(false);
		}
		// Column 7 sets the face to sister_face_N. Faces 8 and 9 stop Mabataki and hide Mabuta;
		// other faces restart Mabataki and put Mabuta above the face at depth 6.
		if (sLoadText[iTextIndex, 7] != string.Empty) {
			uisMainCharaEyes.spriteName = "sister_face_" + sLoadText[iTextIndex, 7];
			// 目を閉じている、目を開けている時のまばたきを防ぐ
			if (sLoadText[iTextIndex, 7] == "8" || sLoadText[iTextIndex, 7] == "9") {
				gcGm.bMainCharaMabatakiFlg = false;
				goMainChara.transform.FindChild("Mabuta").gameObject.SetActive(false);
				goMainChara.GetComponent<Mabataki>().enabled = false;
				goMainChara.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>().depth = 0;
			} else {
				gcGm.bMainCharaMabatakiFlg = true;
				goMainChara.GetComponent<Mabataki>().enabled = true;
				goMainChara.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>().depth = 6;
			}
		}
	}

	// 副キャラ立ち絵動き
	public void subCharaChange() {
		if (sLoadText[iTextIndex, 3] == "99") {
			// Column 3 works like column 2, for the sub figure. Values 0 and 1 show a lit sub_N at
			// depth 4; larger numbers grey the current sprite and move it to depth 3.
			goSubChara.SetActive(false);
		} else if (sLoadText[iTextIndex, 3] != string.Empty) {
			goSubChara.SetActive(true);
			if (int.Parse(sLoadText[iTextIndex, 3]) <= 1) {
				uisSubChara.color = new Color32(255, 255, 255, 255);
				uisSubCharaEyes.color = new Color32(255, 255, 255, 255);
				goSubChara.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				uisSubChara.spriteName = "sub_" + sLoadText[iTextIndex, 3];
				uisSubChara.depth = 4;
			} else {
				uisSubChara.color = new Color32(75, 75, 75, 255);
				uisSubCharaEyes.color = new Color32(75, 75, 75, 255);
				goSubChara.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>().color = new Color32(75, 75, 75, 255);
				uisSubChara.depth = 3;
			}
			// The same value picks which face column applies from now on: 0 or 2 selects the
			// doctor's faces in column 10, 1 or 3 the nurse's in column 9. The flags are fields,
			// so a row with an empty column 3 keeps the last choice. For example, "2" greys the
			// figure and selects doctor faces.
			if (sLoadText[iTextIndex, 3] == "0" || sLoadText[iTextIndex, 3] == "2") {
				bDoctorChangeFlg = true;
				bNurseChangeFlg = false;
			} else if (sLoadText[iTextIndex, 3] == "1" || sLoadText[iTextIndex, 3] == "3") {
				bDoctorChangeFlg = false;
				bNurseChangeFlg = true;
			}
		}
		// A doctor face always stops MabatakiSub and hides Mabuta; a nurse face stops it only for
		// 2 and 3. An empty or "99" face cell changes nothing.
		if (bDoctorChangeFlg && sLoadText[iTextIndex, 10] != string.Empty && sLoadText[iTextIndex, 10] != "99") {
			uisSubCharaEyes.spriteName = "doctor_face_" + sLoadText[iTextIndex, 10];
			goSubChara.transform.FindChild("Mabuta").gameObject.SetActive(false);
			gcGm.bSubCharaMabatakiFlg = false;
			goSubChara.GetComponent<MabatakiSub>().enabled = false;
			goSubChara.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>().depth = 0;
		} else if (bNurseChangeFlg && sLoadText[iTextIndex, 9] != string.Empty && sLoadText[iTextIndex, 9] != "99") {
			uisSubCharaEyes.spriteName = "nurse_face_" + sLoadText[iTextIndex, 9];
			gcGm.bSubCharaMabatakiFlg = true;
			// 目を閉じている、目を開けている時のまばたきを防ぐ
			if (sLoadText[iTextIndex, 9] == "2" || sLoadText[iTextIndex, 9] == "3") {
				gcGm.bSubCharaMabatakiFlg = false;
				goSubChara.transform.FindChild("Mabuta").gameObject.SetActive(false);
				goSubChara.GetComponent<MabatakiSub>().enabled = false;
				goSubChara.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>().depth = 0;
			} else {
				gcGm.bSubCharaMabatakiFlg = true;
				goSubChara.GetComponent<MabatakiSub>().enabled = true;
				goSubChara.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>().depth = 6;
			}
		}
	}

	// 背景動き (didEndクローズ直後に)
	public IEnumerator changeBg(string BgNo) {
		// The fade overlay is made only when a background already exists and the new number is not
		// "99". The first background, and any "99", swap in at once.
		if (BgNo != "99") {
			if (goTalkBg) {
				GameObject goFadeInOut = MyMethod.setInstantiate("Common/Black");
				MyMethod.setParrent(ref goFadeInOut, ref gcGm.goPanel5, Vector3.one, Vector3.zero);
				// Fades the black overlay to alpha 0 over 0.9 seconds while the swap below happens
				// underneath it; the overlay is destroyed after 1.5 seconds.
				TweenAlpha.Begin(goFadeInOut, 0.9f, 0f);
				Destroy(goFadeInOut, 1.5f);
				goFadeInOut = null;
				yield return new WaitForSeconds(0f);
			}
		}
		beforeBg = BgNo;
		Destroy(goTalkBg);
		goTalkBg = null;
		goTalkBg = MyMethod.setInstantiate("Game/ADV/Bg/Bg_" + BgNo);
		MyMethod.setParrent(ref goTalkBg, ref gcGm.goPanel1, Vector3.one, Vector3.zero, "Under");
	}

	// 背景変える
	public void changeBg() {
		// Started by name with column 4 of the current row, so StopAllCoroutines in the skip paths
		// cancels it as well.
		StartCoroutine("changeBg", sLoadText[iTextIndex, 4]);
	}

	// 次テキスト表示前管理
	void preManageTalk(string[] strArrArg) {
		// While the next line is typing, a tap on next goes to skipText. textWriter or skipText
		// set the button back to this method when the line is done.
		goNextBtn.GetComponent<BtnMng>().strFuncName = "skipText";
		goNextBtn.GetComponent<BtnMng>().strArrArg = new string[] {
			string.Empty
		};

		uilTextObj.text = string.Empty;
		// The delay comes from the button. textWriter and skipText set it to "0", so taps advance
		// without the start delay.
		manageTalk(float.Parse(strArrArg[0]));
	}

	// オープニングでの吹き出し処理用
	public void setIsFirst(bool flg) {
		// Passing true sets the index to 0, so the next manageTalk shows row 1 and skips row 0.
		// isFirst then applies to that single row.
		if (flg) {
			iTextIndex = 0;
		}
		isFirst = flg;
	}

	/*
	 * テキスト処理管理
	 * 文言と文言の間にはDelay処理を入れており、文言が表示後のインターバル明けに背景、SEを変化させるようになっている
	 */
	public void manageTalk(float textDelay = 0f) {
		// shakeObj waits the same time as the text does. Row columns: 0 speaker or END marker, 1
		// text, 2 main pose, 3 sub pose, 4 background, 5 back figure, 6 back mask, 7 main face, 8
		// main mask, 9 nurse face, 10 doctor face, 11 BGM, 12 SE, 13 voice, 14 shake or logo.
		shakeDelay = textDelay;

		// The index moves before any check, so after an END row iTextIndex stays on that row.
		iTextIndex++;

		// END 予め定義する文言
		if (sLoadText[iTextIndex, 0] == "END") {
			// During an ending, END replaces the text box with the ending logo and, for types 1 to
			// 3, stores the finished ending in PPMng. The ending type is saved for any value.
			if (gcGm.getbEnding()) {
				Destroy(goTextBg);
				goTextBg = null;
				goEDLogo = MyMethod.setInstantiate("Game/Ending/EDLogo");
				MyMethod.setParrent(ref goEDLogo, ref gcGm.goPanel5, Vector3.one, Vector3.zero, "Under");
				goEDLogo.GetComponent<UISprite>().spriteName = "End" + gcGm.getEndingType();
				switch (gcGm.getEndingType()) {
				// ed1
				case 1:
					gcPP.setCompEnd01();
					break;
				// ed2
				case 2:
					gcPP.setCompEnd02();
					break;
				// ed3
				case 3:
					gcPP.setCompEnd03();
					break;
				}
				gcPP.setPPEndingType(gcGm.getEndingType());
			} else if (gcGm.bGalleryOn && !gcGm.bOPinGallery) {
				skipChapterHeadTalk();
			} else {
				StartCoroutine("goNextChapter");
				boNextBtn.enabled = false;
				boSkipBtn.enabled = false;
				boLogBtn.enabled = false;
			}
			return;
		} else if (sLoadText[iTextIndex, 0] == "END_ADV") {
			DebugLogger.Log("iNowlv :: " + gcPP.iNowlv);
			DebugLogger.Log("isEDTypeSelected :: " + gcPP.isEDTypeSelected());
			DebugLogger.Log("getTrueEndFlg :: " + gcGm.getTrueEndFlg());
			DebugLogger.Log("gcPP.isRouteSelected() :: " + gcPP.isRouteSelected());
			// 小規模チャプターで選択ポイントがあるとき
			if ((gcPP.iNowlv == gcGm.iMaxLv - 1 && !gcPP.isRouteSelected() && !gcGm.bGalleryOn)
				|| (gcGm.bGalleryOn && gcGm.iGallreyPageNo == gcGm.iMaxLv - 1 && !bGallerySelectFlg && !gcGm.bEDinGallery)
				) {
				// The route choice appears at level iMaxLv - 1 before a route is picked, or once
				// per gallery run on that page. BtnUse is unlocked only when endings 1 and 2 are
				// both complete.
				goUseSelect = MyMethod.setInstantiate("Game/ADV/UseSelect");
				MyMethod.setParrent(ref goUseSelect, ref gcGm.goPanel3, Vector3.one, Vector3.zero, "Under");
				if (gcPP.getCompEnd01() == 1 && gcPP.getCompEnd02() == 1) {
					goUseSelect.transform.FindChild("BtnUse").gameObject.GetComponent<BoxCollider>().enabled = true;
					goUseSelect.transform.FindChild("BtnUse").gameObject.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				}
				goNextBtn.GetComponent<BoxCollider>().enabled = false;
			}
			// エンディング選択ポイントがあるとき
			else if (gcPP.iNowlv == gcGm.iMaxLv - 1 && !gcPP.isEDTypeSelected() && !gcGm.getTrueEndFlg() && gcGm.getbEnding()) {
				// The ending choice appears at the same level when no ending type has been chosen,
				// no true end is set and an ending is in progress.
				goUseSelect = MyMethod.setInstantiate("Game/ADV/UseEDSelect");
				MyMethod.setParrent(ref goUseSelect, ref gcGm.goPanel3, Vector3.one, Vector3.zero, "Under");
				goNextBtn.GetComponent<BoxCollider>().enabled = false;
			}
			// エンディング後
			else if ((gcPP.iNowlv == gcGm.iMaxLv - 1 && gcGm.getTrueEndFlg() && gcGm.getbEnding())
				|| (gcGm.getEndingType() == 3 && gcGm.bGalleryOn && gcGm.bEDinGallery)
				) {
				// After a true end, or when replaying ending 3 in the gallery, pushEDSelect loads
				// the ending script without showing a choice.
				StartCoroutine("pushEDSelect", new string[] {
					"2"
				});
			} else if (gcGm.bGalleryOn && !gcGm.bEDinGallery) {
				skipTalk();
			} else if (gcGm.bGalleryOn && gcGm.bEDinGallery) {
				// A gallery replay passes the choice that matches the ending type: 1 gives "0", 2
				// gives "1" and 3 gives "2".
				if (gcGm.getEndingType() == 1) {
					StartCoroutine("pushEDSelect", new string[] {
						"0"
					});
				} else if (gcGm.getEndingType() == 2) {
					StartCoroutine("pushEDSelect", new string[] {
						"1"
					});
				} else if (gcGm.getEndingType() == 3) {
					StartCoroutine("pushEDSelect", new string[] {
						"2"
					});
				}
			} else {
				// In every other case the talk ends. Level 1, step 0 goes straight to
				// changeEvolPart; any other chapter goes through the rectangle transition.
				if (gcPP.iNowStep == 0 && gcPP.iNowlv == 1) {
					gcGm.StartCoroutine("changeEvolPart", true);
				} else {
					StartCoroutine("callRectangle");
				}
				boNextBtn.enabled = false;
				boSkipBtn.enabled = false;
				boLogBtn.enabled = false;
			}
			return;
		}
		// The text appears after textDelay, while the name, figures and background change now or
		// after the short Invokes below.
		Invoke("changeText", textDelay);


		// If the previous row's background was "99", the name changes 0.3 seconds later.
		if (iTextIndex >= 1) {
			if (sLoadText[iTextIndex - 1, 4] == "99") {
				Invoke("changeName", 0.3f);
			} else {
				changeName();
			}
		} else {
			changeName();
		}

		// A new background (column 4, not "99") is made by changeBg and the characters follow 0.1
		// seconds later. With "99", or on the first line (isFirst, where the background stays), the
		// characters change at once.
		if ((sLoadText[iTextIndex, 4] != string.Empty) && (!isFirst) && (sLoadText[iTextIndex, 4] != "99")) {
			changeBg();
			Invoke("mainCharaChange", 0.1f);
			Invoke("subCharaChange", 0.1f);
			Invoke("changeBackChara", 0.1f);
		} else {
			if (sLoadText[iTextIndex, 4] == "99") {
				changeBg();
			}
			mainCharaChange();
			subCharaChange();
			changeBackChara();
		}
		// The first row after setIsFirst(true) leaves the BGM as it is.
		if (!isFirst) {
			operationBGM(iTextIndex);
		}

		// 鳴っているSEを止める
		if (iTextIndex > 0 && sLoadText[iTextIndex - 1, 12] != string.Empty) {
			// The previous row's SE and voice are stopped by name before this row's sounds start,
			// so each plays only until the next line.
			AudioManager.instance._SE_Stop(sLoadText[iTextIndex - 1, 12]);
		}
		// 新SE
		if (sLoadText[iTextIndex, 12] != string.Empty && sLoadText[iTextIndex, 12] != "shock") {
			// Plays with the same delay as the text. "shock" is left to textWriter and skipText.
			Invoke("playSE", textDelay);
		}

		// 鳴っているVOICEを止める
		if (iTextIndex > 0 && sLoadText[iTextIndex - 1, 13] != string.Empty) {
			AudioManager.instance._VOICE_Stop("Sister/" + sLoadText[iTextIndex - 1, 13]);
		}
		// 新VOICE
		if (sLoadText[iTextIndex, 13] != string.Empty) {
			// playVoice waits textDelay itself, so the voice starts together with the text.
			StartCoroutine("playVoice", textDelay);
		}


		// シェイク対象
		if (sLoadText[iTextIndex, 14] == "0") {
			// Column 14: 0 shakes the text box, 1 the main figure and 2 the sub figure, each after
			// shakeDelay.
			StartCoroutine("shakeObj", goTextBg);
		} else if (sLoadText[iTextIndex, 14] == "1") {
			StartCoroutine("shakeObj", goMainChara);
		} else if (sLoadText[iTextIndex, 14] == "2") {
			StartCoroutine("shakeObj", goSubChara);
		}
		// オープニング
		else if (sLoadText[iTextIndex, 14] == "3") {
			// Value 3 replaces the line with the opening logo. Typing stops, the text box visuals
			// are switched off, and next calls skipLogoAlhpa, which also runs when the logo's fade
			// finishes.
			StopCoroutine("textWriter");
			goLogo = MyMethod.setInstantiate("Opening/Logo");
			MyMethod.setParrent(ref goLogo, ref gcGm.goPanel5, Vector3.one, Vector3.zero, "Under");
			goTextBg.transform.FindChild("NextBtn").gameObject.GetComponent<BtnMng>().strFuncName = "skipLogoAlhpa";
			EventDelegate.Set(goLogo.GetComponent<TweenAlpha>().onFinished, skipLogoAlhpa);
			goTextBg.transform.FindChild("LogBtn").gameObject.SetActive(false);
			goTextBg.GetComponent<UISprite>().enabled = false;
			goText.SetActive(false);
			goNextBtn.GetComponent<BoxCollider>().enabled = false;
			goEndMark.SetActive(false);
			goSkipBtn.SetActive(false);
		}
		// Cleared after every row, so setIsFirst(true) affects one line only.
		isFirst = false;
	}

	/// <summary>
	/// Closes an open log, starts a fade, builds the rectangle after 1 second and enables its
	/// SaveScene 1.2 seconds later. delRectangle decides what comes next.
	/// </summary>
	IEnumerator callRectangle() {
		if (goLogShow) {
			Destroy(goLogShow);
			goLogShow = null;
		}
		gcGm.startFadeInOut();

		yield return new WaitForSeconds(1f);
		goRectangle = MyMethod.setInstantiate(gcGm.strCommonResPath + "Rectangle");
		MyMethod.setParrent(ref goRectangle, ref gcGm.goPanel5, Vector3.one, Vector3.zero, "Under");
		yield return new WaitForSeconds(1.2f);
		goRectangle.GetComponent<SaveScene>().enabled = true;
	}

	// Rectangle削除時の挙動
	void delRectangle() {
		// Hides the transition banner, then branches. Step 0 goes on to goNextChapter, an ending
		// calls setStartData, and any other step returns to changeEvolPart. In each case the
		// rectangle is destroyed after a delay.
		AdsManager.instance.ctrlShowBanner(DeliBannerType.BANNER_TRANSITION, false);
		if (gcPP.iNowStep == 0) {
			Destroy(goRectangle, 1.2f);
			goRectangle = null;
			StartCoroutine("goNextChapter");
		} else if (gcGm.bEnding) {
			Destroy(goRectangle, 2f);
			goRectangle = null;
			gcGm.setStartData();
		} else {
			Destroy(goRectangle, 1.2f);
			goRectangle = null;
			gcGm.StartCoroutine("changeEvolPart", true);
		}
	}


	void changeBackChara() {
		if (sLoadText[iTextIndex, 5] == "99") {
			// Column 5: "99" hides the back figure, a number N shows it as bg_s_N, and an empty
			// cell keeps it.
			goBackChara.SetActive(false);
		} else if (sLoadText[iTextIndex, 5] != string.Empty) {
			goBackChara.SetActive(true);
			uisBackChara.spriteName = "bg_s_" + sLoadText[iTextIndex, 5];
		}

		// Column 6: "0" shows the back mask and "99" hides it. An empty cell leaves it as it is.
		if (sLoadText[iTextIndex, 6] == "0") {
			goBackCharaMask.SetActive(true);
		} else if (goBackCharaMask.activeSelf && sLoadText[iTextIndex, 6] == "99") {
			goBackCharaMask.SetActive(false);
		}
	}

	/// <summary>
	/// Select which sub face column applies. subCharaChange sets them, and they carry over across
	/// rows.
	/// </summary>
	bool bDoctorChangeFlg;
	bool bNurseChangeFlg;
	/// <summary>
	/// Copied from manageTalk's textDelay so that a shake starts with its line.
	/// </summary>
	float shakeDelay;
	IEnumerator shakeObj(GameObject target) {
		yield return new WaitForSeconds(shakeDelay);
		iTween.ShakePosition(target, iTween.Hash(
				"x", 0.04
			));
	}

	// ボタンコライダー再起動
	void setNextBtnCollider() {
		goNextBtn.GetComponent<BoxCollider>().enabled = true;
	}

	// SEをならす
	public void playSE() {
		// manageTalk invokes this after textDelay. It reads column 12 of whatever row iTextIndex
		// holds at that moment.
		AudioManager.instance._SE_PlayVolume(sLoadText[iTextIndex, 12], AudioManager.instance.getSEVolDefault());
	}

	/*
	 * Voiceをならす
	 */
	public IEnumerator playVoice(float delay) {
		// Voiceを5回鳴らしたらメモリ解消
		voicePlayCount++;
		// The counter keeps rising, so from the sixth call on, every call destroys all voices and
		// unloads unused assets before the new voice plays.
		if (voicePlayCount > 5) {
			AudioManager.instance._VOICE_DestroyALL();
			Resources.UnloadUnusedAssets();
		}

		yield return new WaitForSeconds(delay);
		AudioManager.instance._VOICE_Play("Sister/" + sLoadText[iTextIndex, 13]);
	}

	/*
	 * BGMを操作する
	 * 0      : BGMを止める
	 * 0以外  : BGMを指定のファイルへ差し替える
	 */
	public void operationBGM(int index) {
		// 0: BGM停止
		if (sLoadText[index, 11] == "0") {
			// Both branches unload the old BGM. A non-empty value other than "0" then loads and
			// plays that file, and an empty cell keeps the current BGM.
			AudioManager.instance._BGM_StopALL();
			AudioManager.instance._BGM_DestroyALL();
			Resources.UnloadUnusedAssets();
		} else if (sLoadText[index, 11] != string.Empty) {
			AudioManager.instance._BGM_StopALL();
			AudioManager.instance._BGM_DestroyALL();
			Resources.UnloadUnusedAssets();
			AudioManager.instance._BGM_SetData(sLoadText[index, 11], false, AudioManager.instance.getBGMVol(), true);
			AudioManager.instance._BGM_Play(sLoadText[index, 11]);
		}
	}

	void skipLogoAlhpa() {
		// Sets the logo straight to full alpha, stops its tween and points next at goNextChapter.
		goLogo.GetComponent<UISprite>().alpha = 1f;
		goLogo.GetComponent<TweenAlpha>().enabled = false;
		goTextBg.transform.FindChild("NextBtn").gameObject.GetComponent<BtnMng>().strFuncName = "goNextChapter";
		goNextBtn.GetComponent<BoxCollider>().enabled = true;
	}

	public void setAdvBtnCollider(bool flg) {
		// The null checks allow a call before startTalking has found the buttons.
		if (boSkipBtn) {
			boSkipBtn.enabled = flg;
		}
		if (boLogBtn) {
			boLogBtn.enabled = flg;
		}
	}

	// 次チャプターに進む
	IEnumerator goNextChapter() {
		// Opening
		if (gcPP.iOpeningState == 0) {
			// Opening path: fades the logo out, records the opening as seen, covers the screen
			// with black, then ends the talk and starts the first chapter. fakeMethod replaces the
			// logo's finish callback so the fade-out does not call skipLogoAlhpa again.
			goNextBtn.GetComponent<BoxCollider>().enabled = false;
			gcPP.setPPOpeningState();
			EventDelegate.Set(goLogo.GetComponent<TweenAlpha>().onFinished, fakeMethod);
			TweenAlpha.Begin(goLogo, 0.5f, 0f);
			yield return new WaitForSeconds(1f);
			if (goLogo) {
				Destroy(goLogo);
				goLogo = null;
			}
			PlayerPrefs.SetInt("BGMChange", 0);
			GameObject tmpBlack = MyMethod.setInstantiate("Common/CommonBlack");
			MyMethod.setParrent(ref tmpBlack, ref gcGm.goPanel5, Vector3.one, Vector3.zero);
			Destroy(tmpBlack, 2f);
			tmpBlack = null;
			yield return new WaitForSeconds(1f);
			endTalking();
			// テキスト削除
			if (LoadTextAsset) {
				Resources.UnloadAsset(LoadTextAsset);
				LoadTextAsset = null;
			}
			gcGm.StartCoroutine("startChapter");
			gcGm.setGameDisplay();
		}
		else if (gcPP.iNowlv == gcGm.iMaxLv - 1 && !gcPP.isRouteSelected() && !gcGm.bGalleryOn) {
			// If the choice is already on screen, nothing more happens.
			if (goUseSelect) {
				yield break;
			}

			// Jumps to the choice scene: a fixed row index, BGM story04, background 5, the doctor
			// pose and face, and the UseSelect buttons. StopAllCoroutines first ends any typing or
			// fade.
			iTextIndex = 62;
			uilTextObj.text = "どうしよう…";
			AudioManager.instance._BGM_StopALL();
			AudioManager.instance._BGM_DestroyALL();
			AudioManager.instance._BGM_SetData("story04", false, AudioManager.instance.getBGMVol(), true);
			AudioManager.instance._BGM_Play("story04");
			StopAllCoroutines();
			goMainChara.SetActive(false);
			goBackChara.SetActive(false);
			goSubChara.SetActive(true);
			StartCoroutine("changeBg", "5");
			uisSubCharaEyes.spriteName = "doctor_face_2";
			goSubChara.transform.FindChild("Mabuta").gameObject.SetActive(false);
			gcGm.bSubCharaMabatakiFlg = false;
			uisSubChara.spriteName = "sub_0";
			uisSubChara.depth = 4;
			goUseSelect = MyMethod.setInstantiate("Game/ADV/UseSelect");
			MyMethod.setParrent(ref goUseSelect, ref gcGm.goPanel3, Vector3.one, Vector3.zero, "Under");
			if (gcPP.iCompEnd01 == 1 && gcPP.iCompEnd02 == 1) {
				goUseSelect.transform.FindChild("BtnUse").gameObject.GetComponent<BoxCollider>().enabled = true;
				goUseSelect.transform.FindChild("BtnUse").gameObject.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
			}
			boNextBtn.enabled = true;
			boSkipBtn.enabled = true;
			boLogBtn.enabled = true;
		} else if (gcGm.bOPinGallery) {
			// Gallery opening: adds the gallery popup background if it is missing, then leaves the
			// opening.
			if (!gcGm.goPopUpBgBlack) {
				gcGm.goPopUpBgBlack = MyMethod.setInstantiate(gcGm.strGameResPath + "PopUpBgGallery");
				MyMethod.setParrent(ref gcGm.goPopUpBgBlack, ref gcGm.goPanel4, Vector3.one, Vector3.zero
					);
			}
			gcGm.endGalleryOp();
			Destroy(goLogo);
			goLogo = null;
			endTalking();
		} else {
			// Normal chapter end: clears the gallery and talking flags, fades, and one second
			// later ends the talk and tells GameMng the story is over.
			bGallerySelectFlg = false;
			PlayerPrefs.SetInt("isTalking", 0);
			StopCoroutine("textWriter");
			gcPP.getPPNowStep();
			gcGm.startFadeInOut();
			yield return new WaitForSeconds(1f);
			endTalking();
			StopAllCoroutines();
			gcGm.endOPStory();
		}
	}

	// チャプター始めのストーリ表示
	// ギャラリーOP
	public void startChapterHeadTalk(int chapter = 0) {
		// Chapter 0, the default, means the current level. For example, chapter 4 loads
		// Chapter4_0.
		if (chapter > 0) {
			LoadTextAsset = Resources.Load("Text/ChapterText/Chapter" + chapter + "_0") as TextAsset;
		} else {
			LoadTextAsset = Resources.Load("Text/ChapterText/Chapter" + gcPP.iNowlv + "_0") as TextAsset;
		}
		sLoadText = MyCSVLoad.CSVLoad(LoadTextAsset);
		// Makes startTalking wait 6 seconds before the first line.
		PlayerPrefs.SetFloat("voiceDelay", 6.0f);
		PlayerPrefs.Save();
		bGallerySelectFlg = false;
		startTalking();
	}

	// opをスキップ
	void skipOP() {
		// Jumps the opening to its logo: buttons off, a fixed row index, BGM story04, figures
		// destroyed, background 1. skipLogoAlhpa and setSkipBtnFunc then leave next and skip
		// pointing at goNextChapter.
		boNextBtn.enabled = false;
		boSkipBtn.enabled = false;
		boLogBtn.enabled = false;
		iTextIndex = 52;
		AudioManager.instance._BGM_StopALL();
		AudioManager.instance._BGM_DestroyALL();
		AudioManager.instance._BGM_SetData("story04", false, AudioManager.instance.getBGMVol(), true);
		AudioManager.instance._BGM_Play("story04");
		StopAllCoroutines();
		Destroy(goMainChara);
		goMainChara = null;
		Destroy(goSubChara);
		goSubChara = null;
		Destroy(goBackChara);
		goBackChara = null;
		goName.SetActive(false);
		uisMainCharaEyes.spriteName = "sister_face_8";
		uisMainChara.spriteName = "main_0";
		StartCoroutine("changeBg", "1");
		if (!goLogo) {
			goLogo = MyMethod.setInstantiate("Opening/Logo");
			MyMethod.setParrent(ref goLogo, ref gcGm.goPanel5, Vector3.one, Vector3.zero, "Under");
		}
		goTextBg.transform.FindChild("LogBtn").gameObject.SetActive(false);
		goSkipBtn.SetActive(false);
		goTextBg.GetComponent<UISprite>().enabled = false;
		goText.SetActive(false);
		goEndMark.SetActive(false);
		skipLogoAlhpa();
		setSkipBtnFunc("goNextChapter");
	}

	// ed1かed2かedなしかの選択ポイントまでスキップ
	void skipEDToSelect() {
		StopCoroutine("textWriter");

		// Outside the gallery, without a true end, the ending choice appears at once; with a true
		// end, pushEDSelect runs with "1". Skip is then pointed at skipToEnd. In the gallery,
		// control goes to showEDMsg.
		if (!gcGm.bGalleryOn) {
			// 二択目
			if (!gcGm.getTrueEndFlg()) {
				uilTextObj.text = "どうしよう…";
				goMainChara.SetActive(true);
				uisMainChara.spriteName = "main_0";
				uisMainCharaEyes.spriteName = "sister_face_8";
				gcGm.bMainCharaMabatakiFlg = false;

				goUseSelect = MyMethod.setInstantiate("Game/ADV/UseEDSelect");
				MyMethod.setParrent(ref goUseSelect, ref gcGm.goPanel3, Vector3.one, Vector3.zero, "Under");
				goNextBtn.GetComponent<BoxCollider>().enabled = false;
			} else {
				StartCoroutine("pushEDSelect", new string[] {
					"1"
				});
			}
			setSkipBtnFunc("skipToEnd");
		} else {
			showEDMsg();
		}
	}

	// edをスキップ(スキップした時点でトゥルーエンド)
	void skipToEnd() {
		// Once the ending logo exists, further skips are ignored.
		if (goEDLogo) {
			return;
		}
		StopCoroutine("textWriter");
		endTalking();

		Destroy(goSister);
		goSister = null;

		AudioManager.instance._BGM_StopALL();
		AudioManager.instance._BGM_DestroyALL();
		Resources.UnloadUnusedAssets();
		goEDLogo = MyMethod.setInstantiate("Game/Ending/EDLogo");
		MyMethod.setParrent(ref goEDLogo, ref gcGm.goPanel5, Vector3.one, Vector3.zero, "Under");
		goEDLogo.GetComponent<UISprite>().spriteName = "End" + gcGm.getEndingType();
		string strBGM = string.Empty;
		string strBgNo = "1";
		// The ending type selects background and BGM: 1 gives 8 and story08, 2 gives 11 and END02,
		// 3 gives 12 and END01. Other types keep background 1 and an empty BGM name.
		switch (gcGm.getEndingType()) {
		// ed1
		case 1:
			gcPP.setCompEnd01();
			strBgNo = "8";
			strBGM = "story08";
			break;
		// ed2
		case 2:
			gcPP.setCompEnd02();
			strBgNo = "11";
			strBGM = "END02";
			break;
		// ed3
		case 3:
			gcPP.setCompEnd03();
			strBgNo = "12";
			strBGM = "END01";
			break;
		}
		gcPP.setPPEndingType(gcGm.getEndingType());
		AudioManager.instance._BGM_SetData(strBGM, false, AudioManager.instance.getBGMVol(), true);
		AudioManager.instance._BGM_Play(strBGM);
		StartCoroutine("changeBg", strBgNo);
	}

	// ギャラリー用テキストスキップ
	void skipTalk() {
		// Turns the buttons off. In the gallery the talk closes 1.5 seconds later; otherwise the
		// rectangle transition starts.
		boNextBtn.enabled = false;
		boSkipBtn.enabled = false;
		boLogBtn.enabled = false;
		StopCoroutine("textWriter");
		if (gcGm.bGalleryOn) {
			Invoke("endTalking", 1.5f);
			gcGm.StartCoroutine("activateGalleryObj");
		} else {
			StartCoroutine("callRectangle");
		}
	}

	void skipChapterHeadTalk() {
		StopCoroutine("textWriter");
		// In the gallery the talk closes after 1.5 seconds. Level 1, and level 11 before its route
		// choice, go to goNextChapter; other levels go to the rectangle.
		if (gcGm.bGalleryOn) {
			bGallerySelectFlg = false;
			Invoke("endTalking", 1.5f);
			gcGm.StartCoroutine("activateGalleryObj");
			boNextBtn.enabled = false;
			boSkipBtn.enabled = false;
			boLogBtn.enabled = false;
		// オープニング
		} else if (gcPP.iNowlv == 1) {
			StartCoroutine("goNextChapter");
		} else if (gcPP.iNowlv == 11 && !gcPP.isRouteSelected()) {
			StartCoroutine("goNextChapter");
		} else {
			StartCoroutine("callRectangle");
			boNextBtn.enabled = false;
			boSkipBtn.enabled = false;
			boLogBtn.enabled = false;
		}
	}

	/// <summary>
	/// Empty callback that goNextChapter gives to the logo's fade.
	/// </summary>
	void fakeMethod() { }

	/// <summary>
	/// hideText and OnText mirror each other. Only text-box sprites and labels change, and the
	/// next, skip and log colliders stay as they are.
	/// </summary>
	void hideText() {
		goTextBg.GetComponent<UISprite>().enabled = false;
		goText.SetActive(false);
		goName.SetActive(false);
		goEndMark.SetActive(false);
		goTextBg.transform.FindChild("NextBtn").gameObject.GetComponent<UISprite>().enabled = false;
		goSkipBtn.GetComponent<UISprite>().enabled = false;
		goTextBg.transform.FindChild("LogBtn").gameObject.GetComponent<UISprite>().enabled = false;
		boUnder.enabled = true;
	}
	void OnText() {
		goTextBg.GetComponent<UISprite>().enabled = true;
		goText.SetActive(true);
		goName.SetActive(true);
		goEndMark.SetActive(true);
		goTextBg.transform.FindChild("NextBtn").gameObject.GetComponent<UISprite>().enabled = true;
		goSkipBtn.GetComponent<UISprite>().enabled = true;
		goTextBg.transform.FindChild("LogBtn").gameObject.GetComponent<UISprite>().enabled = true;
		boUnder.enabled = false;
	}

	void showEDMsg() {
		// 最初の一回だけ
		if (!gcGm.bEDinGallery) {
			// Outside a gallery replay, ending 3 shows EDMsg in place of the logo, and other
			// endings go straight to the data choice.
			goEDLogo.GetComponent<BoxCollider>().enabled = false;

			if (gcGm.getEndingType() == 3) {
				goEDMsg = MyMethod.setInstantiate("Game/Ending/EDMsg");
				MyMethod.setParrent(ref goEDMsg, ref gcGm.goPanel3, Vector3.one, Vector3.zero, "Under");
				Destroy(goEDLogo);
				goEDLogo = null;
			} else {
				showEDSelect();
			}
		}
		// 二回目以降
		else {
			// Gallery replay: the talk closes after 1.5 seconds, ending type 3 is restored if the
			// true end is set, and the replay flags are cleared.
			Destroy(goEDLogo);
			goEDLogo = null;
			Invoke("endTalking", 1.5f);
			gcGm.StartCoroutine("activateGalleryObj");
			if (gcGm.getTrueEndFlg()) {
				gcGm.setEndingType(3);
			}
			bGallerySelectFlg = false;
			gcGm.bEDinGallery = false;
		}
	}
	void showEDSelect() {
		goUseSelect = MyMethod.setInstantiate("Game/Ending/UseDetaSelect");
		MyMethod.setParrent(ref goUseSelect, ref gcGm.goPanel3, Vector3.one, Vector3.zero, "Under");
		// For ending 3 the message is removed and the back button gets the ending_button3 sprite.
		if (gcGm.getEndingType() == 3) {
			Destroy(goEDMsg);
			goEDMsg = null;
			goUseSelect.transform.FindChild("BtnBack").gameObject.GetComponent<UISprite>().spriteName = "ending_button3";
		}
	}
	// 明日香とマンションへ行くか行かないか選択
	IEnumerator pushSelect(string[] strArrArg) {
		// Choice "0" fades BtnUse. Any other value fades BtnNoUse and, outside the gallery, sets
		// the true-end flag and ending type 3.
		if (gcGm.bGalleryOn) {
			bGallerySelectFlg = true;
		}
		goUseSelect.transform.FindChild("BtnUse").gameObject.GetComponent<BoxCollider>().enabled = false;
		goUseSelect.transform.FindChild("BtnNoUse").gameObject.GetComponent<BoxCollider>().enabled = false;
		if (strArrArg[0] == "0") {
			TweenAlpha.Begin(goUseSelect.transform.FindChild("BtnUse").gameObject, 0.7f, 0f);
		} else {
			TweenAlpha.Begin(goUseSelect.transform.FindChild("BtnNoUse").gameObject, 0.7f, 0f);
			if (!gcGm.bGalleryOn) {
				PlayerPrefs.SetInt("bTrueEndFlg", 1);
				gcGm.setEndingType(3);
			}
		}
		yield return new WaitForSeconds(0.7f);
		// Set to -1 so that the manageTalk below starts at row 0 of the new script.
		iTextIndex = -1;
		gcPP.setRouteSelected();
		// テキスト削除
		if (LoadTextAsset) {
			Resources.UnloadAsset(LoadTextAsset);
			LoadTextAsset = null;
		}
		LoadTextAsset = Resources.Load("Text/ChapterText/Chapter11_select") as TextAsset;
		string[,] tmpLoadText = MyCSVLoad.CSVLoad(LoadTextAsset);

		int m = 0;
		for (int i = 0; i < tmpLoadText.GetLength(0); i++) {
			// Column 18 picks the branch. Rows tagged with the chosen value or "9" are packed from
			// row 0; for example, choice "1" keeps rows tagged "1" and "9". Only columns 0 to 16
			// are copied into the existing sLoadText.
			if (tmpLoadText[i, 18] == strArrArg[0] || tmpLoadText[i, 18] == "9") {
				for (int j = 0; j < 17; j++) {
					sLoadText[m, j] = tmpLoadText[i, j];
				}
				m++;
			}
		}
		yield return new WaitForSeconds(0.7f);
		Destroy(goUseSelect);
		goUseSelect = null;
		gcGm.bMainCharaMabatakiFlg = false;
		goNextBtn.GetComponent<BoxCollider>().enabled = true;
		manageTalk();
		tmpLoadText = null;
	}
	IEnumerator pushEDSelect(string[] strArrArg) {
		if (goUseSelect) {
			goUseSelect.transform.FindChild("BtnUse").gameObject.GetComponent<BoxCollider>().enabled = false;
			goUseSelect.transform.FindChild("BtnNoUse").gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		// Outside the gallery and without a true end, "0" picks ending 1 and "1" picks ending 2,
		// and skip is greyed until that ending has been completed once. A true end sets ending 3
		// with no choice; in the gallery the ending type stays as it was set.
		if (!gcGm.getTrueEndFlg() && !gcGm.bGalleryOn) {
			if (strArrArg[0] == "0") {
				gcGm.setEndingType(1);
				gcPP.setPPEndingState("StoryED1Now");
				TweenAlpha.Begin(goUseSelect.transform.FindChild("BtnUse").gameObject, 0.7f, 0f);
				if (gcPP.getCompEnd01() == 0) {
					setSkipBtnEnable(false);
				}
			} else if (strArrArg[0] == "1") {
				gcGm.setEndingType(2);
				gcPP.setPPEndingState("StoryED2Now");
				TweenAlpha.Begin(goUseSelect.transform.FindChild("BtnNoUse").gameObject, 0.7f, 0f);
				if (gcPP.getCompEnd02() == 0) {
					setSkipBtnEnable(false);
				}
			}
			yield return new WaitForSeconds(0.7f);
		} else if (gcGm.getTrueEndFlg() && !gcGm.bGalleryOn) {
			gcGm.setEndingType(3);
			gcPP.setPPEndingState("StoryED3Now");
		}
		iTextIndex = -1;
		gcPP.setRouteSelected();
		// テキスト削除
		if (LoadTextAsset) {
			Resources.UnloadAsset(LoadTextAsset);
			LoadTextAsset = null;
		}
		// readEDText filters the ending script by the type set above.
		readEDText();
		// In the gallery the second wait is skipped.
		if (!gcGm.bGalleryOn) {
			yield return new WaitForSeconds(0.7f);
		}
		Destroy(goUseSelect);
		goUseSelect = null;
		goNextBtn.GetComponent<BoxCollider>().enabled = true;
		manageTalk();
	}

	IEnumerator pushDetaSelect(string[] strArrArg) {
		// Returns if no data choice is on screen.
		if (!goUseSelect) {
			yield break;
		}
		goUseSelect.transform.FindChild("BtnBack").gameObject.GetComponent<BoxCollider>().enabled = false;
		PlayerPrefs.SetInt("isTalking", 0);
		gcPP.setPPEndingState(string.Empty);
		// "0" fades the back button and resets the game data. Any other value fades BtnAllClear
		// and starts the rectangle transition. In both cases the talk ends and all scripts are
		// unloaded 1.2 seconds later.
		if (strArrArg[0] == "0") {
			TweenAlpha.Begin(goUseSelect.transform.FindChild("BtnBack").gameObject, 0.7f, 0f);
			Destroy(goUseSelect, 1.2f);
			goUseSelect = null;
			Destroy(goEDLogo, 1.2f);
			goEDLogo = null;
			// ゲームデータ初期化
			gcGm.execResetGameData();

		} else {
			TweenAlpha.Begin(goUseSelect.transform.FindChild("BtnAllClear").gameObject, 0.7f, 0f);
			Destroy(goUseSelect, 1.2f);
			goUseSelect = null;
			StartCoroutine("callRectangle");
		}
		yield return new WaitForSeconds(1.2f);
		endTalking();
		delText();
		iTextIndex = -1;
	}

	void resetConfirm() {
		// Only one confirmation can be open at a time.
		if (goResetConfirm) {
			return;
		}
		goResetConfirm = MyMethod.setInstantiate("Game/Ending/ResetConfirm");
		MyMethod.setParrent(ref goResetConfirm, ref gcGm.goPanel5, Vector3.one, Vector3.zero, "Under");
	}

	void closeResetConfirm() {
		Destroy(goResetConfirm);
		goResetConfirm = null;
	}

	/// <summary>
	/// Popup mode: the object's tag picks GameMng.sTextLvUp (for LvUpText) or GameMng.sText, and
	/// the row whose column 0 equals targetText becomes iTextIndex. Without a match it stays -1.
	/// </summary>
	public void awakeSerif(string targetText) {
		iTextIndex = -1;
		if (this.gameObject.tag == "LvUpText") {
			for (int i = 0; i < GameMng.sTextLvUp.GetLength(0); ++i) {
				if (targetText == GameMng.sTextLvUp[i, 0]) {
					iTextIndex = i;
					break;
				}
			}
		} else {
			for (int i = 0; i < GameMng.sText.GetLength(0); ++i) {
				if (targetText == GameMng.sText[i, 0]) {
					iTextIndex = i;
					break;
				}
			}
		}
		ViewSerif(iTextIndex);
	}


	void ViewSerif(int TextIndex) {
		// Uses the same tag rule as awakeSerif to choose the table.
		string[,] sSerif = (this.gameObject.tag == "LvUpText") ? GameMng.sTextLvUp : GameMng.sText;
		uilTextObj.text = MyCSVLoad._TextReplacement(sSerif[TextIndex, 1], '@');
	}


	void clickText() {
		// "End" in column 0 of the current row closes the popup; otherwise the next row is shown.
		// For a StoryLv object in the gallery, the id in the Close button's strArrArg[2] is passed
		// on when it is not null.
		if ("End" == GameMng.sText[iTextIndex, 0]) {
			gcGm.setOneShot("cancel");
			if (this.gameObject.name.Substring(0, 7) == "StoryLv" && gcGm.bGalleryOn) {
				goClose = this.gameObject.transform.FindChild("Close").gameObject;
				string id = goClose.GetComponent<BtnMng>().strArrArg[2];
				if (id != null) {
					gcGm.closeStoryItemPopUp(new string[] {
						"Story", "GalleryStoryClose", id
					});
				} else {
					gcGm.closeStoryItemPopUp(new string[] {
						"Story", "GalleryStoryClose"
					});
				}

			} else {
				gcGm.closeStoryItemPopUp(new string[] {
					"Story"
				});
			}
		} else {
			gcGm.setOneShot("book");
			ViewSerif(iTextIndex += 1);
		}
	}

	void clickTextLvUp() {
		// With iHelpState 1 and iHelpState2 0, a tap closes the LvUp text and runs the three help
		// steps below instead of moving to the next row.
		if (gcPP.iHelpState == 1 && gcPP.iHelpState2 == 0) {
			gcGm.setOneShot("button");
			//おうえんを閉じる
			gcGm.goLvUpText.SetActive(false);
			//画面端に矢印表示
			gcGm.screenArrow(1);
			//画面を他させげてコレクションボタンを押せる
			gcGm.goAllNoneActiveHalf.SetActive(true);
		} else if ("End" == GameMng.sTextLvUp[iTextIndex, 0]) {
			gcGm.setOneShot("cancel");
			// At the last row, the Help popup opens only when iHelpState is 0.
			if (gcPP.iHelpState == 0) {
				gcGm.openPopUp(new string[] {
					"Help"
				});
			}
			gcGm.goLvUpText.SetActive(false);
		} else {
			gcGm.setOneShot("button");
			ViewSerif(iTextIndex += 1);
		}
	}
	// 音関数
	public void finishTextTypeEffect() {
	}

	/// <summary>
	/// Scripts are unloaded first. endTalking then destroys the talk objects and calls
	/// gcGm.delOpening.
	/// </summary>
	void OnDestroy() {
		delText();
		endTalking();
	}
}
