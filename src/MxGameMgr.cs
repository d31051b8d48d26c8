/*
 * Keeps the play mode and a running flag in a singleton set in Awake. Each of the three start
 * methods picks endless or challenge mode, starts a level through MxLevelMgr and calls ShowGame,
 * which marks the game running and asks MxUIMgr for the game panel.
 */
using UnityEngine;

public enum Mode { Normal, Editor }

public enum GameMode { ENDLESS, CHALLENGE }

public class MxGameMgr : MonoBehaviour {

	public static MxGameMgr Instance;

	public Mode mode = Mode.Normal;
	public GameMode gameMode;
	public bool Running;

	void Awake()
	{
		Instance = this;
	}

	public void NewGame()
	{
		// Set before StartLevel, which reads gameMode to decide whether LevelKey is saved.
		gameMode = GameMode.ENDLESS;
		MxLevelMgr.Instance.StartLevel(1);
		ShowGame();
	}

	public void ContinueGame()
	{
		gameMode = GameMode.ENDLESS;
		// With nothing saved this starts level 1; a saved 4 starts level 4.
		MxLevelMgr.Instance.StartLevel(PlayerPrefs.GetInt("LevelKey",1));
		ShowGame();
	}

	public void Challenge()
	{
		gameMode = GameMode.CHALLENGE;
		MxLevelMgr.Instance.StartLevel(1);
		ShowGame();
	}

	public void ShowGame()
	{
		Running = true;
		MxUIMgr.Instance.ShowGameUI();
	}

	public void ShowMain()
	{
		Running = false;
		MxUIMgr.Instance.ShowMainUI();
	}
}
