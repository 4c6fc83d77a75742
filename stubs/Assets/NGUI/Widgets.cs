// Stand-in for NGUI: the widgets (UIWidget, UILabel, UISprite, UITexture) and the assets they name
// (UIAtlas, UIFont). Nothing is drawn: widgets keep the text, sprite name, colour and alpha set on them.
using UnityEngine;
using System.Collections.Generic;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	UIPanel mPanel;

	/// The colour's alpha.
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	public Transform cachedTransform { get { return transform; } }

	/// The panel the widget belongs to: the one set, else the nearest UIPanel at or above it.
	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
				if (mPanel != null) mPanel.AddWidget(this);
			}
			return mPanel;
		}
		set { mPanel = value; }
	}

	/// Size in units of the transform's scale (a sprite's scale is its size).
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// Offset of the pivot from the top-left corner, in relative size: Center gives (-0.5, 0.5).
	public Vector2 pivotOffset
	{
		get
		{
			int col = (int)pivot % 3, row = (int)pivot / 3;
			return new Vector2(col * -0.5f, row * 0.5f);
		}
	}

	/// Nothing is drawn, so there is no geometry to rebuild.
	public void MarkAsChanged() { }

	/// Rounds the position and the size (the scale) to whole units.
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
		Vector3 s = t.localScale;
		t.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 1f);
	}
}

public class UILabel : UIWidget
{
	public UIFont font;
	public int lineWidth;
	string mText = "";

	/// Null is kept as "".
	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// Printed size in units of the font size (the label's scale): each character is taken as half
	/// an em wide and each line as one em tall.
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIWidget
{
}

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
	}

	public List<Sprite> spriteList = new List<Sprite>();
}

public class UIFont : MonoBehaviour
{
}
