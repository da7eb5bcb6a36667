// Helpers the scene builders use to make objects, controls and prefabs.
using UnityEngine;

namespace Host
{
	static class Make
	{
		/// <summary>
		/// Makes a named object at (x, y, 0), under parent when one is given and at the scene root
		/// otherwise, and sets the tag only when one is passed, so a null tag leaves the object's
		/// default tag in place.
		/// </summary>
		public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0, string tag = null)
		{
			GameObject go = new GameObject(name);
			// Parenting comes before the position so that x and y are taken in the parent's space,
			// not in world space.
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, 0);
			if (tag != null) go.tag = tag;
			return go;
		}

		/// <summary>The camera tagged MainCamera, ten units in front of the scene.</summary>
		public static GameObject Camera()
		{
			GameObject go = Object("Main Camera", null, 0, 0, "MainCamera");
			// Object has already placed the camera at z 0; this overwrites it with z -10.
			go.transform.localPosition = new Vector3(0, 0, -10);
			go.AddComponent<UnityEngine.Camera>();
			return go;
		}

		/// <summary>
		/// Each call makes a fresh object with T as its only added component, so callers that need
		/// more components add them through the returned component's gameObject.
		/// </summary>
		public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
		{
			return Object(name, parent, x, y).AddComponent<T>();
		}

		public static dfLabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
		{
			dfLabel label = Add<dfLabel>(name, parent, x, y);
			label.Text = text;
			return label;
		}

		public static dfButton Button(string name, Transform parent, string text, float x = 0, float y = 0)
		{
			dfButton button = Add<dfButton>(name, parent, x, y);
			button.Text = text;
			return button;
		}

		public static dfSprite Sprite(string name, Transform parent, string sprite = "", float x = 0, float y = 0)
		{
			dfSprite s = Add<dfSprite>(name, parent, x, y);
			s.SpriteName = sprite;
			return s;
		}

		public static BoxCollider Box(GameObject go, float width, float height)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			// The depth is fixed at 1 whatever width and height are.
			box.size = new Vector3(width, height, 1);
			return box;
		}

		/// <summary>A child holding a renderer with its own blank material.</summary>
		public static GameObject Plane(string name, Transform parent)
		{
			GameObject go = Object(name, parent);
			// Every plane gets its own new Material named after the object, so two planes never
			// share one material.
			go.AddComponent<SpriteRenderer>().material = new Material { name = name };
			return go;
		}

		public static GameObject Prefab(GameObject root) { return Engine.MakePrefab(root); }
	}
}
