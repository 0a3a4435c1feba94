namespace MyNgui
{
	// 画面が基準より縦長の時に、上下の端がずれる量 (UI 座標)。基準の比率では 0
	public static class Scalable
	{
		public static float	fScalableDiffPos;
	}
}
