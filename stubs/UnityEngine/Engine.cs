// Stand-in for the Unity engine: the engine's own part, which empties the scene and plays one frame
// in Unity's order. There is no rendering and no gravity; collisions are only reported.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly HashSet<Type> scriptTypes = new HashSet<Type>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		internal static double time;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Empties the scene; as on entering play mode, the scripts' static fields and events start
		/// anew.
		/// </summary>
		public static void Reset(){
			objects.Clear();
			routines.Clear();
			touching.Clear();
			held.Clear();
			last.Clear();
			time = 0;
			foreach(var field in scriptTypes.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))){
				if(!field.IsLiteral && !field.IsInitOnly){
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
		}

		/// <summary>
		/// Plays one frame holding these keys: input, Start for new scripts, 2D overlaps, animations,
		/// Update, OnGUI, then the coroutines whose wait has run out.
		/// </summary>
		public static void Step(float deltaTime, params KeyCode[] keys){
			Time.deltaTime = deltaTime;
			Time.frameCount++;
			time += deltaTime;
			last = held;
			held = new HashSet<KeyCode>(keys);
			foreach(var script in Live<MonoBehaviour>().Where(s => !s.started)){
				script.started = true;
				Call(script, "Start");
			}
			Collide();
			foreach(var animator in Live<Animator>()){
				animator.Advance(deltaTime);
			}
			foreach(var message in new[] { "Update", "OnGUI" }){
				foreach(var script in Live<MonoBehaviour>()){
					Call(script, message);
				}
			}
			foreach(var routine in routines.Where(r => r.wake <= time + 1e-5).ToList()){
				if(!routine.Next()){
					routines.Remove(routine);
				}
			}
		}

		internal static List<T> Live<T>() where T : Component {
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>())
				.Where(c => !(c is Behaviour b) || b.enabled).ToList();
		}

		internal static void Send(GameObject target, string message, params object[] args){
			foreach(var script in target.components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList()){
				Call(script, message, args);
			}
		}

		static void Call(MonoBehaviour script, string message, params object[] args){
			var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null && method.GetParameters().Length == args.Length){
				method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		/// <summary>
		/// Box against box; a pair that a disabled collider leaves is dropped without an exit.
		/// </summary>
		static void Collide(){
			var colliders = Live<Collider2D>();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for(int i = 0; i < colliders.Count; i++){
				for(int j = i + 1; j < colliders.Count; j++){
					if(colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j])){
						now.Add((colliders[i], colliders[j]));
					}
				}
			}
			foreach(var (a, b) in now.Where(p => !touching.Contains(p))){
				if(a.isTrigger || b.isTrigger){
					Send(a.gameObject, "OnTriggerEnter2D", b);
					Send(b.gameObject, "OnTriggerEnter2D", a);
				}
				else{
					Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
					Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
				}
			}
			foreach(var (a, b) in touching.Where(p => !now.Contains(p))){
				if((a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b)){
					Send(a.gameObject, "OnTriggerExit2D", b);
					Send(b.gameObject, "OnTriggerExit2D", a);
				}
			}
			touching = now;
		}
	}
}
