// Stand-in for the Unity engine: animators, their controllers and clips. A clip has no curves; it
// only calls its events on time and may move its object, with its riders, to one position.
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip {
		public string name;
		public float length;
		public (float time, string functionName)[] events = { };
		/// <summary>
		/// Where the clip takes its object by its end, or null where it does not move it.
		/// </summary>
		public Vector3? moveTo;
	}

	/// <summary>
	/// A trigger plays the clip of the same name; the entry clip plays when the controller is
	/// assigned.
	/// </summary>
	public class RuntimeAnimatorController {
		public string name;
		public AnimationClip entry;
		public AnimationClip[] animationClips = { };
	}

	public class Animator : Behaviour {
		RuntimeAnimatorController controller;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>
		/// The triggers set, in order: the stand-in's record for output and tests.
		/// </summary>
		public readonly List<string> fired = new List<string>();
		AnimationClip clip;
		float clipTime;
		Vector3 from;

		public RuntimeAnimatorController runtimeAnimatorController {
			get { return controller; }
			set { controller = value; Play(value?.entry); }
		}

		public void SetTrigger(string name){
			fired.Add(name);
			foreach(var c in controller?.animationClips ?? new AnimationClip[0]){
				if(c.name == name){
					Play(c);
				}
			}
		}

		public void SetBool(string name, bool value){
			bools[name] = value;
		}

		public bool GetBool(string name){
			return bools.GetValueOrDefault(name);
		}

		void Play(AnimationClip c){
			clip = c;
			clipTime = 0;
			from = transform.position;
		}

		internal void Advance(float deltaTime){
			var c = clip;
			if(c == null){
				return;
			}
			float before = clipTime;
			clipTime += deltaTime;
			bool done = clipTime >= c.length - 1e-4f;
			if(c.moveTo is Vector3 to){
				var now = done ? to : Transform.Offset(from, Transform.Offset(to, from, -1), clipTime / c.length);
				var step = Transform.Offset(now, transform.position, -1);
				var box = GetComponent<Collider2D>();
				foreach(var body in Engine.Live<Rigidbody2D>()){
					var collider = body.GetComponent<Collider2D>();
					if(body.gameObject != gameObject && !body.isKinematic && collider != null && collider.enabled && collider.Overlaps(box)){
						body.transform.Translate(step);
					}
				}
				transform.position = now;
			}
			foreach(var e in c.events){
				if(e.time > before + 1e-4f && e.time <= clipTime + 1e-4f){
					Engine.Send(gameObject, e.functionName);
				}
			}
			if(clip == c && done){
				clip = null;
			}
		}
	}
}
