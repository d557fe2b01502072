// The start, first half: builds what the game's scene file would hold, on the stand-in engine, and
// sets the scripts' serialized fields by reflection as Unity's loader does. Clips and textures are
// blank, named placeholders.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Prisma;
using Prisma.Main;

public class Scene {
	/// <summary>
	/// Length of one frame in seconds, used by Program and the tests for every Engine.Step.
	/// </summary>
	public const float Frame = 0.02f;
	/// <summary>
	/// The floors' heights: GameMngr's camera heights less 1.25.
	/// </summary>
	public static readonly float[] floors = { 1, 4.1f, 6.4f, 10.55f };
	/// <summary>
	/// Every object made through Make, in creation order; Program reports sounds and triggers by
	/// walking this list.
	/// </summary>
	public readonly List<GameObject> all = new List<GameObject>();
	public readonly GameObject manager, mainCamera, thief, ring, menu, canvas, prize, wave, hwave;
	public readonly GameObject[] guards, cameras, lifts, liftDoors, doors;
	public readonly AudioClip[] ambient = Clips("Ambient1", "Ambient2", "Ambient3", "VictoryMusic");
	public readonly AudioClip[] thiefFx = Clips("Death"), victory = Clips("PrismaGone", "WindowBreak");
	public readonly AudioClip[] guardFx = Clips("Huh", "Chase"), cameraClips = Clips("CameraHum", "AlarmLoop", "AlarmStart");

	public Scene(){
		// Must come first: each GameObject registers itself with the engine when constructed, so
		// objects from an earlier scene would otherwise stay live and script statics would keep
		// old values.
		Engine.Reset();
		mainCamera = Make("Main Camera", 0, 0, typeof(AudioSource));
		mainCamera.transform.position = new Vector3(0, 0, -10);
		thief = Make("Thief", -3.2f, floors[0], typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource));
		Box(thief, 0.5f, 1, false);
		ring = Make("Sound", -3.2f, floors[0], typeof(Animator));
		Box(ring, 2, 1, true);
		// The ring is placed on the thief before parenting, and SetParent keeps world position, so
		// the ring sits at a zero offset and follows the thief.
		ring.transform.SetParent(thief.transform);
		manager = Make("GameManager", 0, 0, typeof(AudioSource));
		menu = Make("MainMenu", 0, 0, typeof(Animator));
		canvas = Make("Canvas", 0, 0, typeof(Animator));
		// There is no entry clip, so nothing plays until a Credits trigger; the Restart event at 5
		// s fires on the clip's last frame.
		canvas.GetComponent<Animator>().runtimeAnimatorController = Controller("Canvas", null, Clip("Credits", 5, null, (5, "Restart")));
		Set(canvas.AddComponent<Credits>(), ("player", thief));

		// Floor 1: the lift and its camera to the left of the start, cover, the panel and a guard to the right.
		Trigger("Planta", -2.7f, floors[0], 0.4f);
		cameras = new[] { SecurityCamera(-2.15f, floors[0], 0.3f), SecurityCamera(-4, floors[1], 0.8f) };
		Trigger("Panel", -1.3f, floors[0], 0.4f);
		Trigger("Puerta", -0.3f, floors[0], 0.6f);
		liftDoors = new[] { Door("LiftDoor1", -3.95f, floors[0]), Door("LiftDoor2", 0.9f, floors[1]), Door("LiftDoor3", 0.9f, floors[2]) };
		// Each lift clip moves the lift to moveTo over the clip's length, and with it any enabled
		// non-kinematic body overlapping its box, such as the thief: Up takes 2 s from floors[0]
		// to floors[1] and then sends ElevTop, and Reset returns in 1 s.
		lifts = new[] {
			Lift("Elevator", -4.35f, floors[0], 0.5f, typeof(Elevator), ("door", liftDoors[0]),
				Clip("Up", 2, new Vector3(-4.35f, floors[1], 0), (2, "ElevTop")), Clip("Reset", 1, new Vector3(-4.35f, floors[0], 0))),
			Lift("Elevator2", 0.5f, floors[1], 0.6f, typeof(Elevator2), ("door", new[] { liftDoors[1], liftDoors[2] }),
				Clip("Up1", 2, new Vector3(0.5f, floors[2], 0), (2, "ElevTop")), Clip("Up2", 2, new Vector3(0.5f, floors[3], 0), (2, "ElevTop")),
				Clip("Reset", 1, new Vector3(0.5f, floors[1], 0)))
		};
		doors = new[] { Door("Door1", -0.9f, floors[0]), Door("Door2", -1.5f, floors[1]), Door("Door3", -2.1f, floors[2]) };
		Trigger("Panel", -2, floors[1], 0.4f);
		Trigger("Panel", -1.5f, floors[2], 0.4f);
		// The arguments run number, floor, pointB, pointA, spawn: the first guard starts at x 1.8,
		// between 0.3 and 3.2.
		guards = new[] { Guard(1, floors[0], 0.3f, 3.2f, 1.8f), Guard(2, floors[1], 2.2f, 4, 3), Guard(3, floors[2], 2.6f, 4.2f, 3.4f) };
		prize = Trigger("Prisma", 2, floors[3], 0.4f);

