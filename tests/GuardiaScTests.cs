/*
 * Drives a fresh scene frame by frame and checks one guard's patrol, its reaction to a noise, and
 * its silence while a camera alarm runs. Each test reads the guard's target, warn, endwarn and
 * checking fields as the run advances, and asserts positions, sound clips and animator triggers.
 */
using UnityEngine;
using Prisma;
using Prisma.Main;
using Xunit;
using static Play;

public class GuardiaScTests {
	[Fact]
	public void AGuardPatrolsTowardItsTargetFromEitherSideAndSwapsPoints(){
		var scene = Started();
		var guard = scene.guards[0].GetComponent<GuardiaSc>();
		for(int leg = 0; leg < 2; leg++){
			var goal = guard.target;
			// way is the sign of the gap to the target. Ten frames should move the guard 0.2 that
			// way (0.02 a frame); for a guard at 1 heading to -2, way is -1 and the expected x is
			// 0.8.
			float x = X(scene.guards[0]), way = System.Math.Sign(goal.position.x - x);
			Frames(10);
			Assert.Equal(x + way * 0.2f, X(scene.guards[0]), 3);
			// The sprite is expected to be flipped only while heading right.
			Assert.Equal(way > 0, scene.guards[0].GetComponent<SpriteRenderer>().flipX);
			// A changed target marks the point swap, and the guard must then be within 0.1 of the
			// old goal.
			Until(() => guard.target != goal, 300);
			Assert.InRange(X(scene.guards[0]) - goal.position.x, -0.1f, 0.1f);
		}
	}

	[Fact]
	public void AGuardHearsTheThiefChasesAndLooksAroundForHimHidden(){
		var scene = Started();
		var guard = scene.guards[0].GetComponent<GuardiaSc>();
		var sound = scene.guards[0].GetComponent<AudioSource>();
		// Runs right to the second cover and presses E there, which hides the thief.
		Until(() => X(scene.thief) > -0.8f, 300, KeyCode.W, KeyCode.RightArrow);
		Press(KeyCode.E);
		Until(() => guard.warn, 1500);
		Assert.Equal("Huh", sound.clip.name);
		Assert.Contains("Warn", scene.guards[0].GetComponent<Animator>().fired);

		Until(() => guard.endwarn, 100);
		Assert.Equal("Chase", sound.clip.name);
		Assert.True(sound.loop);
		float x = X(scene.guards[0]);
		Frames(5);
		// While chasing, the guard moves left 0.04 a frame, twice its patrol pace.
		Assert.Equal(x - 0.2f, X(scene.guards[0]), 3);

		Until(() => guard.checking, 100);
		Until(() => !guard.checking, 100);
		Assert.False(guard.endwarn);
		Assert.False(sound.isPlaying);
		Assert.False(scene.thief.GetComponent<Player>().RDead());
		x = X(scene.guards[0]);
		Frames(5);
		// After the search, the guard is back to 0.02 a frame, heading right.
		Assert.Equal(x + 0.1f, X(scene.guards[0]), 3);
	}

	[Fact]
	public void ANoiseIsNotHeardDuringAnAlarm(){
		var scene = Started();
		var guard = scene.guards[0].GetComponent<GuardiaSc>();
		var camera = scene.cameras[0].GetComponent<CameraSc>();
		Until(() => X(scene.thief) > -0.6f, 300, KeyCode.W, KeyCode.RightArrow);
		// The guard closes to within 1.2 of the thief; by then the camera alarm is on and the
		// guard has not warned.
		Until(() => X(scene.guards[0]) < X(scene.thief) + 1.2f, 300);
		Assert.True(camera.RAlarm());
		Assert.False(guard.warn);

		// The warning comes only after the alarm has ended.
		Until(() => guard.warn, 600);
		Assert.False(camera.RAlarm());
	}
}
