/*
 * Each test plays a fresh Level. It steers the player with touches on screen regions and presses
 * of the controller's A and B buttons, then reads the results from the player, the enemies, the
 * map and the HUD. The tests share static state such as Settings, PlayerPrefs and TimeLimit. The
 * assembly attribute below turns off xUnit's parallel running for every test class in the
 * assembly.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Jobs 1 to 7: the player and the enemies, played from the example's level on the host's input.
public class PlayerTests {
	/// <summary>
	/// Positions and directions are compared within a distance of 0.01.
	/// </summary>
	static void near(Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void walkStepsOneSquareAfterAHeldTouchAndOnlyTurnsOtherwise() {
		Level level = new Level();
		level.play(0.1f);

		// The wall at (-1, 0, 0) only turns the player.
		level.touch("BottomLeft");
		// Held past 0.15 s, the touch would take a step, but the wall allows only the turn to -x.
		level.play(0.4f);
		level.release();
		level.play(0.5f);
		near(Vector3.zero, level.player.transform.position);
		near(new Vector3(-1, 0, 0), level.player.transform.forward);

		level.touch("TopLeft");
		level.play(0.2f);
		level.release();
		level.play(0.2f);
		// While moving, generalSpeed is 2, and 0.5 s later the player stands on the next square,
		// at z = 1.
		Assert.Equal(2, level.player.generalSpeed);
		Assert.True(level.player.moving);
		level.play(0.5f);
		near(new Vector3(0, 0, 1), level.player.transform.position);

		// A touch shorter than 0.15 s only turns.
		level.touch("TopRight");
		level.play(0.1f);
		level.release();
		level.play(0.5f);
		near(new Vector3(0, 0, 1), level.player.transform.position);
		near(new Vector3(1, 0, 0), level.player.transform.forward);
	}

	[Fact]
	public void aPlacesOneKegAPressUpToKegTotalAndSpendsTheKegLimit() {
		Level level = new Level();
		Settings.kegLimit = true;
		// With the limit on, each placed keg spends one of 4: the HUD reads 3, then 2, and a third
		// press finds kegTotal 2 reached and places nothing.
		level.player.kegLimit = 4;
		level.play(0.1f);
		level.player.kegTotal = 2;

		level.press(level.controller.buttonA, 0.3f);
		level.play(0.1f);
		Assert.Equal(1, level.map.tempDir.childCount);
		Transform keg = level.map.tempDir.GetChild(0);
		Assert.Equal("Keg", keg.tag);
		near(Vector3.zero, keg.position);
		Assert.Same(level.player, keg.GetComponent<ExplosionFire>().pc);
		Assert.Equal(1, keg.GetComponent<ExplosionFire>().fireLength);
		Assert.Equal("3", level.map.KegLimit.GetChild(1).GetComponent<Text>().text);
		Assert.Equal("IconScale", level.map.KegLimit.GetComponent<Animation>().playing);
		Assert.Equal(WrapMode.Loop, level.map.KegLimit.GetComponent<Animation>()["IconScale"].wrapMode);
		// The keg on the character's back is shown after one keg is placed and hidden once both of
		// kegTotal's kegs are out.
		Transform kegOnBack = level.player.renderObject.FindChild("Dwarf-Armature/Hips/Spine/Chest/Keg");
		Assert.True(kegOnBack.gameObject.activeSelf);

		level.press(level.controller.buttonA, 0.1f);
		level.play(0.1f);
		level.press(level.controller.buttonA, 0.1f);
		level.play(0.1f);
		Assert.Equal(2, level.map.tempDir.childCount);
		Assert.Equal("2", level.map.KegLimit.GetChild(1).GetComponent<Text>().text);
		Assert.False(kegOnBack.gameObject.activeSelf);
	}

	[Fact]
	public void bKicksTheKegAheadTheWayThePlayerFaces() {
		Level level = new Level();
		level.play(0.1f);
		level.press(level.controller.buttonA, 0.1f);
		ExplosionFire keg = level.map.tempDir.GetChild(0).GetComponent<ExplosionFire>();
		// The square is blocked by hand so the test can see the kick free it.
		Settings.blockSquare(keg.transform.position);
		level.touch("TopLeft");
		level.play(0.2f);
		level.release();
		level.play(0.6f);
		// A short BottomRight touch turns the player toward -z, facing the keg at the origin.
		level.touch("BottomRight");
		level.play(0.1f);
		level.release();

		level.press(level.controller.buttonB, 0.1f);
		Assert.True(keg.kicked);
		near(new Vector3(0, 0, -1), keg.kickDirection);
		Assert.True(Settings.checkIfSpaceEmpty(keg.transform.position));
	}

	[Fact]
	public void tokensRaiseTheirValueUpToTheCapOnceEachAndShowOnTheHud() {
		Level level = new Level();
		level.play(0.1f);
		// Three of each token are picked up; each value ends at 3, or at 5 for hp, the caps the
		// test expects.
		foreach (string token in new[] { "FlareToken", "LifeToken", "SpeedToken", "KegToken" }) {
			for (int i = 0; i < 3; i++) {
				level.put(token, Vector3.zero);
			}
		}
		level.put("Key", Vector3.zero);
		Collider gem = level.put("Gem", Vector3.zero);
		level.play(0.5f);

		Assert.Equal(3, level.player.flareSize);
		Assert.Equal(5, level.player.hp);
		Assert.Equal(3, level.player.speedTokens);
		Assert.Equal(3, level.player.kegTotal);
		Assert.Equal(1, level.player.keys);
		Assert.Equal(10, PlayerPrefs.GetInt("Gems"));
		Assert.Equal("Untagged", gem.tag);
		Assert.Equal(new[] { 5, 3, 3, 3 }, new[] { Settings.uic.hP, Settings.uic.speed, Settings.uic.kegs, Settings.uic.fire });
	}

	[Fact]
	public void fireHurtsOnceEveryThreeSecondsAndTheDeadPlayerGetsTheLoseMenu() {
		Level level = new Level();
		level.play(0.1f);
		// Fire on the neighbouring square does no harm, and hp is still 3.
		level.put("Fire", new Vector3(1, 0, 0));
		level.play(0.5f);
		Assert.Equal(3, level.player.hp);

		level.put("Fire", Vector3.zero);
		level.play(0.1f);
		Assert.Equal(2, level.player.hp);
		bool blinked = false;
		for (int i = 0; i < 10; i++) {
			level.play(0.1f);
			blinked |= !level.player.renderObject.gameObject.activeSelf;
		}
		Assert.True(blinked);
		Assert.Equal(2, level.player.hp);

		// By now the fire under the player has burned 6.1 s, and hits near 0, 3 and 6 s take hp
		// from 3 to 2, then 1, then 0.
		level.play(5);
		Assert.Equal(0, level.player.hp);
		Assert.Equal(2, level.player.state);
		Assert.Equal("Dying", level.player.renderObject.GetComponent<Animator>().playing);
		Assert.False(level.map.endMenu.gameObject.activeSelf);
		// The lose menu waits 2 s after death and offers Try Again only.
		level.play(2);
		Assert.True(level.map.endMenu.gameObject.activeSelf);
		Assert.False(level.map.endMenu.FindChild("Next Level").gameObject.activeSelf);
		Assert.False(level.map.endMenu.FindChild("Complete").gameObject.activeSelf);
		Assert.True(level.map.endMenu.FindChild("Try Again").gameObject.activeSelf);
		Assert.False(level.map.controller.gameObject.activeSelf);
		Assert.False(level.map.uiController.gameObject.activeSelf);
		Assert.Same(Settings.music[4], musicSource(level).clip);
	}

	internal static AudioSource musicSource(Level level) {
		// Reads PlayMusic's private field named music by reflection; if that field is renamed,
		// GetField returns null and this throws a NullReferenceException.
		return (AudioSource)typeof(PlayMusic).GetField("music", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(level.music);
	}

	[Fact]
	public void anEnemyInThePlayersColumnChargesWindsUpAndStrikes() {
		Level level = new Level();
		level.enemy.transform.position = new Vector3(0, 0, 3);
		// The enemy starts in the player's column at x = 0; by 1.2 s it charges and has moved
		// closer.
		level.play(1.2f);
		Assert.Equal(1, level.enemy.state);
		Assert.True(level.enemy.transform.position.z < 3);

		level.play(0.6f);
		Assert.Equal(4, level.enemy.state);
		Assert.Equal(3, level.player.hp);
		// Winding up in state 4 does no harm; the strike lands by 3.3 s, in state 7.
		level.play(1.5f);
		Assert.Equal(7, level.enemy.state);
		Assert.Equal(2, level.player.hp);
	}

	[Fact]
	public void anEnemyAtNoHpScoresAndIsDestroyedWithItsMeshTwoSecondsLater() {
		Level level = new Level();
		level.enemy.hp = 1;
		level.play(0.1f);
		Transform mesh = level.enemy.renderObject;
		level.put("Fire", level.enemy.transform.position);
		level.play(0.1f);
		Assert.Equal(100, Settings.score);
		// One enemy is still counted; in the next test, killing the boss too brings the count to
		// 0.
		Assert.Equal(1, Settings.enemies);
		Assert.Equal(2, level.enemy.state);

		level.play(2);
		// Destroyed objects convert to false, so both the enemy and its mesh are gone by 2.1 s.
		Assert.False(level.enemy);
		Assert.False(mesh);
	}

	[Fact]
	public void withNoEnemiesLeftTheWinMenuShows() {
		Level level = new Level();
		level.enemy.hp = 1;
		level.boss.hp = 1;
		level.play(0.1f);
		level.put("Fire", level.enemy.transform.position);
		level.put("Fire", level.boss.transform.position);
		// Player state 5 follows the last kill, and the win menu appears between 1.1 and 2.2 s.
		level.play(1);
		Assert.Equal(0, Settings.enemies);
		Assert.Equal(5, level.player.state);
		Assert.False(level.map.endMenu.gameObject.activeSelf);

		level.play(1.1f);
		Assert.True(level.map.endMenu.gameObject.activeSelf);
		foreach (string hidden in new[] { "Leave Area", "Try Again", "CharacterSelect" }) {
			Assert.False(level.map.endMenu.FindChild(hidden).gameObject.activeSelf);
		}
		Assert.True(level.map.endMenu.FindChild("Next Level").gameObject.activeSelf);
		Assert.False(level.map.controller.gameObject.activeSelf);
		Assert.Same(Settings.music[9], musicSource(level).clip);
	}
}
