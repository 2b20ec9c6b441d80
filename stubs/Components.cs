// Stand-in for the Unity engine, not the engine itself: the built-in components that src/ calls.
// Rendering, sound and image effects are not done; hit tests and ray casts are, in pixel units.
using System;
using System.Linq;

namespace UnityEngine {
	public class Material : Object {
		public Color color;
	}

	public class Renderer : Behaviour {
		Material[] materials = { };

		/// <summary>
		/// Hands out a copy of the array, so a change is seen only once the array is set back.
		/// </summary>
		public Material[] sharedMaterials {
			get { return (Material[])materials.Clone(); }
			set { materials = value; }
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Texture texture;

		/// <summary>
		/// Whether a screen point lies on the texture, placed at its position in screen units plus
		/// pixelInset; enabled or not.
		/// </summary>
		public bool HitTest(Vector3 point) {
			float left = transform.position.x * Screen.width + pixelInset.x;
			float bottom = transform.position.y * Screen.height + pixelInset.y;
			return point.x >= left && point.x < left + pixelInset.width && point.y >= bottom && point.y < bottom + pixelInset.height;
		}
	}

	public class GUIText : Behaviour {
		public string text;
		public int fontSize;
	}

	public class AudioClip : Object {
	}

	/// <summary>
	/// A device: a sound played is only named on standard output.
	/// </summary>
	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { return Engine.All<Camera>().FirstOrDefault(); }
		}

		public Ray ScreenPointToRay(Vector3 point) {
			return new Ray { origin = new Vector3(point.x, point.y, transform.position.z) };
		}
	}

	/// <summary>
	/// A ray from origin straight along +z, the only kind that ScreenPointToRay makes.
	/// </summary>
	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class Collider : Component {
	}

	/// <summary>
	/// A box of the given size centred on its object's position.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 size;
	}

	public static class Physics {
		/// <summary>
		/// Hits the nearest active box on the ray.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.PositiveInfinity;
			foreach (BoxCollider box in Engine.All<BoxCollider>()) {
				Vector3 centre = box.transform.position;
				float near = centre.z - box.size.z / 2;
				if (Math.Abs(ray.origin.x - centre.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - centre.y) <= box.size.y / 2
					&& centre.z + box.size.z / 2 >= ray.origin.z && near < nearest) {
					nearest = near;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}
	}

	public class Terrain : Behaviour {
		public float heightmapPixelError;

		public static Terrain activeTerrain {
			get { return Engine.All<Terrain>().FirstOrDefault(); }
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
	}
}
