using UnityEngine;

/// <summary>
/// A Tutorial that demonstrates how to create Custom GUI.
/// </summary>
public class KGFCustomGUITutorial : KGFObject , KGFICustomGUI
{
	/// <summary>
	/// Fixed text for the KGFICustomGUI members; GetIcon supplies no icon and Render draws nothing.
	/// </summary>
	public string GetName() {
		return "KGFCustomGUITutorial";
	}
	
	public string GetHeaderName()
	{
		return "Custom GUI Tutorial";
	}
	
	public Texture2D GetIcon() {
		return null;
	}
	
	// This Render does not draw anything.
	public void Render() {
		
	}
}
