// Plain stand-in for Unity's Camera (orthographic only: world/screen points from its position and size over Screen).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var g in Engine.all)
					foreach (var c in g.comps)
						if (c is Camera cam)
						{
							if (cam.isActiveAndEnabled && g.tag == "MainCamera") return cam;
							first ??= cam;
						}
				// With no active camera tagged MainCamera this returns the first camera found,
				// where Unity returns null.
				return first;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			float w = Screen.width / 2f, h = Screen.height / 2f, aspect = (float)Screen.width / Screen.height;
			return new Vector3((p.x - c.x) / (orthographicSize * aspect) * w + w, (p.y - c.y) / orthographicSize * h + h, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var c = transform.position;
			float w = Screen.width / 2f, h = Screen.height / 2f, aspect = (float)Screen.width / Screen.height;
			return new Vector3((s.x - w) / w * orthographicSize * aspect + c.x, (s.y - h) / h * orthographicSize + c.y, s.z + c.z);
		}
	}
}
