// Stand-in for the NGUI user-interface package: widgets, labels, sprites, panels, sliders and
// checkboxes as plain state (nothing is drawn), and the NGUI helpers that the game calls.
// Not the package's code; written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	// The panel that draws the widget: the nearest one up the hierarchy.
	protected UIPanel mPanel
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<UIPanel>() != null) return t.GetComponent<UIPanel>();
			return null;
		}
	}
	public float alpha { get { return color.a; } set { color.a = value; } }
	public Transform cachedTransform { get { return transform; } }
	public virtual void MakePixelPerfect() { }
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
	protected Rect mInner;
	public Material material { get { return atlas == null ? null : atlas.spriteMaterial; } }
}

public class UISlicedSprite : UISprite
{
	public virtual Vector4 border { get { return new Vector4(); } }
}

public class UIAtlas : MonoBehaviour
{
	public enum Coordinates { Pixels, TexCoords }
	public Coordinates coordinates = Coordinates.Pixels;
	public float pixelSize = 1f;
	public bool premultipliedAlpha;
	public Material spriteMaterial;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public void Refresh() { }
}

public class UISlider : MonoBehaviour { public float sliderValue; }
public class UICheckbox : MonoBehaviour { public bool isChecked; }
public class UIDraggablePanel : MonoBehaviour { public Vector3 currentMomentum; }

public class BetterList<T>
{
	public List<T> items = new List<T>();
	public int size { get { return items.Count; } }
	public void Add(T item) { items.Add(item); }
}

public static class NGUIMath
{
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
	{
		Rect r = new Rect(rect.x * width, rect.y * height, rect.width * width, rect.height * height);
		if (round) r = new Rect(Mathf.RoundToInt(r.x), Mathf.RoundToInt(r.y), Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height));
		return r;
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static Color ApplyPMA(Color c) { return new Color(c.r * c.a, c.g * c.a, c.b * c.a, c.a); }
}
