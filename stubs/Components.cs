// Stand-in for UnityEngine's built-in components and assets (Renderer, Material, Texture, Texture2D,
// TextMesh, Collider, Camera, Physics, AudioClip, AudioSource, AudioListener): the members the game's
// scripts call, written from their callers. Not Unity's code. There is no renderer and no sound device:
// materials are plain values, and a played sound is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) : base(name) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material instance;

		/// <summary>The renderer's own copy of the material assigned to it, made on first use.</summary>
		public Material material
		{
			get
			{
				if (instance == null && sharedMaterial != null) instance = new Material(sharedMaterial);
				return instance;
			}
			set
			{
				sharedMaterial = value;
				instance = null;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>The camera looks straight down on the map: the screen point (x, y) is the world point (x, z).</summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, 1000, position.y), new Vector3(0, -1, 0));
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Hits the active object with an enabled collider whose box (its position plus or minus half its
		/// scale in x and z) holds the ray's point; the highest one where several do.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			float best = float.NegativeInfinity;
			foreach (GameObject go in PlayerLoop.objects)
			{
				Collider c = go.GetComponent<Collider>();
				if (c == null || !c.enabled || !go.activeInHierarchy) continue;
				Vector3 p = go.transform.position, s = go.transform.localScale;
				if (Math.Abs(ray.origin.x - p.x) <= Math.Abs(s.x) / 2 && Math.Abs(ray.origin.z - p.z) <= Math.Abs(s.z) / 2 && p.y > best)
				{
					best = p.y;
					hitInfo.transform = go.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length = 1) { this.name = name; this.length = length; }
	}

	/// <summary>A device stand-in: Play and PlayOneShot print which object plays which clip.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool ignoreListenerVolume;
		public bool playOnAwake = true;
		[NonSerialized] internal bool awoken;
		[NonSerialized] AudioClip playing;
		[NonSerialized] bool playingLoop;
		[NonSerialized] double playingUntil;

		public bool isPlaying
		{
			get { return playing != null && enabled && (playingLoop || Time.realNow < playingUntil); }
		}

		/// <summary>Switched off, the source stops; switched on again, it plays on awake once more.</summary>
		public override bool enabled
		{
			get { return base.enabled; }
			set
			{
				bool was = base.enabled;
				base.enabled = value;
				if (!value) playing = null;
				else if (!was && awoken && playOnAwake) Play();
			}
		}

		internal void Wake()
		{
			awoken = true;
			if (enabled && playOnAwake) Play();
		}

		public void Play()
		{
			if (clip == null) return;
			playing = clip;
			playingLoop = loop;
			playingUntil = Time.realNow + clip.length;
			Debug.Log("[sound] " + name + " plays " + clip.name + (loop ? " (loop)" : ""));
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null) Debug.Log("[sound] " + name + " plays " + oneShot.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}
}
