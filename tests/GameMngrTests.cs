/*
 * Checks the game manager in three ways. It checks the idle start before E, and the camera
 * following the thief past a dead zone and easing to the level's height. It also checks that E
 * during a guard's attack resets the level, guards, thief and lifts to the start.
 */
using UnityEngine;
using Prisma.Main;
using Xunit;
using static Play;

public class GameMngrTests {
	[Fact]
	public void StartsOnLevelOneAndHoldsStillUntilEStartsTheGame(){
		var scene = new Scene();
		Frames(50);
		var ambient = scene.mainCamera.GetComponent<AudioSource>();
		var wave = scene.hwave.GetComponent<Renderer>().material;
		Assert.Equal(1, scene.Mngr.RLevel());
		Assert.True(ambient.isPlaying);
		Assert.Equal("Ambient1", ambient.clip.name);
		Assert.NotNull(wave.GetTexture("_MainTex"));
		// Before E, the first guard stays at its spawn x of 1.8.
		Assert.Equal(1.8f, X(scene.guards[0]));
		Assert.Equal(0, X(scene.mainCamera));
		Assert.Empty(scene.menu.GetComponent<Animator>().fired);

		Press(KeyCode.E);
		Frames(50);
		Assert.Equal(new[] { "Ready" }, scene.menu.GetComponent<Animator>().fired);
		Assert.True(X(scene.guards[0]) > 2.5f);
		Assert.True(X(scene.mainCamera) < -0.5f);
	}

	[Fact]
	public void CameraFollowsTheThiefPastItsDeadZoneAndEasesToTheLevel(){
		var scene = Started();
		Frames(300);
		var camera = scene.mainCamera.transform.position;
		Assert.Equal(X(scene.thief) + 1, camera.x, 1);
		// 2.25 is floors[0], which is 1, plus 1.25.
		Assert.Equal(2.25f, camera.y, 1);
		Assert.Equal(-3.2f, camera.z, 1);
	}

	[Fact]
	public void CameraHoldsStillInsideItsDeadZone(){
		var scene = Started();
		Frames(300);
		float x = X(scene.mainCamera);
		Frames(100, KeyCode.RightArrow);
		Frames(50, KeyCode.LeftArrow);
		Assert.Equal(-2.9f, X(scene.thief), 2);
		Assert.Equal(x, X(scene.mainCamera));
	}

	[Fact]
	public void EWhileAGuardAttacksRestoresTheRun(){
		var scene = Started();
		ToLevel3(scene);
		Until(() => scene.thief.GetComponent<Player>().RDead(), 600, KeyCode.RightArrow);
		var guard = scene.guards[2].GetComponent<GuardiaSc>();
		Frames(1);
		Assert.True(guard.attack);

		Press(KeyCode.E);
		Assert.Equal(1, scene.Mngr.RLevel());
		// These are the three guards' spawn x values from Scene.
		Assert.Equal(new[] { 1.8f, 3, 3.4f }, System.Array.ConvertAll(scene.guards, X));
		Frames(60);
		Assert.False(scene.thief.GetComponent<Player>().RDead());
		// This is the thief's start from Scene: x -3.2 on floors[0].
		Assert.Equal((-3.2f, 1f), (X(scene.thief), Y(scene.thief)));
		Assert.Equal((Scene.floors[0], Scene.floors[1]), (Y(scene.lifts[0]), Y(scene.lifts[1])));

		Frames(200);
		float x = X(scene.guards[2]);
		Frames(10);
		Assert.False(guard.endwarn);
		// 0.2 over ten 0.02 s frames means the third guard walks at 1 unit a second, no longer
		// chasing.
		Assert.Equal(x + 0.2f, X(scene.guards[2]), 3);
		Frames(300);
		Assert.False(scene.thief.GetComponent<Player>().RDead());
	}
}
