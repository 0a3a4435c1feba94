/*
 * Tests the per-object scripts on the game's prefabs: fog, smog and leaf motion, fire and light
 * fades, blinking eyes, flashing marks, button routing, the food button pulse and particle layers.
 * Each test creates objects through Scene and MyMethod.setInstantiate. It then steps the engine
 * frame by frame, mostly through track, which keeps a value only when it changes and stamps it
 * with Time.time. The asserts compare the gaps between those change points against the scripts'
 * timings. Each test starts with Scene.Start for a fresh save and ends with Scene.NoErrors.
 */
using System;
using System.Collections.Generic;
using MyLibrary;
using UnityEngine;
using Xunit;

/// <summary>Test receiver: records each message "hit" with its arguments.</summary>
public class HitReceiver : MonoBehaviour
{
	/// <summary>
	/// Entries are kept in arrival order as "objectName:arg1,arg2", so the tests can check both
	/// which object got a message and with what arguments.
	/// </summary>
	public List<string> listGot = new List<string>();
	/// <summary>
	/// This method is private and is only reached by name, as the "hit" given to the buttons below.
	/// The arguments {"a","b"} on an object named Btn give "Btn:a,b".
	/// </summary>
	void hit( string[] arrArg ) { listGot.Add( name + ":" + string.Join( ",", arrArg ) ); }
}

public class PrefabScriptTests
{
	/// <summary>Runs frames for that long and returns, for each value, its changes with the game time each was seen.</summary>
	static List<(float t, string s)>[] track( float fSeconds, params Func<string>[] arrFn )
	{
		// There is one list for each sampler, in the same order as arrFn, so callers index the
		// result by sampler position.
		List<(float t, string s)>[] arrList = new List<(float t, string s)>[arrFn.Length];
		for( int k = 0; k < arrFn.Length; k++ ) arrList[k] = new List<(float t, string s)>();
		// The 0.001 margin keeps float build-up in t from adding one extra frame when fSeconds is
		// a whole number of steps.
		for( float t = 0f; t < fSeconds - 0.001f; t += Host.fStep )
		{
			// The engine steps before each sample, so the first entry already shows the state
			// after one frame and carries that frame's Time.time.
			Engine.Step( Host.fStep );
			for( int k = 0; k < arrFn.Length; k++ )
			{
				string s = arrFn[k]();
				// A value is stored only when it is the first one or differs from the last stored
				// one. For example, the samples "-", "-", "1", "1" give two entries, "-" then "1",
				// each with the time it was first seen.
				if( arrList[k].Count == 0 || arrList[k][arrList[k].Count - 1].s != s ) arrList[k].Add( ( Time.time, s ) );
			}
		}
		return arrList;
	}

	/// <summary>
	/// The tests later look up children of objects made this way (Mabuta, a, a/b) that they never
	/// add themselves.
	/// </summary>
	static GameObject placeholder( string strName ) { return new GameObject( strName ) { placeholder = true }; }

	/// <summary>A child of a prefab as the game creates it (a talk background, a story popup).</summary>
	static GameObject prefab( string strPath, string strChild ) { return MyMethod.setInstantiate( strPath ).transform.Find( strChild ).gameObject; }

