// Stand-in for NGUI's UISpriteAnimation: steps its UISprite through the frames whose names start with namePrefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	/// <summary>The sprite names of the atlas (there is none here); the frames are those starting with namePrefix, sorted.</summary>
	public List<string> atlasSprites = new List<string>();

	UISprite mSprite;
	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = true;
	List<string> mSpriteNames = new List<string>();

	void Start() { RebuildSpriteList(); }

	void Update()
	{
		if( !mActive || mSpriteNames.Count < 2 || framesPerSecond <= 0 ) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		if( rate >= mDelta ) return;
		mDelta -= rate;
		if( ++mIndex >= mSpriteNames.Count )
		{
			mIndex = 0;
			mActive = loop;
		}
		if( mActive ) mSprite.spriteName = mSpriteNames[mIndex];
	}

	void RebuildSpriteList()
	{
		if( mSprite == null ) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		foreach( string strName in atlasSprites ) if( strName.StartsWith( namePrefix ) ) mSpriteNames.Add( strName );
		mSpriteNames.Sort( string.CompareOrdinal );
	}

	/// <summary>Back to the first frame, playing.</summary>
	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		if( mSprite != null && mSpriteNames.Count > 0 ) mSprite.spriteName = mSpriteNames[mIndex];
	}
}
