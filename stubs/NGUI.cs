// Stand-in for NGUI: plain holders of the values the leaderboard sets; UIGrid lays rows out.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }
	/// <summary>Takes the object out of its parent at once, then destroys it at the end of the frame.</summary>
	public static void Destroy(Object obj)
	{
		if (obj is GameObject go) go.transform.parent = null;
		Object.Destroy(obj);
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width, height, depth;
}
public class UISprite : UIWidget { }
public class UILabel : UIWidget { public string text = string.Empty; }
public class UITexture : UIWidget { public Texture mainTexture; }
public class UIButton : MonoBehaviour { public Color defaultColor = Color.white; }

/// <summary>Reposition lays the children out in a column, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 60;
	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}
public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
	public void ForceUpdate() { }
}
public class UIScrollView : MonoBehaviour { public void UpdatePosition() { } }
