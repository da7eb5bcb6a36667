using UnityEngine;
using System.Collections;

/// <summary>
/// Coroutines the menu panels run for their slides, fades and delays.
/// </summary>
public static class FunctionLibrary {

	/// <summary>
	/// Moves the element by offset over time seconds, a share of the offset each frame, so moves
	/// running at once add up.
	/// </summary>
	public static IEnumerator MoveElementBy(Transform element, Vector2 offset, float time){
		float moved = 0f;
		while(moved < 1f){
			float step = Mathf.Min(1f - moved, Time.deltaTime / time);
			element.position += (Vector3)(offset * step);
			moved += step;
			yield return 0;
		}
	}
	
	/// <summary>
	/// Fades the colour's alpha from its current value to alpha over time seconds.
	/// </summary>
	public static IEnumerator FadeScreen(SpriteRenderer screen, float time, float alpha){
		float start = screen.color.a;
		float t = 0f;
		while(t < 1f){
			t = Mathf.Min(1f, t + Time.deltaTime / time);
			Color color = screen.color;
			color.a = start + (alpha - start) * t;
			screen.color = color;
			yield return 0;
		}
	}
	
	public static IEnumerator ChangeEnabledState(GameObject target, bool state, float delay){
		yield return new WaitForSeconds(delay);
		target.SetActive(state);
	}
	
	public static IEnumerator CallWithDelay(System.Action<int> function, int value, float delay){
		yield return new WaitForSeconds(delay);
		function(value);
	}
}
