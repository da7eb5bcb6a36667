// Stand-in for the KGF (Kolmen Game Framework) base types the tutorial script builds on.
using UnityEngine;

public class KGFObject : MonoBehaviour { }

public interface KGFICustomGUI
{
	string GetName();
	string GetHeaderName();
	Texture2D GetIcon();
	void Render();
}

namespace KGFUtils.Settings { public static class KGFSettings { } }
