// Stand-in for NGUI's widgets and containers: not NGUI itself. Widgets, panels and the other
// containers only hold their values (text, colour, alpha, sprite, size); nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; } = 1f;

	public GameObject cachedGameObject { get { return gameObject; } }

	public Transform cachedTransform { get { return transform; } }

	/// <summary>Anchors the rect to a target's edges; nothing is laid out.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
	}
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

	public Color color { get; set; } = Color.white;

	public override float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	public int width { get; set; } = 100;

	public int height { get; set; } = 100;

	public virtual void MakePixelPerfect()
	{
	}

	public void ResizeCollider()
	{
	}
}

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public string text { get; set; } = "";

	public UIFont bitmapFont { get; set; }

	public Overflow overflowMethod { get; set; }
}

public class UIFont : MonoBehaviour
{
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount { get; set; } = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; } = "";

	public UIAtlas atlas { get; set; }
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
}

public class UISpriteData
{
	public string name = "";
}

/// <summary>A sprite sheet: the names of its sprites.</summary>
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name) { return spriteList.FirstOrDefault(s => s.name == name); }
}

public class UIPanel : UIRect
{
	public int depth { get; set; }

	/// <summary>The clipped view of a phone screen in UI pixels.</summary>
	public Vector2 GetViewSize() { return new Vector2(Screen.width, Screen.height); }
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset = Vector2.zero;

	public bool runOnlyOnce = true;

	/// <summary>Lays the anchor out again; nothing is laid out here.</summary>
	public void AnchorUpdate()
	{
	}
}

public class UIGrid : MonoBehaviour
{
}

public class UIScrollBar : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void ResetPosition()
	{
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public void Recenter()
	{
	}
}

public class UIInput : MonoBehaviour
{
	public string value { get; set; } = "";
}

/// <summary>A drop-down list: setting its value reports the change to onChange.</summary>
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	string selection;

	public string value
	{
		get { return selection; }
		set
		{
			if (selection == value) return;
			selection = value;
			var previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}

/// <summary>The language of the texts; the known languages are the columns of the Localization
/// resource's first line (KEY,language,...), none without that resource.</summary>
public static class Localization
{
	public static string[] knownLanguages
	{
		get
		{
			var csv = Resources.Load<TextAsset>("Localization");
			return csv == null ? null : csv.text.Split('\n')[0].Trim().Split(',').Skip(1).ToArray();
		}
	}

	public static string language { get; set; } = "";
}

/// <summary>Fades the widget or panel beside it to its alpha each frame.</summary>
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	void LateUpdate()
	{
		var rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = alpha;
	}
}

public static class NGUITools
{
	/// <summary>A copy of the prefab as a child of the parent, at its origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = Object.Instantiate(prefab);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
