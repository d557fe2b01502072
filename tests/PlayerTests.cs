/*
 * Checks the thief's controls: walking and running pace, the floor's left limit, hiding at two
 * covers, death on a guard's touch, and the win at the end of the full route. Each test plays
 * fixed frame counts and asserts position, collider, sprite, animator and audio records.
 */
using System.Linq;
using UnityEngine;
using Prisma;
using Prisma.Main;
using Xunit;
using static Play;

public class PlayerTests {
	[Fact]
	public void ArrowsWalkBothWaysWithinTheFloor(){
		var scene = Started();
		var sprite = scene.thief.GetComponent<SpriteRenderer>();
		Frames(100, KeyCode.RightArrow);
		Assert.Equal(-2.6f, X(scene.thief), 3);
		// The ring follows the thief's x exactly.
		Assert.Equal(X(scene.thief), X(scene.ring));
		Assert.False(sprite.flipX);
		Assert.Contains("Walking", scene.thief.GetComponent<Animator>().fired);
		Assert.Equal(new[] { "Walk" }, scene.ring.GetComponent<Animator>().fired.Distinct());

		Frames(300, KeyCode.LeftArrow);
		// Three hundred frames left end exactly at -4, the floor's left edge.
		Assert.Equal(-4, X(scene.thief));
		Assert.True(sprite.flipX);
	}

	[Fact]
	public void HoldingWRunsAtDoubleStepUntilReleased(){
		var scene = Started();
		var anim = scene.thief.GetComponent<Animator>();
		float x = X(scene.thief);
		Frames(50, KeyCode.W, KeyCode.RightArrow);
		Assert.True(anim.GetBool("Running"));
		// The first frame still walks (0.006) and the next 49 run at 0.012, a total of 0.594.
		Assert.Equal(x + 0.006f + 49 * 0.012f, X(scene.thief), 3);
		Assert.Contains("Run", scene.ring.GetComponent<Animator>().fired);

		x = X(scene.thief);
		Frames(50, KeyCode.RightArrow);
		Assert.False(anim.GetBool("Running"));
		// Releasing W works one frame late: 0.012 and then 49 × 0.006, a total of 0.306.
		Assert.Equal(x + 0.012f + 49 * 0.006f, X(scene.thief), 3);
	}

	[Fact]
	public void EHidesAtEitherCoverAndComesOutAgain(){
		var scene = Started();
		var box = scene.thief.GetComponent<BoxCollider2D>();
		var sprite = scene.thief.GetComponent<SpriteRenderer>();
		Frames(20, KeyCode.RightArrow);
		Press(KeyCode.E);
		Assert.False(box.enabled);
		Assert.True(scene.thief.GetComponent<Rigidbody2D>().isKinematic);
		// The hidden thief is tinted 0.5 red and sorted at 6.
		Assert.Equal((0.5f, 6), (sprite.color.r, sprite.sortingOrder));
		Frames(20, KeyCode.RightArrow);
		Assert.Equal(-3.08f, X(scene.thief), 3);

		Press(KeyCode.E);
		Assert.True(box.enabled);
		Assert.Equal((1f, 0), (sprite.color.r, sprite.sortingOrder));
		Frames(150, KeyCode.RightArrow);
		// E away from any cover leaves the collider on.
		Press(KeyCode.E);
		Assert.True(box.enabled);

		Until(() => X(scene.thief) > -0.8f, 200, KeyCode.W, KeyCode.RightArrow);
		Press(KeyCode.E);
		Assert.False(box.enabled);
		// The second cover sorts the thief at -6 instead of 6.
		Assert.Equal(-6, sprite.sortingOrder);
	}

	[Fact]
	public void AGuardTouchingTheThiefKillsHim(){
		var scene = Started();
		var player = scene.thief.GetComponent<Player>();
		// Walking right without hiding lets a guard reach him within 2500 frames.
		Until(player.RDead, 2500, KeyCode.RightArrow);
		Frames(1);
		Assert.True(scene.thief.GetComponent<Animator>().GetBool("Dead"));
		Assert.Equal("Death", scene.thief.GetComponent<AudioSource>().played.Last());
		Assert.True(scene.guards[0].GetComponent<Animator>().GetBool("Attack"));
		// With playeract off, input is ignored, so held arrows no longer move him.
		Assert.False(GameMngr.playeract);
		float x = X(scene.thief);
		Frames(50, KeyCode.RightArrow);
		Assert.Equal(x, X(scene.thief));
	}

	[Fact]
	public void LeavingThePrizeWinsAndStopsTheThief(){
		var scene = Started();
		ToLevel3(scene);
		ToLevel4(scene);
		Win(scene);
		Frames(200);
		Assert.False(scene.prize.activeSelf);
		// The thief plays exactly these two sounds, in this order.
		Assert.Equal(new[] { "PrismaGone", "WindowBreak" }, scene.thief.GetComponent<AudioSource>().played);
		Assert.Equal("VictoryMusic", scene.mainCamera.GetComponent<AudioSource>().clip.name);
		Assert.True(scene.mainCamera.GetComponent<AudioSource>().isPlaying);
		float x = X(scene.thief), guard = X(scene.guards[2]);
		Frames(50, KeyCode.RightArrow);
		// Both the thief and the roof guard stay frozen after the win.
		Assert.Equal((x, guard), (X(scene.thief), X(scene.guards[2])));
		Frames(30);
		// Thirty frames later the canvas fires Credits, and nothing else.
		Assert.Equal(new[] { "Credits" }, scene.canvas.GetComponent<Animator>().fired);
	}
}
