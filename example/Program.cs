// Plays Unity's part: builds scene 0 as the editor would hold it, sends Awake, Start and one frame of
// Update, and clicks buttons named on the command line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Maps each button name to the panel it was made for, so Step can refuse a click on a button
	/// whose panel is hidden; a repeated name would keep only the last panel.
	/// </summary>
	private static Dictionary<string, GameObject> m_panelOf;
	/// <summary>
	/// Only these objects get Awake, Start and Update from Send; buttons, panels and UI objects get
	/// none of them.
	/// </summary>
	private static GameObject[] m_scripted;

	public static void Scene(Mode mode)
	{
		// Rebuilt on every scene build so that entries point at this scene's panels, not at
		// objects that LoadLevel cleared.
		m_panelOf = new Dictionary<string, GameObject>();
		GameObject mgr = new GameObject("GameMgr");
		// Set right after AddComponent, so mode is already in place when Send delivers Awake and
		// Start.
		mgr.AddComponent<MxGameMgr>().mode = mode;
		mgr.AddComponent<MxLevelMgr>();
		MxUIMgr ui = mgr.AddComponent<MxUIMgr>();

		GameObject sound = new GameObject("Sound");
		sound.AddComponent<AudioSource>();
		MxSound mxSound = sound.AddComponent<MxSound>();
		// AudioSource prints these names, which is what the tests match, as in "Sound plays
		// button".
		mxSound.buttonSound = new AudioClip { name = "button" };
		mxSound.gameOverSound = new AudioClip { name = "gameover" };

		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		MxMusic mxMusic = music.AddComponent<MxMusic>();
		mxMusic.menuMusic = new AudioClip { name = "menu" };
		mxMusic.playMusic = new AudioClip { name = "play" };

		// Every panel is active while Awake finds the buttons; Start hides what isn't shown.
		ui.MainUI = Panel("MainUI", "BtnNewGame", "BtnContinue", "BtnChallenge", "BtnMoreGame", "BtnRank", "BtnMusic", "BtnSound");
		ui.start = Panel("start");
		ui.GameUI = Panel("GameUI", "BtnPause", "BtnShop");
		ui.PauseUI = Panel("PauseUI", "BtnContinue1", "BtnBack");
		ui.ShopUI = Panel("ShopUI", "BtnItem1", "BtnItem2", "BtnBack2");
		ui.End = Panel("End");
		ui.CompleteGameUI = Panel("CompleteGameUI", "BtnPlayAgain", "BtnBack1");

		ui.levelIndicator = new GameObject("levelIndicator").AddComponent<GUIText>();
		ui.txtGuide = new GameObject("txtGuide").AddComponent<GUIText>();
		ui.sprTouch = new GameObject("sprTouch").AddComponent<SpriteRenderer>().gameObject;
		ui.chkMusic = new GameObject("chkMusic").AddComponent<SpriteRenderer>().gameObject;
		ui.chkSound = new GameObject("chkSound").AddComponent<SpriteRenderer>().gameObject;
		// Index 0 is named "off" and index 1 "on"; the tests expect "on" when a key is saved as 1.
		ui.sprMusic = new Sprite[] { new Sprite { name = "off" }, new Sprite { name = "on" } };
		ui.sprSound = new Sprite[] { new Sprite { name = "off" }, new Sprite { name = "on" } };

		m_scripted = new GameObject[] { mgr, sound, music };
		// Awake reaches all three objects before any of them gets Start, so every Instance field
		// is set before Start code reads another manager.
		Send("Awake");
		Send("Start");
	}

	/// <summary>
	/// The buttons are separate objects, not children of the panel, so hiding the panel leaves them
	/// active and GameObject.Find still finds them.
	/// </summary>
	static GameObject Panel(string name, params string[] buttons)
	{
		GameObject panel = new GameObject(name);
		foreach (string button in buttons)
		{
			new GameObject(button).AddComponent<MxButton>();
			m_panelOf[button] = panel;
		}
		return panel;
	}

	/// <summary>
	/// SendMessage calls the method on each component that has one, so mgr's three scripts each get
	/// it, in the order AddComponent added them.
	/// </summary>
	static void Send(string message)
	{
		foreach (GameObject o in m_scripted)
			o.SendMessage(message);
	}

	public static void Main(string[] args)
	{
		// The builder ignores n, so any LoadLevel call, including a reload from the game, rebuilds
		// this same Normal scene.
		Application.sceneBuilder = n => Scene(Mode.Normal);
		Application.LoadLevel(0);
		foreach (string arg in args)
			Console.WriteLine(Step(arg));
	}

	/// <summary>
	/// Lists the active panels in fixed order, joined by spaces, and returns "" when none is
	/// active.
	/// </summary>
	public static string Panels()
	{
		MxUIMgr ui = MxUIMgr.Instance;
		GameObject[] panels = { ui.MainUI, ui.start, ui.GameUI, ui.PauseUI, ui.ShopUI, ui.End, ui.CompleteGameUI };
		return string.Join(" ", panels.Where(p => p.activeSelf).Select(p => p.name));
	}

	// Runs one command, then one frame, and returns the state as one line.
	public static string Step(string arg)
	{
		GameObject panel;
		if (m_panelOf.TryGetValue(arg, out panel))
		{
			// Needed because buttons stay active when their panel is hidden; "BtnBack" on the main
			// menu prints "BtnBack is not on screen" and clicks nothing.
			if (panel.activeSelf)
				GameObject.Find(arg).SendMessage("OnMouseUpAsButton");
			else
				Console.WriteLine(arg + " is not on screen");
		}
		else if (arg == "complete")
			MxUIMgr.Instance.ShowCompleteUI();
		else if (arg.StartsWith("guide:"))
			MxUIMgr.Instance.ShowGuide(arg.Substring(6));
		else if (arg.StartsWith("time:"))
			Time.fixedTime = float.Parse(arg.Substring(5), CultureInfo.InvariantCulture);
		// Sent after the command, so the returned line shows one frame later; an argument matching
		// no case only runs this frame.
		Send("Update");

		// Read again after the command because a click can reload the scene and replace the
		// instance.
		MxUIMgr ui = MxUIMgr.Instance;
		string[] keys = { "MusicKey", "SoundKey", "LevelKey", "ChallengeKey" };
		// Unsaved keys print as -1, as in "LevelKey -1", which tells them apart from a saved 0.
		return string.Join(" | ", arg,
			Panels(),
			MxMusic.Instance.musicType + (MxMusic.Instance.GetComponent<AudioSource>().mute ? " muted" : ""),
			"chkMusic " + ui.chkMusic.GetComponent<SpriteRenderer>().sprite.name,
			"chkSound " + ui.chkSound.GetComponent<SpriteRenderer>().sprite.name,
			"timeScale " + Time.timeScale,
			(MxGameMgr.Instance.Running ? "Running " : "not Running ") + MxGameMgr.Instance.gameMode,
			ui.levelIndicator.text,
			"guide " + ui.txtGuide.text,
			"touch " + (ui.sprTouch.GetComponent<SpriteRenderer>().enabled ? "on" : "off"),
			string.Join(" ", keys.Select(k => k + " " + PlayerPrefs.GetInt(k, -1))));
	}
}
