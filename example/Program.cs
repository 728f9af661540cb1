// The start: builds the level scene and plays it with scripted input, printing what the game did.
using System;
using UnityEngine;

public static class Program {
	static Level level;
	/// <summary>
	/// Seconds reported so far; press plays frames without reporting, so Main adds its 0.1 s by
	/// hand.
	/// </summary>
	static float time;

	public static void Main() {
		level = new Level();
		// As placed in the scene: the enemy up the player's column, tokens on the way.
		level.enemy.transform.position = new Vector3(0, 0, 4);
		level.enemy.hp = 1;
		level.put("FlareToken", new Vector3(0, 0, 1));
		level.put("Gem", new Vector3(1, 0, 1));
		report("start");

		level.touch("TopLeft");
		play(0.2f, "joystick up");
		level.release();
		play(0.8f, "walked");
		level.press(level.controller.buttonA, 0.1f);
		time += 0.1f;
		play(0.4f, "A: keg placed");
		level.press(level.controller.buttonB, 0.1f);
		time += 0.1f;
		play(0.4f, "B: keg kicked");
		level.touch("TopRight");
		play(0.2f, "joystick right");
		level.release();
		// Three seconds, reported each second; only the last line is labelled.
		for (int i = 0; i < 3; i++) {
			play(1, i == 2 ? "the enemy struck" : "");
		}
		// Placed at the enemy's exact current position, so play sends the contact at once.
		Collider fire = level.put("Fire", level.enemy.transform.position);
		play(1, "fire on the enemy's square");
		// play's truthiness check skips the destroyed collider from the next frame on.
		UnityEngine.Object.Destroy(fire.gameObject);
		play(1, "fire out");
		play(1, "");
	}

	static void play(float seconds, string what) {
		level.play(seconds);
		time += seconds;
		report(what);
	}

	static void report(string what) {
		UIController hud = Settings.uic;
		// The end-menu and label notes appear only when they apply.
		Console.WriteLine("{0,5:F1} s  player {1} facing {2}  hp {3}  kegs out {4}  enemies {5}  score {6}  gems {7}  HUD hp {8} speed {9} kegs {10} fire {11}{12}{13}",
			time, Level.square(level.player), level.player.transform.forward, level.player.hp, level.map.tempDir.childCount,
			Settings.enemies, Settings.score, PlayerPrefs.GetInt("Gems"), hud.hP, hud.speed, hud.kegs, hud.fire,
			level.map.endMenu.gameObject.activeSelf ? "  end menu shown" : "", what == "" ? "" : "  <- " + what);
	}
}
