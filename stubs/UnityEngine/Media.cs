// Plain stand-in for the Unity engine (namespace UnityEngine), not the real one:
// renderers, materials, GUI elements, sound, particles, lights and cameras. Nothing is drawn or
// heard; each keeps the state the scripts set and read. Art and sound are blank placeholders
// the host names (a Texture or AudioClip with a name; a clip's length is set by the host).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public Material() { name = "Default-Material"; colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name; mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : new Color(0, 0, 0, 0); }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : new Vector2(0, 0); }
		public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
		public Vector2 GetTextureScale(string property) { Vector2 v; return scales.TryGetValue(property, out v) ? v : new Vector2(1, 1); }
	}

	public class Renderer : Component
	{
		bool isEnabled = true;
		public Material material = new Material();
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class GUIElement : Behaviour { }

	// Its rect: transform position is the centre and localScale the size, in screen fractions.
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float x = screenPosition.x / Screen.width, y = screenPosition.y / Screen.height;
			return x >= p.x - s.x / 2 && x <= p.x + s.x / 2 && y >= p.y - s.y / 2 && y <= p.y + s.y / 2;
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float level = 1;
		// Kept within 0-1, as Unity keeps it.
		public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
		public bool loop;
		[System.NonSerialized] float startedAt = -1;
		// What was played, in order, for a host to hear (PlayOneShot and Play).
		[System.NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();
		public bool isPlaying { get { return startedAt >= 0 && (clip == null || loop || Time.realtimeSinceStartup - startedAt < clip.length); } }
		public void Play() { startedAt = Time.realtimeSinceStartup; played.Add(clip); }
		public void Stop() { startedAt = -1; }
		public void Pause() { startedAt = -1; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public float startSize = 1;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	// An orthographic camera looking down z; orthographicSize is half the view's height in units.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((d.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (d.y / orthographicSize + 1) / 2 * Screen.height, d.z);
		}
	}
}
