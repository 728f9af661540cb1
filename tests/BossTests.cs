/*
 * Each test builds a fresh Level, advances it with play(seconds), and drives it by placing tagged
 * objects with put and holding screen regions with touch and release. The checks then read
 * components and static state such as Settings and CinematicControl. Play time adds up across
 * calls, so each check depends on the total played so far and on what earlier steps left behind.
 */
using UnityEngine;
using Xunit;

// Jobs 9, 10 and 12: the boss door, the boss meter, camera recordings and character animation.
public class BossTests {
	/// <summary>
	/// Absolute tolerance of 0.05, for scales, positions and quaternion components that move frame
	/// by frame.
	/// </summary>
	static void near(float expected, float actual) {
		Assert.True(System.Math.Abs(expected - actual) < 0.05f, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void theButtonOpensTheDoorThenPlaysTheCutsceneThenGivesControlBack() {
		Level level = new Level();
		level.put("Key", Vector3.zero);
		level.play(0.1f);
		// Before the door opens this square counts as occupied; during the cutscene it is expected
		// to be empty.
		Assert.False(Settings.checkIfSpaceEmpty(new Vector3(0, 0, -2)));
		// BottomRight faces the player toward -z, the door's side, as the kick test shows; the key
		// picked up above is expected to be used up once the door opens.
		level.touch("BottomRight");
		level.play(0.2f);
		level.release();
		level.play(0.5f);

		Assert.Equal(0, level.player.keys);
		Assert.Equal("Door_Open", level.door.animationObject.GetComponent<Animation>().playing);
		Assert.False(level.player.enabled);
		Assert.False(Settings.cinematicCamera.gameObject.activeInHierarchy);

		// At 2.8 s played the cutscene runs, and the boss stays inactive while its render object
		// plays appair00 from the door's start position.
		level.play(2);
		Assert.True(Settings.cinematicCamera.gameObject.activeInHierarchy);
		Assert.False(Settings.mainCamera.gameObject.activeInHierarchy);
		Assert.False(Settings.gui.gameObject.activeSelf);
		Assert.True(Settings.cinematicCamera.GetComponent<CinematicBars>().cinematicOn);
		Assert.True(Settings.cinematicCamera.GetComponent<FadeScreen>().enabled);
		Assert.False(level.boss.gameObject.activeSelf);
		Animation bossAnimation = level.boss.renderObject.GetComponent<Animation>();
		Assert.Equal("appair00", bossAnimation.playing);
		Assert.Equal(0.5f, bossAnimation["appair00"].speed);
		Assert.Equal(level.door.startPosition, level.boss.renderObject.position);
		Assert.True(Settings.checkIfSpaceEmpty(new Vector3(0, 0, -2)));
		Assert.Equal(24, level.cinematicCamera.cameraAnimationID);
		Assert.False(level.cinematicCamera.loop);

		// Played time is 14.3 s here and 14.9 s after the next step, so control must come back
		// within that window.
		level.play(11.5f);
		Assert.False(level.player.enabled);
		level.play(0.6f);
		Assert.True(level.player.enabled);
		Assert.True(level.boss.gameObject.activeSelf);
		Assert.True(Settings.mainCamera.gameObject.activeInHierarchy);
		Assert.False(Settings.cinematicCamera.gameObject.activeInHierarchy);
		Assert.True(Settings.gui.gameObject.activeSelf);

		// The boss meter, shown since the cutscene, follows the boss's hp and hides at 0.
		Transform bar = level.bossControl.healthBar;
		Assert.True(bar.parent.gameObject.activeSelf);
		near(1, bar.localScale.x);
		// Fire covers z = -4 to -1; a bar at 2/3 after 0.1 s fits one hit taken if the full hp is
		// 3.
		for (int z = -4; z < 0; z++) {
			level.put("Fire", new Vector3(0, 0, z));
		}
		level.play(0.1f);
		near(2f / 3, bar.localScale.x);
		level.play(6.1f);
		Assert.Equal(0, level.boss.hp);
		Assert.False(bar.parent.gameObject.activeSelf);
	}

	[Fact]
	public void aBossWithPlaceKegAutoPlacesABossKegEveryTwoSecondsNearThePlayer() {
		Level level = new Level();
		level.boss.placeKegAuto = true;
		level.boss.agroDistance = 10;
		level.boss.kegTotal = 3;
		// 1.9 s is just short of the first two-second mark and 2.1 s is just past it; 4.1 s then
		// passes the second mark.
		level.play(1.9f);
		Assert.Equal(0, level.map.tempDir.childCount);
		level.play(0.2f);
		Assert.Equal(1, level.map.tempDir.childCount);
		Assert.True(level.map.tempDir.GetChild(0).GetComponent<ExplosionFire>().bossKeg);
		level.play(2);
		Assert.Equal(2, level.map.tempDir.childCount);
	}

	[Fact]
	public void aRecordingMovesTheRootAndParentBetweenRecordsAndLoopsOrStops() {
		Level level = new Level();
		level.cinematicCamera.playOnStart = true;
		level.cinematicCamera.gameObject.SetActive(true);
		level.play(3);
		Transform parent = level.cinematicCamera.transform.parent;
		// The records are at 0, 4 and 8 s: x goes 0, 4, 8 and the root turns 10 degrees a second.
		near(3, parent.parent.position.x);
		// Single components are compared: Euler(0, 30, 0).y is sin 15°, about 0.259, the turn
		// after 3 s at 10 degrees a second.
		near(Quaternion.Euler(new Vector3(0, 30, 0)).y, parent.parent.rotation.y);
		near(Quaternion.Euler(new Vector3(30, 0, 0)).x, parent.localRotation.x);
		Assert.Equal(0, CinematicControl.state);

		// fadeIn is set by hand so the test can see it cleared once the state reaches 2 by 6.5 s.
		FadeScreen.fadeIn = true;
		level.play(3.5f);
		Assert.Equal(2, CinematicControl.state);
		Assert.False(FadeScreen.fadeIn);
		// 9.5 s played is past the last record at 8 s, so an x under 3 means the recording started
		// again.
		level.play(3);
		Assert.True(parent.parent.position.x < 3, "a looping recording starts again");

		level.cinematicCamera.loop = false;
		level.play(8);
		near(8, parent.parent.position.x);
		level.play(1);
		near(8, parent.parent.position.x);
	}

	[Fact]
	public void aRecordingWaitsForPlayWhenNotPlayedOnStart() {
		Level level = new Level();
		level.cinematicCamera.gameObject.SetActive(true);
		level.play(1);
		Transform root = level.cinematicCamera.transform.parent.parent;
		Assert.Equal(Vector3.zero, root.position);
		// play(0) starts from the first record, so 3 s later x is 3, as in the previous test.
		level.cinematicCamera.play(0);
		level.play(3);
		near(3, root.position.x);
	}

	[Fact]
	public void anAnimatorGetsSpeedWhileWalkingDyingAndIdleFight() {
		Level level = new Level();
		// The next test, which leaves this line out, reads a legacy Animation from the enemy
		// instead of an Animator.
		Settings.enemyCharacters = Settings.characters;
		level.enemy.transform.position = new Vector3(0, 0, 2);
		level.play(0.1f);
		Animator player = level.player.renderObject.GetComponent<Animator>();
		Assert.Equal(0, player.GetFloat("Speed"));
		level.touch("TopLeft");
		level.play(0.3f);
		Assert.Equal(1, player.GetFloat("Speed"));
		Assert.Equal(1, player.speed);
		level.release();

		Animator enemy = level.enemy.renderObject.GetComponent<Animator>();
		level.play(1);
		Assert.Equal(4, level.enemy.state);
		Assert.Equal(1, enemy.GetFloat("Idle-Fight"));

		level.player.GetComponent<AnimationControl>().PlayAnim("Dying", 1);
		Assert.Equal("Dying", player.playing);
		level.player.state = 2;
		level.play(0.02f);
		Assert.Equal(level.player.GetComponent<AnimationControl>().speed, player.GetFloat("Dying"));
	}

	[Fact]
	public void legacyClipsOfTheAnimationListCrossFadeByState() {
		Level level = new Level();
		level.enemy.transform.position = new Vector3(0, 0, 2);
		level.play(0.3f);
		Animation clips = level.enemy.renderObject.GetComponent<Animation>();
		Assert.Equal("walk", clips.playing);
		Assert.Equal(0, clips["walk"].layer);
		level.play(0.8f);
		Assert.Equal("attack", clips.playing);
		Assert.Equal(1, clips["attack"].layer);
		Assert.Equal(WrapMode.Loop, clips["attack"].wrapMode);
		level.play(1.5f);
		Assert.Equal(7, level.enemy.state);
		Assert.Equal("idle", clips.playing);
		Assert.False(clips.IsPlaying("attack"), "the combat loop stops with the idle cross-fade");

		// The second argument is 1, yet the die clip is expected to run at speed 2.
		level.enemy.GetComponent<AnimationControl>().PlayAnim("die", 1);
		Assert.Equal("die", clips.playing);
		Assert.Equal(1, clips["die"].layer);
		Assert.Equal(2, clips["die"].speed);
	}
}