	/// <summary>
	/// The fog and smog move only along x on their tweens. The leaf's sprite sways 1-2-3-2-1 and
	/// then rests.
	/// </summary>
	[Fact]
	public void FogSmogAndLeavesDriftAndSway()
	{
		Scene.Start();
		Transform trBg = MyMethod.setInstantiate( "Game/ADV/Bg/Bg_1" ).transform;
		GameObject goFog = trBg.Find( "Fog" ).gameObject;
		GameObject goSmog = trBg.Find( "Smog" ).gameObject;
		GameObject goLeaf = prefab( "Game/ADV/Bg/Bg_5", "Leaf" );
		// One frame lets the scripts set up their tweens before twpFog is read.
		Engine.Step( Host.fStep );
		TweenPosition twpFog = goFog.GetComponent<TweenPosition>();
		Assert.Equal( 560f, twpFog.to.x );
		Assert.Equal( twpFog.from.y, twpFog.to.y );

		List<(float t, string s)> listLeaf = track( 10.2f, () => goLeaf.GetComponent<UISprite>().spriteName )[0];
		// The sprite names are cut down to their trailing digit so the sway order reads as
		// 1,2,3,2,1,2.
		Assert.Equal( new[] { "1", "2", "3", "2", "1", "2" }, listLeaf.GetRange( 0, 6 ).ConvertAll( c => c.s.Replace( "bg05_11_yanagi", "" ) ) );
		// From the "2" at entry 1 to the "1" at entry 4 are three frame changes in about 0.6 s, so
		// each frame lasts about 0.2 s.
		Assert.InRange( listLeaf[4].t - listLeaf[1].t, 0.59f, 0.61f );
		// This gap contains the rest before the next sway, so it is only held to a wide 2.2-4.2 s
		// window.
		Assert.InRange( listLeaf[5].t - listLeaf[4].t, 2.19f, 4.21f );
		// the fog's first pass (1 s) ended at x 560: it starts again from -500 at a new speed
		Assert.Equal( -500f, twpFog.from.x );
		Assert.Equal( twpFog.from.y, twpFog.to.y );
		// The new speed is random, so only a range is checked here.
		Assert.InRange( twpFog.duration, 5f, 69f );
		// the smog has left its first delay and crosses at its height for 8-13 s
		TweenPosition twpSmog = goSmog.GetComponent<TweenPosition>();
		Assert.Equal( -541f, twpSmog.from.x );
		Assert.Equal( 629f, twpSmog.to.x );
		Assert.InRange( twpSmog.duration, 8f, 13f );
		// A y within 0.01 of from.y shows the smog moves only sideways.
		Assert.InRange( goSmog.transform.localPosition.y, twpSmog.from.y - 0.01f, twpSmog.from.y + 0.01f );
		Assert.InRange( goSmog.transform.localPosition.x, -541f, 629f );
		Scene.NoErrors();
	}

	[Fact]
	public void FireHoldsThenFadesAndLightRestartsAfterTwiceItsTween()
	{
		Scene.Start();
		Transform trBg = MyMethod.setInstantiate( "Game/ADV/Bg/Bg_1" ).transform;
		UISprite uisFire = trBg.Find( "Fire" ).GetComponent<UISprite>(), uisLight = trBg.Find( "Light" ).GetComponent<UISprite>();
		TweenAlpha twaLight = uisLight.GetComponent<TweenAlpha>();
		// The light's sampler writes the tween duration when alpha reaches 1. The entry parsed
		// below is therefore the duration that was in use for that fade.
		List<(float t, string s)>[] arrList = track( 7f, () => uisFire.alpha == 1f ? "1" : "-", () => uisLight.alpha == 1f ? twaLight.duration.ToString() : "-" );
		List<(float t, string s)> listFire = arrList[0], listLight = arrList[1];
		// the fire fades in over 1 s, holds 3 s, then fades out over 1 s and at once in again
		Assert.Equal( new[] { "-", "1", "-", "1" }, listFire.GetRange( 0, 4 ).ConvertAll( c => c.s ) );
		// Entry 0 is the "-" of the first frame, so this gap is the 1 s fade-in.
		Assert.InRange( listFire[1].t - listFire[0].t, 0.97f, 1.03f );
		Assert.InRange( listFire[2].t - listFire[1].t, 2.99f, 3.03f );
		// Entry 2 is stamped as soon as alpha drops below 1, so this 2 s gap is the 1 s fade-out
		// plus the 1 s fade-in.
		Assert.InRange( listFire[3].t - listFire[2].t, 1.97f, 2.03f );
		// the light fades in over its tween (0.1-2 s) and starts again after twice that
		float fLight = float.Parse( listLight[1].s );
		Assert.InRange( fLight, 0.1f, 2f );
		// The restart is measured from the first frame. For example, a 0.5 s tween must leave
		// alpha 1 again near 1.0 s.
		Assert.InRange( listLight[2].t - listLight[0].t, fLight * 2f - 0.03f, fLight * 2f + 0.05f );
		Scene.NoErrors();
	}

