/*
 * Rides both lifts, checking positions against Scene.floors, each level's ambient clip and the
 * first lift door's Close trigger. On level three, riding the second lift again leaves both the
 * level and that lift where they were.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ElevatorTests {
	[Fact]
	public void TheFirstLiftClosesItsDoorAndRidesUpToLevelTwo(){
		var scene = Started();
		ToLevel2(scene);
		Assert.Equal(new[] { "Close" }, scene.liftDoors[0].GetComponent<Animator>().fired);
		Assert.Equal((Scene.floors[1], Scene.floors[1]), (Y(scene.thief), Y(scene.lifts[0])));
		Assert.Equal("Ambient2", scene.mainCamera.GetComponent<AudioSource>().clip.name);
		Frames(300);
		// 5.35 is floors[1], 4.1, plus the 1.25 that Scene gives as the gap to GameMngr's camera
		// height.
		Assert.Equal(5.35f, Y(scene.mainCamera), 1);
	}

	[Fact]
	public void TheSecondLiftRidesOnLevelTwoAndOnLevelThreeOnlyOnceTheRoofIsUnlocked(){
		var scene = Started();
		ToLevel3(scene);
		Assert.Equal(Scene.floors[2], Y(scene.thief));
		Assert.Equal("Ambient3", scene.mainCamera.GetComponent<AudioSource>().clip.name);

		Until(() => X(scene.thief) < -0.1f, 50, KeyCode.LeftArrow);
		Until(() => X(scene.thief) > 0, 50, KeyCode.RightArrow);
		Frames(150);
		Assert.Equal(3, scene.Mngr.RLevel());
		Assert.Equal(Scene.floors[2], Y(scene.lifts[1]));

		ToLevel4(scene);
		Assert.Contains("Open3", scene.doors[2].GetComponent<Animator>().fired);
		Assert.Equal(Scene.floors[3], Y(scene.thief));
		Assert.False(scene.mainCamera.GetComponent<AudioSource>().isPlaying);
	}
}
