// Stand-in for Daikon Forge GUI (DF-GUI): controls are MonoBehaviours that hold their values.
// Nothing is drawn; the host clicks controls and prints the shown ones.
using UnityEngine;

public class dfControl : MonoBehaviour
{
	bool enabledFlag = true;
	public bool IsVisible = true;
	public Vector2 Size;
	public int ZOrder;
	public Color Color = Color.white;

	public float Width { get { return Size.x; } set { Size = new Vector2(value, Size.y); } }
	public float Height { get { return Size.y; } set { Size = new Vector2(Size.x, value); } }
	/// <summary>Disabled controls, or controls under a disabled one, take no clicks.</summary>
	public bool IsEnabled { get { return enabledFlag && (Parent == null || Parent.IsEnabled); } }
	public void Disable() { enabledFlag = false; }
	public void Enable() { enabledFlag = true; }

	/// <summary>Shown when its object is active, the component enabled, IsVisible set and its parent control shown.</summary>
	public bool IsShown { get { return gameObject.activeInHierarchy && enabled && IsVisible && (Parent == null || Parent.IsShown); } }
	dfControl Parent { get { return transform.parent == null ? null : transform.parent.GetComponent<dfControl>(); } }
}

public class dfSprite : dfControl { public string SpriteName = string.Empty; }
public class dfRadialSprite : dfSprite { public float FillAmount = 1; }
public class dfLabel : dfControl { public string Text = string.Empty; }
public class dfButton : dfControl
{
	public string Text = string.Empty;
	public Color TextColor = Color.white;
}
public class dfProgressBar : dfControl
{
	public float Value;
	public float MaxValue = 1;
}
public class dfDropdown : dfControl
{
	public string[] Items = new string[0];
	public int SelectedIndex;
}
public class dfFollowObject : MonoBehaviour
{
	public GameObject attach;

	// Keeps the control on the attached object while enabled.
	void Update() { if (attach != null) transform.position = attach.transform.position; }
}

public class dfMouseEventArgs { }
