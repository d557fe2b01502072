// Stand-in for the Unity engine: scene objects, their components, scripts and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	public class GameObject {
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public void SetActive(bool value){
			activeSelf = value;
		}

		/// <summary>
		/// This stub only adds the component. Unity calls Awake at once; here no Awake is sent, and
		/// Start waits for the next Step.
		/// </summary>
		public T AddComponent<T>() where T : Component, new(){
			var component = new T { gameObject = this };
			components.Add(component);
			if(component is MonoBehaviour){
				Engine.scriptTypes.Add(typeof(T));
			}
			return component;
		}

		public T GetComponent<T>(){
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag){
			return Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeSelf;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>
		/// Runs the routine at once up to its first yield; the engine resumes it when its wait has
		/// run out.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine){
			var coroutine = new Coroutine(routine);
			if(coroutine.Next()){
				Engine.routines.Add(coroutine);
			}
			return coroutine;
		}
	}

	public sealed class Coroutine {
		readonly IEnumerator routine;
		internal double wake;

		internal Coroutine(IEnumerator routine){
			this.routine = routine;
		}

		internal bool Next(){
			if(!routine.MoveNext()){
				return false;
			}
			// Any yield other than WaitForSeconds counts as a zero wait. In Unity, null waits for
			// the next frame and a Coroutine waits for that coroutine to end.
			wake = Engine.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
			return true;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A position without rotation or scale; a child keeps its offset from its parent.
	/// </summary>
	public class Transform : Component {
		Vector3 local;
		Transform parent;

		public Vector3 position {
			get { return parent == null ? local : Offset(parent.position, local, 1); }
			set { local = parent == null ? value : Offset(value, parent.position, -1); }
		}

		public void Translate(Vector3 translation){
			position = Offset(position, translation, 1);
		}

		public void SetParent(Transform parent){
			var world = position;
			this.parent = parent;
			position = world;
		}

		internal static Vector3 Offset(Vector3 a, Vector3 b, float k){
			return new Vector3(a.x + b.x * k, a.y + b.y * k, a.z + b.z * k);
		}
	}
}
