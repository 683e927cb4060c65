// Stands in for NGUI's widgets and panels: UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture, UIAtlas, UIPanel, UIDrawCall, UIRoot, UIAnchor.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : Common_Cached
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnHeight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public AspectRatioSource keepAspectRatio;
	public bool autoResizeBoxCollider;
	public Shader shader;
	protected int mWidth = 100, mHeight = 100;

	public override float alpha { get { return color.a; } set { color.a = value; } }
	public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public Vector2 pivotOffset { get { return PivotOffset(pivot); } }
	internal static Vector2 PivotOffset(Pivot p) { return new Vector2(((int)p % 3) * 0.5f, 1f - ((int)p / 3) * 0.5f); }
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }
	UIDrawCall mDrawCall;
	/// <summary>
	/// A widget that is active in the hierarchy makes its own draw call on first use here, with a
	/// new material from its shader, and an inactive one gives null. In NGUI, the panel assigns
	/// draw calls to its widgets.
	/// </summary>
	public UIDrawCall drawCall { get { return !gameObject.activeInHierarchy ? null : mDrawCall ?? (mDrawCall = new UIDrawCall { dynamicMaterial = new Material(shader) }); } }
	/// <summary>
	/// MarkAsChanged does nothing here. NGUI's version flags the widget for its panel to rebuild.
	/// </summary>
	public virtual void MarkAsChanged() { }
	public virtual void MakePixelPerfect() { }
	/// <summary>
	/// Returns whether the widget is visible. NGUI's version instead returns whether the visibility
	/// changed, and stores the new state.
	/// </summary>
	public bool UpdateVisibility(bool visibleByAlpha, bool visibleByPanel) { return visibleByAlpha && visibleByPanel; }
	/// <summary>
	/// Does nothing here. NGUI's version fits the widget's box collider to the widget.
	/// </summary>
	public void ResizeCollider() { }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced }
	public enum Flip { Nothing, Horizontally }
	public Type type;
	public Flip flip;
	public bool invert;
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UISpriteData
{
	public string name;
	public int width, height;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		UISpriteData sd = spriteList.Find(s => s.name == name);
		// An unknown name adds and returns a blank 100 by 100 sprite here, where NGUI's GetSprite
		// returns null.
		if (sd == null) spriteList.Add(sd = Blank(name));
		return sd;
	}

	internal static UISpriteData Blank(string name) { return new UISpriteData { name = name, width = 100, height = 100 }; }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	public string spriteName;

	// As NGUI does, a sprite without a name that is given an atlas takes the atlas's first sprite.
	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; if (string.IsNullOrEmpty(spriteName) && value != null && value.spriteList.Count > 0) spriteName = value.spriteList[0].name; }
	}

	// As NGUI does, a sprite without a name takes its atlas's first one. The game's atlases come in asset bundles that are missing art here:
	// a sprite of a missing atlas is blank, as an atlas's missing sprites are.
	public UISpriteData GetAtlasSprite()
	{
		if (atlas == null) return UIAtlas.Blank(spriteName);
		if (!string.IsNullOrEmpty(spriteName)) return atlas.GetSprite(spriteName);
		return atlas.spriteList.Count > 0 ? atlas.spriteList[0] : null;
	}

	public override void MakePixelPerfect()
	{
		UISpriteData sd = GetAtlasSprite();
		if (sd == null) return;
		width = sd.width;
		height = sd.height;
	}
}

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	public Material material;
	public Texture mainTexture { get { return mTexture != null ? mTexture : material != null ? material.mainTexture : null; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ResizeFreely }

	protected string mText = "";
	public int fontSize = 16;
	public int spacingY;
	public Font trueTypeFont;
	public UIFont bitmapFont;
	public FontStyle fontStyle;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public bool applyGradient;
	public Color gradientTop = Color.white, gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Overflow overflowMethod;
	public NGUIText.Alignment alignment;
	public Vector2 printedSize { get; private set; }
	public LevelTextColor LevelTextColor { get { return NGUITools.AddMissingComponent<LevelTextColor>(gameObject); } }
	public string ProcessedText { get; private set; } = "";
	public System.Action callbackChangedText;

	public virtual string text
	{
		get { return mText; }
		set
		{
			if (mText == value) return;
			mText = value ?? "";
			MarkAsChanged();
			ProcessAndRequest();
		}
	}

	protected void ProcessAndRequest()
	{
		bool free = overflowMethod == Overflow.ResizeFreely;
		string wrapped = ProcessedText = NGUIText.Wrap(mText, free ? int.MaxValue : mWidth, fontSize);
		if (NGUIText.isSavedResizeText) { NGUIText.resizeText = wrapped; NGUIText.isSavedResizeText = false; }
		string[] lines = wrapped.Split('\n');
		int w = 0;
		foreach (string l in lines) w = Mathf.Max(w, NGUIText.Width(l, fontSize));
		printedSize = new Vector2(w, lines.Length * (fontSize + spacingY) - spacingY);
		if (free) { width = w; height = (int)printedSize.y; }
		if (callbackChangedText != null) callbackChangedText();
	}
}

public class UIFont : MonoBehaviour { }

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
	public int renderQueue = 3000;
	public Material dynamicMaterial;
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth, sortingOrder;
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }
	public UIDrawCall.Clipping clipping;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	public List<UIDrawCall> drawCalls = new List<UIDrawCall>();

	public Vector4 finalClipRegion { get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); } }
	public void SetRect(float x, float y, float width, float height) { baseClipRegion = new Vector4(x, y, width, height); }
	public Vector2 GetViewSize() { return clipping != UIDrawCall.Clipping.None ? new Vector2(baseClipRegion.z, baseClipRegion.w) : new Vector2(Screen.width, Screen.height); }
}

public class UIRoot : Common_Cached
{
	public static List<UIRoot> list = new List<UIRoot>();
	public int activeHeight = 768;
	// As NGUI's root scales itself so that the active height spans two world units (the space that physics and cameras see).
	void OnEnable() { list.Add(this); cachedTransform.localScale = Vector3.one * (2f / activeHeight); }
	void OnDisable() { list.Remove(this); }
}

public class UIAnchor : Common_Cached
{
}