	[Fact]
	public void EyesBlinkWithTheSharedFlagsAndMarksFlash()
	{
		Scene.Start();
		GameMng gm = Scene.Game;
		// Placeholder objects get Mabataki, MabatakiSub and EndMark, whose child Mabuta and
		// UISprite the test then reads.
		GameObject goMain = placeholder( "Main" );
		goMain.AddComponent<Mabataki>();
		GameObject goSub = placeholder( "Sub" );
		goSub.AddComponent<MabatakiSub>();
		GameObject goMark = placeholder( "EndMark" );
		goMark.AddComponent<EndMark>();
		GameObject goNext = prefab( "Game/Story/StoryLv01", "Next" );
		UISpriteAnimation uisa = prefab( "Game/ADV/Bg/Bg_1", "Kitsune" ).GetComponent<UISpriteAnimation>();
		uisa.atlasSprites = new List<string> { "face1", "face2", "face3" };	// the atlas is not here
		GameObject goLid = goMain.transform.Find( "Mabuta" ).gameObject;
		GameObject goSubLid = goSub.transform.Find( "Mabuta" ).gameObject;
		UISprite uisMark = goMark.GetComponent<UISprite>();
		UISprite uisNext = goNext.GetComponent<UISprite>();
		UISprite uisFace = uisa.GetComponent<UISprite>();

		// Lid state and shared flag go into one string, so a single list keeps the order in which
		// both change.
		List<(float t, string s)>[] arrList = track( 12f,
			() => goLid.activeSelf + " " + gm.bMainCharaMabatakiFlg,
			() => goSubLid.activeSelf + " " + gm.bSubCharaMabatakiFlg,
			() => uisMark.enabled.ToString(),
			() => uisNext.enabled.ToString(),
			() => uisFace.spriteName );
		List<(float t, string s)> listMain = arrList[0], listSub = arrList[1], listMark = arrList[2], listNext = arrList[3], listFace = arrList[4];

		// main eyes: lid hidden and flag down after 2 s, lid shown 0.1 s after 2-6 s more, then flag up again
		Assert.Equal( new[] { "True True", "False False", "True False", "False True" }, listMain.GetRange( 0, 4 ).ConvertAll( c => c.s ) );
		Assert.InRange( listMain[1].t, 2f, 2.1f );
		// Entry 2 is when the lid shows again, after the random 2-6 s wait.
		Assert.InRange( listMain[2].t - listMain[1].t, 1.99f, 6.05f );
		Assert.InRange( listMain[3].t - listMain[2].t, 0.09f, 0.13f );
		// The sub eyes open on the same pattern, checked only by the lid-and-flag pair and by
		// their 3-5 s wait.
		Assert.Equal( "False False", listSub[1].s );
		Assert.InRange( listSub[2].t - listSub[1].t, 2.99f, 5.05f );
		// end mark: hidden 0.7 s every 0.7 s; next-arrow: toggles every 0.5 s
		Assert.Equal( "False", listMark[1].s );
		Assert.InRange( listMark[2].t - listMark[1].t, 0.69f, 0.73f );
		Assert.InRange( listMark[3].t - listMark[2].t, 0.69f, 0.75f );
		// The next-arrow starts disabled. Its later entries alternate every 0.5 s.
		Assert.Equal( "False", listNext[0].s );
		Assert.InRange( listNext[2].t - listNext[1].t, 0.49f, 0.51f );
		// fox face: plays its frames once, restarts from the first 1-5 s later
		Assert.Equal( new[] { "face1", "face2", "face3", "face1" }, listFace.GetRange( 0, 4 ).ConvertAll( c => c.s ) );
		// The gap runs from the first frame, so it includes the frames' own play time as well as
		// the 1-5 s wait.
		Assert.InRange( listFace[3].t - listFace[0].t, 0.99f, 5.03f );
		Scene.NoErrors();
	}

