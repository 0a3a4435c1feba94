/*
 * Spawns Resources prefabs, parents them under a UI object with a chosen local scale and position,
 * and keeps a list of food entries. addListLastFood spawns a food, caches its tween, collider and
 * sprite components in an ObjFoodType and appends it. The list overload of setParrent then parents
 * that last entry, and getFoodTargetNum finds an entry by its food number.
 */
using UnityEngine;
using System.Collections.Generic;
using MyLibrary.MyDataType;

namespace MyLibrary
{
	public static class MyMethod
	{
		//======================
		// 生成
		//======================
		// Resources のプレハブを生成する (名前は Unity のまま "(Clone)" 付き)
		public static GameObject setInstantiate( string strPath )
		{
			// If the path has no asset, Resources.Load returns null and Instantiate throws; an
			// asset that is not a GameObject fails the cast.
			return (GameObject)UnityEngine.Object.Instantiate( Resources.Load( strPath ) );
		}

		//======================
		// 親子付け
		//======================
		// 親の下に付けて、ローカルのスケールと位置を指定する
		// strAnchor	"Under"	: そのまま親の下
		//				"Top"	: 画面上端に合わせて fScalableDiffPos だけ上へ
		//				"Middle": 中央 (ずらさない)
		//				"None"	: ずらさない
		public static void setParrent( ref GameObject goObj, ref GameObject goParent, Vector3 v3Scale, Vector3 v3Pos, string strAnchor = "None" )
		{
			// Reparenting keeps the world pose by rewriting the local values, so scale and
			// position are assigned after it.
			goObj.transform.parent			= goParent.transform;
			goObj.transform.localScale		= v3Scale;
			// Only "Top" shifts the position: a v3Pos.y of 300 with an offset of 40 gives 340. Any
			// other string keeps v3Pos as given.
			goObj.transform.localPosition	= ( strAnchor == "Top" ) ? new Vector3( v3Pos.x, v3Pos.y + MyNgui.Scalable.fScalableDiffPos, v3Pos.z ) : v3Pos;
		}

		// プレハブのローカルのスケールと位置のまま親の下に付ける
		public static void setParrent( ref GameObject goObj, ref GameObject goParent, string strAnchor )
		{
			Vector3 v3Scale	= goObj.transform.localScale;
			Vector3 v3Pos	= goObj.transform.localPosition;
			setParrent( ref goObj, ref goParent, v3Scale, v3Pos, strAnchor );
		}

		// 最後に追加したフードを親の下に付ける
		public static void setParrent( ref List<ObjFoodType> listFood, ref GameObject goParent, Vector3 v3Scale, Vector3 v3Pos, string strAnchor )
		{
			// An empty list throws here. The element is copied to a local because a list element
			// cannot be passed by ref.
			GameObject goObj = listFood[ listFood.Count - 1 ].goObj;
			setParrent( ref goObj, ref goParent, v3Scale, v3Pos, strAnchor );
		}

		//======================
		// Transform
		//======================
		public static void setLocalScale( ref GameObject goObj, Vector3 v3Scale )
		{
			goObj.transform.localScale = v3Scale;
		}

		public static void setLocalRotate( ref GameObject goObj, Vector3 v3Euler )
		{
			goObj.transform.localRotation = Quaternion.Euler( v3Euler );
		}

		//======================
		// Tween
		//======================
		// 距離 × 速度 (1 単位あたりの秒数) = 移動時間
		public static float getTwpDurationTime( float fXFrom, float fXTo, float fYFrom, float fYTo, float fSpeed )
		{
			float fX = fXTo - fXFrom;
			float fY = fYTo - fYFrom;
			// From (0,0) to (3,4) at an fSpeed of 0.5, this gives 5 × 0.5 = 2.5 seconds.
			return Mathf.Sqrt( fX * fX + fY * fY ) * fSpeed;
		}

		//======================
		// フード
		//======================
		// 識別番号からリストの番号を返す。見つからない時は Count より大きい数
		public static int getFoodTargetNum( ref List<ObjFoodType> listFood, int iFoodNum )
		{
			for( int iI = 0; iI < listFood.Count; iI++ )
			{
				if( listFood[ iI ].iFoodNum == iFoodNum ) return iI;
			}
			// The first match wins. When nothing matches, the result is Count + 1 (4 for three
			// entries), never -1, so callers must compare the result with Count.
			return listFood.Count + 1;
		}

		// フードを生成してリストの最後に追加する
		public static void addListLastFood( ref List<ObjFoodType> listFood, int iFoodNum, int iFoodType, string strPath )
		{
			ObjFoodType S_Food;
			S_Food.iFoodNum		= iFoodNum;
			S_Food.iFoodType	= iFoodType;
			S_Food.goObj		= setInstantiate( strPath );
			S_Food.twpObj		= S_Food.goObj.GetComponent< TweenPosition >();
			S_Food.twsObj		= S_Food.goObj.GetComponent< TweenScale >();
			S_Food.bcObj		= S_Food.goObj.GetComponent< BoxCollider >();
			S_Food.uisObj		= S_Food.goObj.GetComponent< UISprite >();
			S_Food.goObj.GetComponent< Food >().iFoodNum = iFoodNum;
			listFood.Add( S_Food );
		}
	}
}
