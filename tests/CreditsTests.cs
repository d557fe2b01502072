/*
 * Plays to a win on the top floor, then waits for the thief's death, expecting the canvas's
 * Credits trigger, the Dead flag and Death as the last sound.
 */
using System.Linq;
using UnityEngine;
using Prisma.Main;
using Xunit;
using static Play;

public class CreditsTests {
	[Fact]
	public void TheCreditsEndTheThiefsRunThroughDeath(){
		var scene = Started();
		ToLevel3(scene);
		ToLevel4(scene);
		Win(scene);
		Until(() => scene.thief.GetComponent<Player>().RDead(), 600);
		Assert.Contains("Credits", scene.canvas.GetComponent<Animator>().fired);
		Assert.True(scene.thief.GetComponent<Animator>().GetBool("Dead"));
		Assert.Equal("Death", scene.thief.GetComponent<AudioSource>().played.Last());
	}
}
