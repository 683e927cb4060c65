// Stands in for NGUI's interactive controls: UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIInput, UISlider, UIEventTrigger and UICamera's event sending.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : Common_Cached
{
}

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Pressed, Disabled }
	public Color defaultColor = Color.white, pressed = new Color(0.72f, 0.72f, 0.72f);
	public State state { get; protected set; }
	protected virtual void OnPress(bool isPressed) { if (state != State.Disabled) state = isPressed ? State.Pressed : State.Normal; }
}

public class UIButton : UIButtonColor
{
	public struct EffectSoundStruct
	{
		public EffectSoundStruct(string bundle, string name) { }
	}

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public UISprite BtnSprite, titleSprite;
	public UILabel titlelabel;
	public bool IsPlayButtonEffect = true;
	public string hoverSprite, pressedSprite, disabledSprite;
	string mNormalSprite;
	bool mIsEnabled = true;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; if (state == State.Normal && BtnSprite != null) BtnSprite.spriteName = value; }
	}

	public bool isEnabled
	{
		// In NGUI, isEnabled also needs an enabled collider on the button, and setting it turns
		// that collider on or off; this stub only keeps a flag.
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; state = value ? State.Normal : State.Disabled; }
	}

	public void setEffectSound(EffectSoundStruct sound) { }
	public void PushEffectSound(EffectSoundStruct sound) { }

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : UIWidgetContainer
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive, mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else if (group == 0 || value) Set(value); }
	}

	public static UIToggle GetActiveToggle(int group) { return list.Find(t => t.group == group && t.value); }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void Start() { mIsActive = !startsActive; mStarted = true; Set(startsActive); }
	void OnClick() { if (enabled) value = !value; }

	public void Set(bool state, bool notify = true)
	{
		if (!mStarted) { startsActive = state; return; }
		if (mIsActive == state) return;
		if (group != 0 && state)
			foreach (UIToggle t in list.ToArray()) if (t != this && t.group == group) t.Set(false, notify);
		mIsActive = state;
		if (!notify || current != null) return;
		current = this;
		EventDelegate.Execute(onChange);
		current = null;
	}
}

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);
	public UILabel label;
	public string defaultText = "";
	public Color activeTextColor = Color.white, defaultColor = new Color(0.7f, 0.7f, 0.7f);
	public int characterLimit;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>(), onChange = new List<EventDelegate>();
	string mValue = "";

	public string value { get { return mValue; } set { Set(value); } }

	public void Set(string value, bool notify = true)
	{
		string v = "";
		foreach (char c in value ?? "")
		{
			char ch = onValidate != null ? onValidate(v, v.Length, c) : c;
			if (ch != 0) v += ch;
		}
		if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
		if (mValue == v) return;
		mValue = v;
		if (label != null) { label.text = v.Length == 0 ? defaultText : v; label.color = v.Length == 0 ? defaultColor : activeTextColor; }
		if (notify) EventDelegate.Execute(onChange);
	}
}

public class UISlider : UIWidgetContainer
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>(), onRelease = new List<EventDelegate>(), onClick = new List<EventDelegate>();

	void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UICamera : MonoBehaviour
{
	public static List<UICamera> list = new List<UICamera>();
	public static bool IsShowTooltip;
	public float touchDragThreshold = 40f;

	public static Camera mainCamera { get { Camera c = list.Count > 0 ? list[0].GetComponent<Camera>() : null; return c != null ? c : Camera.main; } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
