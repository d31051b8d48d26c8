/*
 * Tests drive the game through Program: Run rebuilds scene 0 and runs commands, while Step carries
 * on in the current scene. Checks read the active panels, PlayerPrefs, the manager instances and
 * the console text. The constructor resets the shared static state first, because PlayerPrefs,
 * Time and the console outlive scene reloads and earlier tests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Each test starts scene 0 through the example, as the game starts, with nothing saved.
public class GameTests {

	/// <summary>
	/// Debug.Log writes through Console, so everything the game prints is collected here.
	/// </summary>
	private StringWriter m_console = new StringWriter();

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		// A test that ends paused or in the shop leaves timeScale at 0, so it is put back here.
		Time.timeScale = 1;
		Time.fixedTime = 0;
		Console.SetOut(m_console);
	}

	// What the game wrote to the console since the last call.
	string Heard()
	{
		string text = m_console.ToString();
		// Emptied so that the next call returns only text written after this one.
		m_console.GetStringBuilder().Clear();
		return text;
	}

	static void Run(params string[] args)
	{
		Program.Main(args);
	}

	static void Step(params string[] args)
	{
		foreach (string arg in args)
			Program.Step(arg);
	}

	/// <summary>
	/// -1 marks a key that was never saved, unlike a saved 0.
	/// </summary>
	static int Saved(string key)
	{
		return PlayerPrefs.GetInt(key, -1);
	}

	static string Checkbox(GameObject chk)
	{
		return chk.GetComponent<SpriteRenderer>().sprite.name;
	}

	static bool MusicMuted()
	{
		return MxMusic.Instance.GetComponent<AudioSource>().mute;
	}

	[Fact]
	public void StartUpShowsMainMenuAndSavedSettings()
	{
		Run();
		Assert.Equal("MainUI start", Program.Panels());
		Assert.Equal(1, Saved("MusicKey"));
		Assert.Equal(1, Saved("SoundKey"));
		Assert.Equal("on", Checkbox(MxUIMgr.Instance.chkMusic));
		Assert.Equal("on", Checkbox(MxUIMgr.Instance.chkSound));

		PlayerPrefs.SetInt("MusicKey", 0);
		PlayerPrefs.SetInt("SoundKey", 0);
		// Rebuilds the scene with the saved zeros kept, so Start shows both checkboxes as off.
		Run();
		Assert.Equal("off", Checkbox(MxUIMgr.Instance.chkMusic));
		Assert.Equal("off", Checkbox(MxUIMgr.Instance.chkSound));

		Program.Scene(Mode.Editor);
		Assert.Equal("", Program.Panels());
	}

	[Fact]
	public void MoreGamesAsksForAds()
	{
		Run("BtnMoreGame");
		Assert.Contains("ads: more games", Heard());
	}

	[Fact]
	public void GuideShowsAndTouchPromptBlinks()
	{
		// The test expects the touch prompt hidden at fixedTime 3.1 and shown again at 1.0.
		Run("guide:Jump", "time:3.1");
		Assert.Equal("Jump", MxUIMgr.Instance.txtGuide.text);
		Assert.False(MxUIMgr.Instance.sprTouch.GetComponent<SpriteRenderer>().enabled);
		Step("time:1.0");
		Assert.True(MxUIMgr.Instance.sprTouch.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void NewGameStartsEndlessAtLevelOne()
	{
		Run();
		// Unity may construct the scripts again while loading, with no object in the scene.
		new MxGameMgr();
		new MxLevelMgr();
		new MxUIMgr();
		new MxSound();
		new MxMusic();
		Step("BtnNewGame");
		Assert.Equal("GameUI", Program.Panels());
		Assert.True(MxGameMgr.Instance.Running);
		Assert.Equal(GameMode.ENDLESS, MxGameMgr.Instance.gameMode);
		Assert.Equal("Level 1", MxUIMgr.Instance.levelIndicator.text);
		Assert.Equal(1, Saved("LevelKey"));
	}

	[Fact]
	public void ContinueStartsAtTheSavedLevel()
	{
		PlayerPrefs.SetInt("LevelKey", 4);
		Run("BtnContinue");
		Assert.Equal("Level 4", MxUIMgr.Instance.levelIndicator.text);

		PlayerPrefs.DeleteAll();
		// With LevelKey deleted, Continue falls back to level 1.
		Run("BtnContinue");
		Assert.Equal("Level 1", MxUIMgr.Instance.levelIndicator.text);
	}

	[Fact]
	public void ChallengeLeavesTheEndlessProgressAlone()
	{
		PlayerPrefs.SetInt("LevelKey", 4);
		Run("BtnChallenge");
		Assert.Equal(GameMode.CHALLENGE, MxGameMgr.Instance.gameMode);
		Assert.Equal("Level 1", MxUIMgr.Instance.levelIndicator.text);
		// A challenge starts at level 1 but leaves the saved endless level of 4 as it was.
		Assert.Equal(4, Saved("LevelKey"));
	}

	[Fact]
	public void PauseStopsTheGameAndResumeGoesOn()
	{
		Run("BtnNewGame", "BtnPause");
		Assert.Equal("PauseUI", Program.Panels());
		Assert.Equal(0, Time.timeScale);
		Assert.False(MxGameMgr.Instance.Running);

		Step("BtnContinue1");
		Assert.Equal("GameUI", Program.Panels());
		Assert.Equal(1, Time.timeScale);
		Assert.True(MxGameMgr.Instance.Running);
	}

	[Fact]
	public void ShopItemsOnlyClickAndBackResumes()
	{
		Run("BtnNewGame", "BtnShop");
		// Throws away the output so far, so that only the two item clicks are compared.
		Heard();
		Step("BtnItem1", "BtnItem2");
		Assert.Equal("ShopUI", Program.Panels());
		Assert.Equal(0, Time.timeScale);
		Assert.False(MxGameMgr.Instance.Running);
		Assert.Equal("Sound plays button\nSound plays button\n", Heard());

		Step("BtnBack2");
		Assert.Equal("GameUI", Program.Panels());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RankOnlyClicks()
	{
		Run();
		Heard();
		Step("BtnRank");
		Assert.Equal("MainUI start", Program.Panels());
		Assert.Equal("Sound plays button\n", Heard());
	}

	[Fact]
	public void BackToMainReloadsAndKeepsTheBestChallenge()
	{
		Run("BtnChallenge", "BtnPause");
		MxUIMgr old = MxUIMgr.Instance;
		Step("BtnBack");
		// Back reloads the scene, so the UI manager is a new object.
		Assert.NotSame(old, MxUIMgr.Instance);
		Assert.Equal("MainUI start", Program.Panels());
		Assert.Equal(1, Time.timeScale);
		// The challenge reached level 1, which beats the default of 0, so 1 is saved.
		Assert.Equal(1, Saved("ChallengeKey"));

		PlayerPrefs.SetInt("ChallengeKey", 3);
		Step("BtnChallenge", "complete", "BtnBack1");
		// Level 1 doesn't beat the saved 3, which stays.
		Assert.Equal(3, Saved("ChallengeKey"));

		PlayerPrefs.DeleteAll();
		Step("BtnNewGame", "complete", "BtnBack1");
		// Endless mode never writes ChallengeKey, so it stays unsaved.
		Assert.Equal(-1, Saved("ChallengeKey"));
	}

	[Fact]
	public void GameOverThenPlayAgainRestartsTheSameMode()
	{
		Run("BtnNewGame", "complete");
		Assert.Equal("End CompleteGameUI", Program.Panels());
		// Saved before Play Again, so the endless restart is expected to start from level 4.
		PlayerPrefs.SetInt("LevelKey", 4);
		Step("BtnPlayAgain");
		Assert.Equal(GameMode.ENDLESS, MxGameMgr.Instance.gameMode);
		Assert.Equal("Level 4", MxUIMgr.Instance.levelIndicator.text);

		Step("BtnPause", "BtnBack", "BtnChallenge", "complete", "BtnPlayAgain");
		Assert.Equal("GameUI", Program.Panels());
		Assert.Equal(GameMode.CHALLENGE, MxGameMgr.Instance.gameMode);
		Assert.Equal(4, Saved("LevelKey"));
	}

	[Fact]
	public void MusicToggleMutesAndSurvivesAReload()
	{
		Run("BtnMusic");
		Assert.Equal(0, Saved("MusicKey"));
		Assert.Equal("off", Checkbox(MxUIMgr.Instance.chkMusic));
		Assert.True(MusicMuted());

		Step("BtnMusic");
		Assert.Equal(1, Saved("MusicKey"));
		Assert.Equal("on", Checkbox(MxUIMgr.Instance.chkMusic));
		Assert.False(MusicMuted());

		// Turns music off and then reloads through Back; the saved 0 must keep the music muted in
		// the new scene.
		Step("BtnMusic", "BtnNewGame", "BtnPause", "BtnBack");
		Assert.True(MusicMuted());
	}

	[Fact]
	public void SoundToggleSilencesTheButtons()
	{
		Run("BtnSound", "BtnRank");
		Assert.Equal(0, Saved("SoundKey"));
		Assert.Equal("off", Checkbox(MxUIMgr.Instance.chkSound));
		Assert.DoesNotContain("Sound plays", Heard());

		Step("BtnSound");
		Assert.Equal("on", Checkbox(MxUIMgr.Instance.chkSound));
		Assert.Contains("Sound plays button", Heard());
	}

	[Fact]
	public void MenuAndPlayMusicKeepPlayingBehindPauseAndShop()
	{
		Run();
		Assert.Contains("Music plays menu", Heard());
		Step("BtnNewGame");
		Assert.Contains("Music plays play", Heard());
		Step("BtnPause", "BtnContinue1", "BtnShop", "BtnBack2");
		Assert.Equal(MusicType.MUSIC_PLAY, MxMusic.Instance.musicType);
		// No clip is printed again because the play type stays the same behind pause and shop.
		Assert.DoesNotContain("Music plays", Heard());
	}

	[Fact]
	public void GameOverStopsTheMusicAndSoundsTheEnd()
	{
		Run("BtnNewGame", "complete");
		Assert.Equal(MusicType.MUSUC_NONE, MxMusic.Instance.musicType);
		Assert.Contains("Sound plays gameover", Heard());
	}
}
