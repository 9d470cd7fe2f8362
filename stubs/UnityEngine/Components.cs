// Stand-in for Unity's camera, sound, particle and rendering components: plain holders of the
// values the scripts set and read. The camera maps the screen orthographically around itself;
// nothing is drawn or heard.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// Half the screen's height in world units.
		/// </summary>
		public float orthographicSize = 5;

		/// <summary>
		/// The camera on the first object tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.camera;
			}
		}

		/// <summary>
		/// Screen pixels around the centre become the camera's right and up; z is the depth in
		/// front of it.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2 * orthographicSize / Screen.height;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.TransformDirection(Vector3.forward));
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public float minDistance = 1;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission;
		public float maxEmission;
		public Vector3 rndVelocity;
		public Vector3 localVelocity;
	}

	public class Material : Object
	{
		public Color color = Color.white;

		internal Renderer user;
	}

	public class Renderer : Component
	{
		Material materialValue;

		/// <summary>
		/// This renderer's own material: a copy made on first use, so a copied renderer does not
		/// share its original's.
		/// </summary>
		public Material material
		{
			get
			{
				if (materialValue == null || materialValue.user != this) materialValue = new Material { color = materialValue == null ? Color.white : materialValue.color, user = this };
				return materialValue;
			}
		}
	}
}
