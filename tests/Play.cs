// Plays the example's scene on the stand-in's loop, as the start does, for the tests.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	public static Scene Started(){
		var scene = new Scene();
		Press(KeyCode.E);
		return scene;
	}

	public static void Frames(int count, params KeyCode[] keys){
		for(int i = 0; i < count; i++){
			Engine.Step(Scene.Frame, keys);
		}
	}

	public static void Press(KeyCode key){
		Frames(1, key);
		Frames(1);
	}

	public static void Until(Func<bool> done, int most, params KeyCode[] keys){
		for(int i = 0; !done(); i++){
			Assert.True(i < most, $"not reached in {most} frames");
			Engine.Step(Scene.Frame, keys);
		}
	}

	public static float X(GameObject o){
		return o.transform.position.x;
	}

	public static float Y(GameObject o){
		return o.transform.position.y;
	}

	/// <summary>
	/// With the panel open, tunes the thief's wave to the target's.
	/// </summary>
	public static void Solve(Scene scene){
		Material target = scene.wave.GetComponent<Renderer>().material, wave = scene.hwave.GetComponent<Renderer>().material;
		Tune(KeyCode.RightArrow, () => wave.GetTextureScale("_MainTex").x == target.GetTextureScale("_MainTex").x);
		Tune(KeyCode.UpArrow, () => wave.GetTextureScale("_MainTex").y == target.GetTextureScale("_MainTex").y);
		Tune(KeyCode.D, () => wave.GetInt("_ScrollXSpeed") == target.GetInt("_ScrollXSpeed"));
	}

	static void Tune(KeyCode key, Func<bool> matched){
		for(int i = 0; !matched(); i++){
			Assert.True(i < 5, $"{key} never matches the target");
			Press(key);
		}
	}

	/// <summary>
	/// Walks left into the first lift and rides it up.
	/// </summary>
	public static void ToLevel2(Scene scene){
		Until(() => scene.Mngr.RLevel() == 2, 700, KeyCode.W, KeyCode.LeftArrow);
	}

	/// <summary>
	/// From the first lift, runs right into the second and rides it up.
	/// </summary>
	public static void ToLevel3(Scene scene){
		ToLevel2(scene);
		Until(() => scene.liftDoors[1].GetComponent<Animator>().fired.Count > 0, 400, KeyCode.W, KeyCode.RightArrow);
		Until(() => scene.Mngr.RLevel() == 3, 200);
	}

	/// <summary>
	/// On floor 3, solves the panel on the left, then rides the second lift to the roof.
	/// </summary>
	public static void ToLevel4(Scene scene){
		Until(() => X(scene.thief) < -1.3f, 200, KeyCode.W, KeyCode.LeftArrow);
		Press(KeyCode.E);
		Solve(scene);
		Press(KeyCode.E);
		Until(() => scene.liftDoors[2].GetComponent<Animator>().fired.Contains("Close3"), 200, KeyCode.W, KeyCode.RightArrow);
		Until(() => scene.Mngr.RLevel() == 4, 200);
	}

	/// <summary>
	/// On the roof, walks right through the prize and out of it.
	/// </summary>
	public static void Win(Scene scene){
		Until(() => scene.thief.GetComponent<Animator>().runtimeAnimatorController.name == "ThiefWin", 300, KeyCode.W, KeyCode.RightArrow);
	}
}
