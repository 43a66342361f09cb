// Stand-in for Unity's built-in components (UnityEngine): not Unity itself. Colliders report bounds
// from their transform so that Physics2D picks the collider under a point as Unity does; cameras are
// orthographic and convert between screen and world points; renderers, animation and physics bodies
// only hold their values.
using System;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>A box of one unit around the transform, scaled with it.</summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal Bounds bounds { get { return Physics2D.Box(transform, Vector2.one); } }
	}

	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds { get { return Physics2D.Box(transform, Vector2.one); } }
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class Collision
	{
	}

	public class Collision2D
	{
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "StageObj" };

		public int value { get; set; }

		/// <summary>Unity's built-in layers and the project's own layer StageObj (8).</summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }

		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
	}

	public static class Physics2D
	{
		internal static Bounds Box(Transform t, Vector2 size)
		{
			Vector3 s = t.lossyScale;
			return new Bounds(t.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
		}

		static Collider2D[] Colliders()
		{
			return Engine.GameObjects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled)
				.Reverse().OrderBy(c => c.transform.position.z).ToArray();
		}

		/// <summary>The collider nearest the camera (lowest z) whose bounds hold the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return Colliders().FirstOrDefault(c => c.bounds.Contains2D(point));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			Collider2D best = OverlapPoint(origin);
			float bestT = 0f;
			if (best == null)
			{
				bestT = float.PositiveInfinity;
				foreach (var c in Colliders())
				{
					float t = Enter(c.bounds, origin, direction);
					if (t <= distance && t < bestT)
					{
						bestT = t;
						best = c;
					}
				}
			}
			// Only the collider is set here; Unity's hit also carries the point, the normal and
			// the distance.
			return new RaycastHit2D { collider = best };
		}

		static float Enter(Bounds b, Vector2 o, Vector2 d)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			float[] oo = { o.x, o.y }, dd = { d.x, d.y }, mn = { b.min.x, b.min.y }, mx = { b.max.x, b.max.y };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(dd[i]) < 1e-9f)
				{
					if (oo[i] < mn[i] || oo[i] > mx[i]) return float.PositiveInfinity;
					continue;
				}
				float t1 = (mn[i] - oo[i]) / dd[i], t2 = (mx[i] - oo[i]) / dd[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin <= tmax ? tmin : float.PositiveInfinity;
		}
	}

	/// <summary>An orthographic camera showing five world units above and below its centre.</summary>
	public class Camera : Behaviour
	{
		const float OrthographicSize = 5f;

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}

		float Unit { get { return 2f * OrthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / Unit + Screen.width / 2f, (p.y - c.y) / Unit + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		public Bounds bounds { get { return Physics2D.Box(transform, Vector2.one); } }

		public int sortingOrder { get; set; }

		public string sortingLayerName { get; set; } = "Default";

		public Material material { get; set; } = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;

		public Sprite sprite { get; set; }
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// The point is ignored in this stub; Unity's line renderer moves that vertex.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
		}
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// This is always false in this stub, while Unity's isPlaying is true while the particles
		/// play.
		/// </summary>
		public bool isPlaying { get { return false; } }
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// This is ignored in this stub; Unity's Animator switches to the named state.
		/// </summary>
		public void Play(string stateName)
		{
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Play returns true and isPlaying stays false in this stub, as nothing plays; in Unity,
		/// isPlaying is true while a clip plays.
		/// </summary>
		public bool isPlaying { get { return false; } }

		public bool Play() { return true; }

		public void Stop()
		{
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezeRotationZ = 64,
		FreezeAll = 126,
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }

		public bool useGravity { get; set; } = true;

		public float angularDrag { get; set; } = 0.05f;

		public RigidbodyConstraints constraints { get; set; }

		public Vector3 velocity { get; set; }

		public Vector3 angularVelocity { get; set; }
	}
}
