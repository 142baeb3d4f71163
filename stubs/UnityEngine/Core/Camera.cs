// Stand-in for UnityEngine.Camera: conversions between world, viewport and screen from its transform, projection (orthographic or perspective) and the Screen size.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		float? aspectValue;
		public float aspect { get { return aspectValue ?? (Screen.height == 0 ? 1f : (float)Screen.width / Screen.height); } set { aspectValue = value; } }
		public void ResetAspect() { aspectValue = null; }
		/// <summary>
		/// Always Screen.width in this stub, since the camera has no viewport rect, unlike Unity,
		/// which scales by the camera's rect; pixelHeight likewise uses Screen.height.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// The first enabled camera, on an active object, tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (var g in World.objects.ToArray())
					if (g.InScene && g.activeInHierarchy && g.tag == "MainCamera")
						foreach (var c in g.components) if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
				return null;
			}
		}
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

		Vector3 ToLocal(Vector3 world) { return Q.Rotate(Q.Inverse(transform.rotation), Transform.Sub(world, transform.position)); }
		Vector3 ToWorld(Vector3 local) { return Transform.Add(transform.position, Q.Rotate(transform.rotation, local)); }

		// Half the view's height at the given distance in front of the camera.
		float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0); }
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = ToLocal(position);
			float h = HalfHeight(l.z);
			return new Vector3(l.x / (2f * h * aspect) + 0.5f, l.y / (2f * h) + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			return ToWorld(new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z));
		}
		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
	}
}
