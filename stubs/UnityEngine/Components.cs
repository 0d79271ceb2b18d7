// Stand-in for the Unity engine's built-in components and assets (not the engine): animator, audio,
// particles, sprites and colliders keep what is set on them; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object { }
	public class AnimationClip : Object { }
	public class Sprite : Object { }
	public class Texture2D : Object { }

	public class Collider2D : Behaviour { }
	public class PolygonCollider2D : Collider2D { }

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Behaviour
	{
		public bool isPlaying, isPaused;
		public void Play() { isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = isPaused = false; }
		public void Pause() { isPaused = isPlaying; isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying, isPaused;
		/// <summary>The one-shot clips played, in order.</summary>
		public List<AudioClip> oneShots = new List<AudioClip>();

		public void Play() { isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = isPaused = false; }
		public void Pause() { isPaused = isPlaying; isPlaying = false; }
		public void UnPause() { if (isPaused) Play(); }
		public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add(clip);

	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		public float length { get; }
		public float normalizedTime { get; }
		internal AnimatorStateInfo(string state, float length, float normalizedTime)
		{
			this.state = state;
			this.length = length;
			this.normalizedTime = normalizedTime;
		}
		public bool IsName(string name) => state == name;
	}

	/// <summary>
	/// Knows, as its controller asset would, the states of each layer (the first is the layer's
	/// default) and how long each clip lasts. A state past its end goes back to its layer's default.
	/// </summary>
	public class Animator : Behaviour
	{
		List<List<string>> layers = new List<List<string>> { new List<string>() };
		Dictionary<string, float> lengths = new Dictionary<string, float>();
		public List<string> current = new List<string> { "" };
		public List<float> normalizedTime = new List<float> { 0 };
		public Dictionary<int, float> parameters = new Dictionary<int, float>();

		/// <summary>For the host that builds the scene: a state of the controller and its clip length.</summary>
		public Animator State(int layer, string state, float length = 1)
		{
			Layer(layer);
			if (layers[layer].Count == 0) current[layer] = state;
			layers[layer].Add(state);
			lengths[state] = length;
			return this;
		}

		void Layer(int layer)
		{
			while (layers.Count <= layer)
			{
				layers.Add(new List<string>());
				current.Add("");
				normalizedTime.Add(0);
			}
		}

		/// <summary>With no layer, the layer that holds the state (0 for a state it does not know).</summary>
		public void Play(string stateName, int layer = -1, float time = 0)
		{
			if (layer < 0) layer = System.Math.Max(0, layers.FindIndex(l => l.Contains(stateName)));
			Layer(layer);
			current[layer] = stateName;
			normalizedTime[layer] = time;
		}

		float Length(string state) => lengths.TryGetValue(state, out var l) ? l : 1;

		internal void Advance(float deltaTime)
		{
			for (int i = 0; i < current.Count; i++)
			{
				if (current[i] == "") continue;
				normalizedTime[i] += deltaTime / Length(current[i]);
				if (normalizedTime[i] >= 1)
				{
					current[i] = layers[i].FirstOrDefault() ?? "";
					normalizedTime[i] = 0;
				}
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
			=> layer < current.Count ? new AnimatorStateInfo(current[layer], Length(current[layer]), normalizedTime[layer]) : default;

		public void SetFloat(int id, float value) => parameters[id] = value;

		public static int StringToHash(string name) => name.GetHashCode();

		internal override void Copied()
		{
			current = new List<string>(current);
			normalizedTime = new List<float>(normalizedTime);
			parameters = new Dictionary<int, float>(parameters);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
