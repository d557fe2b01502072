/*
 * Checks the wave-tuning panel. Near a panel, E opens and closes it, and the arrows and D/S step
 * the tuned wave's texture scale and scroll speed through 0 to 4. Closing it with all three values
 * equal to the target wave's opens that floor's door.
 */
using System;
using System.Reflection;
using UnityEngine;
using Prisma;
using Prisma.Main;
using Xunit;
using static Play;

public class PadTests {
	/// <summary>
	/// Returns the tunable wave's material, whose _MainTex scale x and y and _ScrollXSpeed are the
	/// tuned values.
	/// </summary>
	static Material Wave(Scene scene){
		return scene.hwave.GetComponent<Renderer>().material;
	}

	/// <summary>
	/// Runs right past -1.5, where E reaches the first panel, then waits one frame with no keys
	/// held.
	/// </summary>
	static Scene AtFirstPanel(){
		var scene = Started();
		Until(() => X(scene.thief) > -1.5f, 200, KeyCode.W, KeyCode.RightArrow);
		Frames(1);
		return scene;
	}

	[Fact]
	public void APanelOpensForTuningAndClosingItMatchedOpensTheFloorsDoor(){
		var scene = Started();
		// At the start position the panel is out of reach, so E leaves it closed.
		Press(KeyCode.E);
		Assert.False(Pad.padact);

		Until(() => X(scene.thief) > -1.5f, 200, KeyCode.W, KeyCode.RightArrow);
		Press(KeyCode.E);
		Assert.True(Pad.padact);
		// Exactly one manager sound is expected, and its name starts with PadOpen.
		Assert.StartsWith("PadOpen", Assert.Single(scene.manager.GetComponent<AudioSource>().played));
		var scale = Wave(scene).GetTextureScale("_MainTex");
		Press(KeyCode.RightArrow);
		Assert.NotEqual(scale.x, Wave(scene).GetTextureScale("_MainTex").x);
		Solve(scene);
		// One extra step right breaks the match, so closing the panel must not open the door.
		Press(KeyCode.RightArrow);
		Press(KeyCode.E);
		Assert.False(Pad.padact);
		Assert.Empty(scene.doors[0].GetComponent<Animator>().fired);

		Press(KeyCode.E);
		// Values wrap, so a step left undoes the step right and restores the match.
		Press(KeyCode.LeftArrow);
		Press(KeyCode.E);
		Assert.False(Pad.padact);
		Assert.Contains("Open", scene.doors[0].GetComponent<Animator>().fired);
		Assert.Contains("DoorSlide", scene.doors[0].GetComponent<AudioSource>().played);

		// The second floor's panel sits past -2.2 and opens doors[1] with Open2.
		ToLevel2(scene);
		Until(() => X(scene.thief) > -2.2f, 200, KeyCode.W, KeyCode.RightArrow);
		Press(KeyCode.E);
		Solve(scene);
		Press(KeyCode.E);
		Assert.False(Pad.padact);
		Assert.Contains("Open2", scene.doors[1].GetComponent<Animator>().fired);
	}

	[Fact]
	public void PadValuesWrapZeroToFourBothWaysOnEveryKey(){
		var scene = AtFirstPanel();
		Press(KeyCode.E);
		// Each entry pairs a key with the step it should make and a reader for the value it
		// changes.
		var keys = new (KeyCode key, int step, Func<float> value)[] {
			(KeyCode.RightArrow, 1, () => Wave(scene).GetTextureScale("_MainTex").x),
			(KeyCode.LeftArrow, -1, () => Wave(scene).GetTextureScale("_MainTex").x),
			(KeyCode.UpArrow, 1, () => Wave(scene).GetTextureScale("_MainTex").y),
			(KeyCode.DownArrow, -1, () => Wave(scene).GetTextureScale("_MainTex").y),
			(KeyCode.D, 1, () => Wave(scene).GetInt("_ScrollXSpeed")),
			(KeyCode.S, -1, () => Wave(scene).GetInt("_ScrollXSpeed"))
		};
		foreach(var (key, step, value) in keys){
			for(int i = 0; i < 5; i++){
				float before = value();
				Press(key);
				// Five presses cover a full cycle. For example, 4 + 1 gives (4 + 1 + 5) % 5 = 0,
				// and 0 - 1 gives 4.
				Assert.Equal((before + step + 5) % 5, value());
			}
		}
	}

	[Fact]
	public void ArrowsStepOncePerPressWhileThePadIsOpenAndRepeatWhileClosed(){
		var scene = AtFirstPanel();
		Press(KeyCode.E);
		float scale = Wave(scene).GetTextureScale("_MainTex").x, x = X(scene.thief);
		// Holding right for ten frames steps the value only once, and the thief stays put while
		// the pad is open.
		Frames(10, KeyCode.RightArrow);
		Assert.Equal((scale + 1) % 5, Wave(scene).GetTextureScale("_MainTex").x);
		Assert.Equal(x, X(scene.thief));
		// Unity calls OnGUI more than once a frame; a second pass must not step the value again.
		Frames(1);
		// The idle frame before this makes the held frame a fresh press, so the extra OnGUI call
		// is the only thing that could add a second step.
		Frames(1, KeyCode.RightArrow);
		typeof(GameMngr).GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scene.Mngr, null);
		Frames(1);
		Assert.Equal((scale + 2) % 5, Wave(scene).GetTextureScale("_MainTex").x);

		// Once the panel is closed, holding right walks the thief 0.006 a frame and leaves the
		// wave alone.
		Press(KeyCode.E);
		Frames(10, KeyCode.RightArrow);
		Assert.Equal((scale + 2) % 5, Wave(scene).GetTextureScale("_MainTex").x);
		Assert.Equal(x + 0.06f, X(scene.thief), 3);
	}
}
