// Stand-in for NGUI's UIRect, UIWidget, UISprite, UILabel and UIPanel (no drawing here: they hold what the code sets).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIPanel : UIRect
{
	public override float alpha { get; set; } = 1f;
}
