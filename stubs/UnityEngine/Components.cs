// Stand-in for the Unity engine: camera, physics raycasts, colliders, renderers, lights, audio, text and
// network views. Nothing is drawn or played; this program is its only network peer.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A perspective camera over the whole screen.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}

		float HalfHeight { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Screen x and y in pixels, z the depth along the camera's forward axis.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = local.x / (local.z * HalfHeight * Aspect), y = local.y / (local.z * HalfHeight);
			return new Vector3((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = position.x / Screen.width * 2 - 1, y = position.y / Screen.height * 2 - 1;
			var local = new Vector3(x * position.z * HalfHeight * Aspect, y * position.z * HalfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
		}
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest hit on the world-space boxes of the active, enabled colliders in the layer mask;
		/// a box the ray starts in is not hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float distance;
				if (c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && Enter(ray, c.bounds, out distance)
					&& distance <= maxDistance && distance < hitInfo.distance)
					hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = c };
			}
			return hitInfo.collider != null;
		}

		static bool Enter(Ray ray, Bounds box, out float enter)
		{
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
			float exit = float.PositiveInfinity;
			enter = float.NegativeInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (dir[i] == 0)
				{
					if (origin[i] < min[i] || origin[i] > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			return enter >= 0 && enter <= exit;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual Vector3 Size { get { return Vector3.one; } }

		/// <summary>
		/// The axis-aligned world box: the transform's position, its lossy scale times the collider's size.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, Size)); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 Size { get { return size; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class AudioClip : Object { }

	/// <summary>
	/// There is no sound device: nothing plays.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public void Play() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class TextAsset : Object { }

	public class AndroidJavaObject { }

	public enum RPCMode { All, OthersBuffered }

	/// <summary>
	/// This program is the only peer: All runs the [RPC] method on the behaviours of this object,
	/// OthersBuffered reaches nobody.
	/// </summary>
	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.OthersBuffered)
				return;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
			{
				MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null && m.IsDefined(typeof(RPC)))
					Engine.Send(b, name, args);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
