using UnityEngine;

namespace Game.Tests
{
	/// <summary>Builds scene objects as a scene file would hold them.</summary>
	public static class Scene
	{
		/// <summary>A new object, under the parent if one is given.</summary>
		public static GameObject Object(string name, GameObject parent = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// <summary>A new object with the component.</summary>
		public static T Add<T>(string name, GameObject parent = null) where T : Component
		{
			return Object(name, parent).AddComponent<T>();
		}

		/// <summary>Sets a serialized field, as the inspector does.</summary>
		public static T Set<T>(this T target, string field, object value)
		{
			return Host.TitleScene.Set(target, field, value);
		}

		/// <summary>Reads a field the way a test looks at the screen.</summary>
		public static object Get(this object target, string field)
		{
			return Host.TitleScene.Field(target, field).GetValue(target);
		}

		/// <summary>The persistent ad manager with the shipped ad settings.</summary>
		public static AppliAd AppliAd()
		{
			return Add<AppliAd>("AppliAd").Set("adsetting", Resources.Load<AdSetting>("AdSetting"));
		}
	}
}
