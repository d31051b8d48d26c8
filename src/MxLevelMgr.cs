using UnityEngine;

public class MxLevelMgr : MonoBehaviour {

	public static MxLevelMgr Instance;

	public int level;

	void Awake()
	{
		Instance = this;
	}

	// Only endless mode saves its progress; a challenge leaves it alone.
	public void StartLevel(int n)
	{
		level = n;
		MxUIMgr.Instance.levelIndicator.text = "Level " + level;
		if(MxGameMgr.Instance.gameMode == GameMode.ENDLESS)
			PlayerPrefs.SetInt("LevelKey",level);
	}

	// Keeps the highest level that a challenge reached.
	public void ChallengeGameOver()
	{
		if(MxGameMgr.Instance.gameMode == GameMode.CHALLENGE && level > PlayerPrefs.GetInt("ChallengeKey",0))
			PlayerPrefs.SetInt("ChallengeKey",level);
	}
}