		var pad = Make("PadPanel", 0, 0);
		pad.SetActive(false);
		wave = Make("wave", 0, 0, typeof(Renderer));
		hwave = Make("hwave", 0, 0, typeof(Renderer));
		// Scripts are added last so every object they point at already exists; Start runs only at
		// the first Step, so the order of the scripts here does not matter for Start.
		Set(manager.AddComponent<GameMngr>(), ("player", thief), ("cam", mainCamera), ("ambient", ambient), ("security", cameras),
			("elevator", lifts), ("mainmenu", menu));
		Set(manager.AddComponent<Pad>(), ("door", doors), ("pad", pad), ("wave", wave), ("hwave", hwave),
			("clips", Clips("PadBeep", "PadClose", "PadOpen1", "PadOpen2", "PadOpen3")),
			("waves", new[] { "Wave1", "Wave2", "Wave3" }.Select(n => new Texture { name = n }).ToArray()));
		Set(thief.AddComponent<Player>(), ("sanim", ring.GetComponent<Animator>()), ("elevatorT", lifts[0].transform), ("fx", thiefFx),
			("mngr", manager), ("cameras", cameras), ("playeranim", Controller("Thief", null)), ("prisma", prize), ("victory", victory),
			("winanim", Controller("ThiefWin", Clip("Win", 5.5f, null, (0.5f, "Prismarob"), (1.5f, "WindowBr"), (3, "StopMusic"), (3.5f, "Victory"), (5, "Credits")))),
			("canvasc", canvas.GetComponent<Animator>()));
	}

	public GameMngr Mngr => manager.GetComponent<GameMngr>();

	GameObject Make(string name, float x, float y, params System.Type[] components){
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0);
		foreach(var type in components){
			Add(o, type);
		}
		all.Add(o);
		return o;
	}

	/// <summary>
	/// AddComponent is generic, so a script type known only at run time, such as Elevator or
	/// Elevator2 in Lift, is added by reflection; this still registers it in the engine's script
	/// types.
	/// </summary>
	static Component Add(GameObject o, System.Type type){
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(o, null);
	}

	static void Box(GameObject o, float width, float height, bool trigger){
		var box = o.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
	}

	/// <summary>
	/// Every trigger is 1.2 tall; only its width varies.
	/// </summary>
	GameObject Trigger(string name, float x, float y, float width){
		var o = Make(name, x, y);
		Box(o, width, 1.2f, true);
		return o;
	}

	GameObject Door(string name, float x, float y){
		var o = Make(name, x, y, typeof(Animator), typeof(AudioSource));
		o.GetComponent<AudioSource>().clip = Clips("DoorSlide")[0];
		return o;
	}

	GameObject SecurityCamera(float x, float y, float width){
		var o = Trigger("Camera", x, y, width);
		o.AddComponent<AudioSource>().clip = cameraClips[0];
		Set(o.AddComponent<CameraSc>(), ("clips", cameraClips), ("player", thief));
		// Because the entry is null, Scan plays only on a Scan trigger, and it sends Sound one
		// second in.
		o.AddComponent<Animator>().runtimeAnimatorController = Controller("SecurityCamera", Clip("Scan", 2, null, (1, "Sound")));
		return o;
	}

	GameObject Lift(string name, float x, float y, float width, System.Type script, (string, object) door, params AnimationClip[] clips){
		var o = Trigger(name, x, y, width);
		o.AddComponent<Animator>().runtimeAnimatorController = Controller(name, null, clips);
		o.AddComponent<AudioSource>().clip = Clips("LiftHum")[0];
		// The door pair comes from the caller, so each lift script gets its own value: one door
		// for Elevator and an array of two for Elevator2.
		Set(Add(o, script), door, ("mng", manager));
		return o;
	}

	GameObject Guard(int number, float y, float pointB, float pointA, float spawn){
		var o = Make("Guard" + number, spawn, y, typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource));
		// The Enemy tag lets FindGameObjectsWithTag find the guard while it is active.
		o.tag = "Enemy";
		Box(o, 0.5f, 1, false);
		o.GetComponent<Animator>().runtimeAnimatorController = Controller("Guard", null, Clip("Warn", 1, null, (1, "EndWarn")));
		// The patrol ends and the spawn point are empty objects of their own, so they stay put
		// while the guard moves.
		Set(o.AddComponent<GuardiaSc>(), ("pointA", Make("Guard" + number + " A", pointA, y).transform),
			("pointB", Make("Guard" + number + " B", pointB, y).transform), ("IPos", Make("Guard" + number + " spawn", spawn, y).transform), ("fx", guardFx));
		return o;
	}

	static AudioClip[] Clips(params string[] names){
		return names.Select(n => new AudioClip { name = n }).ToArray();
	}

	static AnimationClip Clip(string name, float length, Vector3? moveTo, params (float, string)[] events){
		return new AnimationClip { name = name, length = length, moveTo = moveTo, events = events };
	}

	static RuntimeAnimatorController Controller(string name, AnimationClip entry, params AnimationClip[] clips){
		return new RuntimeAnimatorController { name = name, entry = entry, animationClips = clips };
	}

	/// <summary>
	/// A misspelt name makes GetField return null and SetValue throw; private fields declared on a
	/// base class are not found either.
	/// </summary>
	static void Set(Component script, params (string field, object value)[] fields){
		foreach(var (field, value) in fields){
			script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
		}
	}
}