	[Fact]
	public void ButtonsSendToTheirTargetAndBlockASecondTapWhileWaiting()
	{
		Scene.Start();
		GameObject goParent = placeholder( "Parent" );
		HitReceiver hrParent = goParent.AddComponent<HitReceiver>();
		GameObject goBtn = new GameObject( "Btn" );
		goBtn.transform.parent = goParent.transform;
		HitReceiver hrSelf = goBtn.AddComponent<HitReceiver>();
		BtnMng bm = goBtn.AddComponent<BtnMng>();
		bm.strFuncName = "hit";
		bm.strArrArg = new[] { "a", "b" };
		bm.strSEName = "end_button";
		// Self sends to the button itself. Parrent and Other, with strTOName "Parent", both reach
		// the parent, so the parent gets two entries and the button one.
		foreach( MyLibrary.MyDataType.EnumBtnTarget e in new[] { MyLibrary.MyDataType.EnumBtnTarget.Self, MyLibrary.MyDataType.EnumBtnTarget.Parrent, MyLibrary.MyDataType.EnumBtnTarget.Other } )
		{
			bm.BtnTarget = e;
			bm.strTOName = "Parent";
			Scene.Run( "tap Parent/Btn" );
		}
		Assert.Equal( new[] { "Btn:a,b" }, hrSelf.listGot );
		Assert.Equal( new[] { "Parent:a,b", "Parent:a,b" }, hrParent.listGot );

		// the Manager by tag, after the wait; a second tap meanwhile is dropped
		bm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
		bm.strFuncName = "wallOpen";
		bm.bWait = true;
		int iAds = AdsManager.instance.listRequests.Count;
		// With bWait, nothing has been sent 0.3 s after the tap, and the second tap in that window
		// does not add a request.
		Scene.Run( "tap Parent/Btn", "wait 0.3", "tap Parent/Btn" );
		Assert.Equal( iAds, AdsManager.instance.listRequests.Count );
		// By 0.6 s after the first tap exactly one request has arrived, so the delay lies between
		// 0.3 and 0.6 s.
		Scene.Run( "wait 0.3" );
		Assert.Equal( iAds + 1, AdsManager.instance.listRequests.Count );
		// Once the wait is over, a new tap is accepted again.
		Scene.Run( "tap Parent/Btn", "wait 0.6" );
		Assert.Equal( iAds + 2, AdsManager.instance.listRequests.Count );

		// DragOverMng follows the same wait rule on OnDragOver. Its message lands at index 2
		// because the parent already holds two entries.
		DragOverMng dm = goBtn.AddComponent<DragOverMng>();
		dm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Parrent;
		dm.strFuncName = "hit";
		dm.strArrArg = new[] { "drag" };
		dm.bWait = true;
		goBtn.SendMessage( "OnDragOver" );
		Engine.Run( 0.4f );
		Assert.Equal( 2, hrParent.listGot.Count );
		Engine.Run( 0.2f );
		Assert.Equal( "Parent:drag", hrParent.listGot[2] );
		Scene.NoErrors();
	}

	[Fact]
	public void FoodButtonPulsesEffectsGoAndParticlesTakeTheirLayer()
	{
		Scene.Start();
		GameObject goFoodBtn = placeholder( "FoodBtn" );
		TweenScale tws = goFoodBtn.AddComponent<TweenScale>();
		tws.enabled = false;
		tws.to = new Vector3( 1.2f, 1.2f, 1f );
		FoodBtnCtr fb = goFoodBtn.AddComponent<FoodBtnCtr>();
		// One frame lets FoodBtnCtr set the tween duration to 0.08 s.
		Engine.Step( Host.fStep );
		Assert.Equal( 0.08f, tws.duration );
		fb.BtnScaling();
		Engine.Run( 0.04f );
		Assert.True( tws.enabled );
		// Halfway through (0.04 s) the scale lies strictly between 1 and 1.2.
		Assert.InRange( goFoodBtn.transform.localScale.x, 1.01f, 1.19f );
		Engine.Run( 0.06f );
		Assert.False( tws.enabled );
		// After 0.1 s the tween is off and the scale is back to 1, so the button pulses out and
		// back instead of staying at 1.2.
		Assert.Equal( 1f, goFoodBtn.transform.localScale.x );

		GameObject goEffect = placeholder( "Effect" );
		goEffect.AddComponent<FoodEffectDestroy>().destroyThis();
		Engine.Step( Host.fStep );
		// A destroyed object compares equal to null, so one frame after destroyThis the object is
		// gone.
		Assert.True( goEffect == null );

		GameObject goFx = placeholder( "Fx" );
		ParticleLayer pl = goFx.AddComponent<ParticleLayer>();
		Renderer r1 = goFx.transform.Find( "a" ).gameObject.AddComponent<ParticleSystem>().GetComponent<Renderer>();
		Renderer r2 = goFx.transform.Find( "a/b" ).gameObject.AddComponent<ParticleSystem>().GetComponent<Renderer>();
		// Layer 5 gives both particle renderers, the nested a/b as well as a, a renderQueue of
		// 3005. It also stores 5 in p_RenderQueue.
		goFx.SendMessage( "set_Layer", 5 );
		Assert.Equal( 3005, r1.sharedMaterial.renderQueue );
		Assert.Equal( 3005, r2.sharedMaterial.renderQueue );
		Assert.Equal( 5, pl.p_RenderQueue );
		Scene.NoErrors();
	}
}
