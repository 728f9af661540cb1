/*
 * The tests build a Level and reach a menu state through play or by calling a window's handler
 * directly. They then check which objects are active, what PlayerPrefs hold and which level name
 * Application records as loaded. The answer helper runs one pause-menu choice through its
 * confirmation box.
 */
using UnityEngine;
using Xunit;

// Jobs 8, 13, 14 and 15: time up, the pause menu, music, the purchase-world dialogue and the shop.
// A UI button's click is a call of its handler.
public class MenuTests {
	[Fact]
	public void timeUpShowsTheBuyTimeWindowAndGemsBuyThirtySeconds() {
		Level level = new Level();
		TimeLimit.timeLimit = 1;
		// With a limit of 1 s, 1.1 s of play runs out the time.
		level.play(1.1f);
		Assert.False(level.map.controller.gameObject.activeSelf);
		Assert.False(level.map.uiController.gameObject.activeSelf);
		Assert.True(level.buyTime.gameObject.activeSelf);

		// Too few gems: the shop opens instead.
		level.buyTime.continueEndGame();
		Assert.True(level.shop.gameObject.activeSelf);
		level.shop.closeWindow();
		level.buyTime.purchaseGems();
		Assert.True(level.shop.gameObject.activeSelf);
		level.shop.closeWindow();

		// If each gem adds 10, as one gem does in PlayerTests, six gems make 60, so ending at 10
		// means the thirty seconds cost 50.
		for (int i = 0; i < 6; i++) {
			level.put("Gem", Vector3.zero);
		}
		level.play(0.1f);
		level.buyTime.continueEndGame();
		Assert.Equal(10, PlayerPrefs.GetInt("Gems"));
		// delta, about 1.2 s, drops by 30 to about -28.8, which is under 1 - 28 = -27.
		Assert.True(TimeLimit.delta < TimeLimit.timeLimit - 28);
		Assert.True(level.map.controller.gameObject.activeSelf);
		Assert.False(level.buyTime.gameObject.activeSelf);
	}

	[Fact]
	public void notThanksKeepsTheBestScoreAndShowsTheEndMenuWithThePlayerStopped() {
		Level level = new Level();
		level.enemy.hp = 1;
		TimeLimit.timeLimit = 1;
		level.play(0.1f);
		level.put("Fire", level.enemy.transform.position);
		level.play(1);

		level.buyTime.notThanks();
		// The enemy with 1 hp dies in the fire, and its 100 points are kept as Score0.
		Assert.Equal(100, PlayerPrefs.GetInt("Score0"));
		Assert.True(level.map.endMenu.gameObject.activeSelf);
		Assert.False(level.map.endMenu.FindChild("Try Again").gameObject.activeSelf);
		Assert.True(level.map.endMenu.FindChild("Next Level").gameObject.activeSelf);
		Assert.False(level.player.enabled);
		Assert.False(level.buyTime.gameObject.activeSelf);
	}

	static void answer(Level level, System.Action open, bool yes) {
		level.pauseMenu.gameObject.SetActive(true);
		Time.timeScale = 0;
		open();
		// Each opening plays a click sound object; this one is destroyed so that the next answer's
		// Find cannot return it.
		GameObject click = GameObject.Find("Sound0");
		Assert.NotNull(click);
		Object.Destroy(click);
		Transform box = Settings.gui.FindChild("MessageBox");
		Assert.False(level.pauseMenu.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(Vector2.zero, box.GetComponent<RectTransform>().sizeDelta);
		if (yes) {
			box.GetComponent<MessageBox>().yes();
		} else {
			box.GetComponent<MessageBox>().no();
		}
		// A destroyed object converts to false, so this checks that yes or no destroyed the box.
		Assert.False(box);
		level.play(0.02f);
	}

	[Fact]
	public void pauseMenuChoicesAskFirstThenLoadTheirLevel() {
		Level level = new Level();
		level.play(0.1f);
		(System.Action open, string loads)[] choices = {
			(level.pauseMenu.leaveArea, "OverWorld"), (level.pauseMenu.changeCharacter, "CharacterSelect"),
			(level.pauseMenu.quit, "StartMenu"), (level.pauseMenu.restart, "OverWorld") };
		foreach (var choice in choices) {
			Application.loadedLevelName = null;
			answer(level, choice.open, true);
			Assert.Equal(choice.loads, Application.loadedLevelName);
			Assert.Equal(1, Time.timeScale);
		}
		// With 2 lives saved, restart loads World rather than OverWorld.
		PlayerPrefs.SetInt("lives", 2);
		answer(level, level.pauseMenu.restart, true);
		Assert.Equal("World", Application.loadedLevelName);

		Application.loadedLevelName = null;
		level.map.controller.gameObject.SetActive(false);
		// Answering no loads nothing, closes the pause menu, and brings back both its first child
		// and the controller.
		answer(level, level.pauseMenu.quit, false);
		Assert.Null(Application.loadedLevelName);
		Assert.False(level.pauseMenu.gameObject.activeSelf);
		Assert.True(level.pauseMenu.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(level.map.controller.gameObject.activeSelf);
	}

	[Fact]
	public void musicLoopsTheSongAtTheSavedVolumeAndChangesOnlyToAnotherSong() {
		Level level = new Level();
		level.play(0.1f);
		AudioSource music = PlayerTests.musicSource(level);
		Assert.Same(Settings.music[0], music.clip);
		Assert.True(music.loop);
		Assert.Equal(0.5f, music.volume);
		PlayerPrefs.SetFloat("MusicMuted", 0.2f);
		level.play(0.02f);
		// The saved MusicMuted value is applied on a later frame, not only at start.
		Assert.Equal(0.2f, music.volume);

		level.music.ChangeSong(3);
		int plays = music.plays;
		// Asking again for the song that is already playing changes nothing, and the play count
		// stays the same.
		level.music.ChangeSong(3);
		Assert.Same(Settings.music[3], music.clip);
		Assert.Equal(plays, music.plays);
	}

	[Fact]
	public void musicKeepsTheSavedVolumeAndPlaysBesideAnAudioSourceAlreadyThere() {
		Level level = new Level();
		// The extra AudioSource is added before the first frame; the music is still expected to
		// play once, at the saved volume.
		level.music.gameObject.AddComponent<AudioSource>();
		PlayerPrefs.SetFloat("MusicMuted", 0.2f);
		level.play(0.1f);
		AudioSource music = PlayerTests.musicSource(level);
		Assert.Same(Settings.music[0], music.clip);
		Assert.Equal(1, music.plays);
		Assert.Equal(0.2f, music.volume);
	}

	[Fact]
	public void thePurchaseWorldDialogueClosesOpensTheShopOrLeaves() {
		Level level = new Level();
		level.purchaseWorld.gameObject.SetActive(true);
		level.map.controller.gameObject.SetActive(false);
		level.purchaseWorld.close();
		Assert.False(level.purchaseWorld.gameObject.activeSelf);
		Assert.True(level.map.controller.gameObject.activeSelf);

		level.purchaseWorld.purchaseWorld();
		Assert.True(level.shop.gameObject.activeSelf);
		level.shop.closeWindow();
		Assert.False(level.shop.gameObject.activeSelf);
		level.purchaseWorld.notThanks();
		Assert.Equal("OverWorld", Application.loadedLevelName);
	}
}
