/*
 * Raises the alarm with the first camera and checks that the second camera shares it. After the
 * move to level two, it expects each camera's sound to have run alarm start, loop and hum, and to
 * end at pitch 0.5 with no alarm.
 */
using System.Linq;
using UnityEngine;
using Prisma;
using Xunit;
using static Play;

public class CameraScTests {
	[Fact]
	public void ACameraRaisesAFiveSecondAlarmThatTheSecondCameraDoesNotRaiseAgain(){
		var scene = Started();
		Until(() => scene.cameras[0].GetComponent<CameraSc>().RAlarm(), 200, KeyCode.RightArrow);
		Assert.True(scene.cameras[1].GetComponent<CameraSc>().RAlarm());
		float x = X(scene.guards[0]);
		Frames(5);
		// 0.2 over five 0.02 s frames is 2 units a second; the later 0.1 for the second guard is
		// half that.
		Assert.Equal(0.2f, System.Math.Abs(X(scene.guards[0]) - x), 3);

		ToLevel2(scene);
		Frames(100);
		foreach(var camera in scene.cameras){
			var sound = camera.GetComponent<AudioSource>();
			Assert.Equal(new[] { "AlarmStart", "AlarmLoop", "CameraHum" }, sound.played.Skip(1));
			Assert.Equal((0.5f, false), (sound.pitch, camera.GetComponent<CameraSc>().RAlarm()));
		}
		x = X(scene.guards[1]);
		Frames(5);
		Assert.Equal(0.1f, System.Math.Abs(X(scene.guards[1]) - x), 3);
	}
}
