// Stands in for Unity's engine: camera, renderers, meshes, sound, animation and particles.
// Nothing is drawn or heard: each keeps the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The Camera of the active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindWithTag("MainCamera");
				return g != null ? g.GetComponent<Camera>() : null;
			}
		}

		/// <summary>A perspective ray through a screen point (y up), 60° vertical field of view.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = Mathf.Tan(30f * Mathf.Deg2Rad);
			float x = (2f * position.x / Screen.width - 1f) * tan * Screen.width / Screen.height;
			float y = (2f * position.y / Screen.height - 1f) * tan;
			// The ray starts at the camera's own position and ignores any field of view setting,
			// while Unity starts it on the near clip plane and uses the camera's fieldOfView.
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	public class AnimationClip : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		public Bounds bounds
		{
			// A box at the transform, sized by its lossy scale; Unity instead bounds the rendered
			// geometry in world space.
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];

		/// <summary>A copy, both ways.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])mVertices.Clone(); }
			set { mVertices = (Vector3[])value.Clone(); }
		}

		/// <summary>
		/// Empty here, as is RecalculateBounds; Unity recomputes both from the vertices.
		/// </summary>
		public void RecalculateNormals()
		{
		}

		public void RecalculateBounds()
		{
		}
	}

	public class MeshFilter : Component
	{
		Mesh mMesh;

		/// <summary>A new empty mesh when none is assigned.</summary>
		public Mesh mesh
		{
			get { return mMesh ?? (mMesh = new Mesh()); }
			set { mMesh = value; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		bool mPlaying;

		public bool isPlaying { get { return mPlaying; } }

		/// <summary>A disabled source can not play.</summary>
		public void Play()
		{
			mPlaying = enabled && gameObject.active;
		}

		public void Stop()
		{
			mPlaying = false;
		}

		internal override void Enabled(bool on)
		{
			if (on && playOnAwake && clip != null)
				Play();
			else if (!on)
				Stop();
		}
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
		List<string> mOrder = new List<string>();
		string mPlaying;

		public void AddClip(AnimationClip clip, string newName)
		{
			if (!mStates.ContainsKey(newName))
				mOrder.Add(newName);
			mStates[newName] = new AnimationState();
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return mStates.TryGetValue(name, out s) ? s : null;
			}
		}

		/// <summary>Plays the first clip.</summary>
		public bool Play()
		{
			return mOrder.Count > 0 && Play(mOrder[0]);
		}

		public bool Play(string animation)
		{
			if (!mStates.ContainsKey(animation))
				return false;
			mPlaying = animation;
			return true;
		}

		public bool IsPlaying(string name)
		{
			return mPlaying == name;
		}

		internal override Component Clone()
		{
			Animation a = (Animation)base.Clone();
			a.mStates = new Dictionary<string, AnimationState>();
			a.mOrder = new List<string>(mOrder);
			foreach (KeyValuePair<string, AnimationState> p in mStates)
				a.mStates[p.Key] = new AnimationState { speed = p.Value.speed };
			return a;
		}
	}

	public class ParticleSystem : Component
	{
		bool mPlaying;

		public bool isPlaying { get { return mPlaying; } }

		public void Play()
		{
			mPlaying = true;
		}
	}
}
