// Stand-in for NGUI (the game's UI library): widgets keep their text, sprite, colour and size so the start can
// show them and tests can read them; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);
	public OnValidate onValidate;
	public string text = string.Empty;
	/// The label that shows the text; as in NGUI, the input's child label when none is set.
	public UILabel label;
	/// What typing does: each character goes through onValidate ('\0' drops it); the label shows the text.
	public void Type(string typed)
	{
		foreach (char ch in typed)
		{
			char c = onValidate == null ? ch : onValidate(text, text.Length, ch);
			if (c != '\0') { text += c; }
		}
		if (label == null) { label = GetComponentInChildren<UILabel>(); }
		if (label != null) { label.text = text; }
	}
	public string value { get { return text; } set { text = value; } }
}

public class UIPanel : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
	public Side side = Side.Center;
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragFinished();
	public OnDragFinished onDragFinished;
}

/// A button: on a tap, sends functionName to target (the start's `call` does the same by name).
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public void Send() { if (target != null) { target.SendMessage(functionName, gameObject); } }
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback callback;
	public EventDelegate(Callback call) { callback = call; }
	/// A call of methodName on target, looked up by name when it runs.
	public EventDelegate(MonoBehaviour target, string methodName) { callback = () => target.SendMessage(methodName, null); }
	public void Execute() { if (callback != null) { callback(); } }
	public override bool Equals(object o) { return o is EventDelegate d && d.callback == callback; }
	public override int GetHashCode() { return callback == null ? 0 : callback.GetHashCode(); }
}
