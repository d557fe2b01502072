// Stand-in for the Unity engine: sound and sprites. Nothing is heard or drawn; what would be is kept.
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip {
		public string name;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// The names of the clips played, in order: the stand-in's record for output and tests.
		/// </summary>
		public readonly List<string> played = new List<string>();

		public void Play(){
			isPlaying = true;
			played.Add(clip?.name);
		}

		public void Stop(){
			isPlaying = false;
		}
	}

	public class Texture {
		public string name;
	}

	public class Material {
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetTexture(string name, Texture value){
			values[name] = value;
		}

		public Texture GetTexture(string name){
			return values.GetValueOrDefault(name) as Texture;
		}

		public void SetTextureScale(string name, Vector2 value){
			values[name + "_ST"] = value;
		}

		public Vector2 GetTextureScale(string name){
			return (Vector2)values.GetValueOrDefault(name + "_ST", new Vector2(1, 1));
		}

		public void SetInt(string name, int value){
			values[name] = value;
		}

		public int GetInt(string name){
			return (int)values.GetValueOrDefault(name, 0);
		}
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public bool flipX;
		public Color color = new Color(1, 1, 1);
		public int sortingOrder;
	}
}
