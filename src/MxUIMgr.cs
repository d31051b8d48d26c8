/*
 * Runs the game's menu and in-game screens and routes button clicks to the game manager. Awake
 * looks up the buttons by scene name, and Start attaches their click handlers, restores the music
 * and sound toggles from PlayerPrefs and picks the first screen. Most handlers play a click sound
 * and then either forward to MxGameMgr or switch panels. Pause and shop also freeze time through
 * Time.timeScale. The Show* methods set every panel's active flag together and pick the music.
 * Other scripts reach them through the static Instance.
 */
using UnityEngine;

public class MxUIMgr : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the live component. A later Awake in another instance overwrites it.
	/// </summary>
	public static MxUIMgr Instance;
	
	public GameObject MainUI;
	public GameObject GameUI;
	public GameObject CompleteGameUI;
	public GameObject PauseUI;
	public GameObject ShopUI;
	public GameObject start;
	public GameObject End;

    public GUIText levelIndicator;
	public GUIText DeadTimes;
	public GUIText txtGuide;
	
	public GameObject sprTouch;
	public GameObject chkMusic;
	public GameObject chkSound;
	
	public Sprite[] sprMusic;
	public Sprite[] sprSound;

	private MxButton 	m_btnNew; 
	private MxButton 	m_btnContinue; 
	private MxButton 	m_btnChallenge; 

	private MxButton 	m_btnMore; 
	private MxButton 	m_btnRank;
	
	private MxButton	m_btnMusic;
	private MxButton	m_btnSound;
	
	private MxButton	m_btnPaused; 
	private MxButton	m_btnContinue1; 
	private MxButton	m_btnBack;
	
	private MxButton	m_btnShop;
	private MxButton	m_btnItem1;
	private MxButton	m_btnItem2;
	private MxButton	m_btnBack1;
	
	private MxButton	m_btnPlayAgain;
	private MxButton	m_btnBack2;
	
	/// <summary>
	/// Cached toggle state. Start overwrites it with the saved value.
	/// </summary>
	private bool enableSound = true;
	private bool enableMusic = true;

	/// <summary>
	/// Instance is set in Awake rather than here: Unity may construct the component more than once
	/// while serializing or loading, also for objects that never go live, and sends Awake only to
	/// the live one.
	/// </summary>
	public MxUIMgr()
	{
	}
	
	/// <summary>
	/// The setter saves to PlayerPrefs at once, as 1 for on and 0 for off. The getter reads only
	/// the cached field.
	/// </summary>
	public bool EnableSound
	{
		get { return enableSound;}
		set {
			enableSound = value;
			PlayerPrefs.SetInt("SoundKey",enableSound?1:0);
		}
	}
	
	public bool EnableMusic
	{
		get { return enableMusic;}
		set {
			enableMusic = value;
			PlayerPrefs.SetInt("MusicKey",enableMusic?1:0);
		}
	}
	void Awake()
	{
		// GameObject.Find only returns active objects, so these lookups must run before Start's
		// InitUI hides the panels holding the buttons. A name that isn't found returns null, and
		// GetComponent then throws.
		Instance = this;
		m_btnNew = (GameObject.Find("BtnNewGame")).GetComponent<MxButton>();
		m_btnContinue = (GameObject.Find("BtnContinue")).GetComponent<MxButton>();
		m_btnChallenge = (GameObject.Find("BtnChallenge")).GetComponent<MxButton>();
		m_btnMore= (GameObject.Find("BtnMoreGame")).GetComponent<MxButton>();
		m_btnRank= (GameObject.Find("BtnRank")).GetComponent<MxButton>();
		m_btnMusic = (GameObject.Find("BtnMusic")).GetComponent<MxButton>();
		m_btnSound= (GameObject.Find("BtnSound")).GetComponent<MxButton>();
		m_btnPaused = (GameObject.Find("BtnPause")).GetComponent<MxButton>();
		m_btnContinue1 = (GameObject.Find("BtnContinue1")).GetComponent<MxButton>();
		m_btnBack = (GameObject.Find("BtnBack")).GetComponent<MxButton>();
		m_btnShop = (GameObject.Find("BtnShop")).GetComponent<MxButton>();
		m_btnItem1 = (GameObject.Find("BtnItem1")).GetComponent<MxButton>();
		m_btnItem2 = (GameObject.Find("BtnItem2")).GetComponent<MxButton>();
		m_btnBack1 = (GameObject.Find("BtnBack2")).GetComponent<MxButton>();
		m_btnPlayAgain = (GameObject.Find("BtnPlayAgain")).GetComponent<MxButton>();
		m_btnBack2 = (GameObject.Find("BtnBack1")).GetComponent<MxButton>();
	}

	// Use this for initialization
	void Start () {
	
		// Each handler receives the clicked MxButton, and none of them read it.
		m_btnNew.AddClickEvent(OnNewGame);
	 	m_btnContinue.AddClickEvent(OnContinueGame);
	 	m_btnChallenge.AddClickEvent(OnChallenge);
	 	m_btnMore.AddClickEvent(OnMoreGame);
	 	m_btnRank.AddClickEvent(OnGameCenter);
	 	m_btnMusic.AddClickEvent(OnBtnMusicChecked);
	 	m_btnSound.AddClickEvent(OnBtnSoundChecked);
		m_btnPaused.AddClickEvent(OnPauseGame);
		m_btnShop.AddClickEvent(OnShowShop);
		
		m_btnContinue1.AddClickEvent(OnCancelPause);
		m_btnBack.AddClickEvent(OnReturnMain);
		m_btnItem1.AddClickEvent(OnShopSkipLevel);
		m_btnItem2.AddClickEvent(OnShopRebirth);
		m_btnBack1.AddClickEvent(OnCancelShop);
		
		m_btnPlayAgain.AddClickEvent(OnPlayAgain);
		m_btnBack2.AddClickEvent(OnReturnMain);
		
		
		// Runs before the toggles are restored, so the screen choice does not depend on audio
		// settings.
		InitUI();
		
		// A missing key reads as 1, so music and sound default to on. Assigning through the
		// properties writes the value back to PlayerPrefs.
		EnableMusic = (PlayerPrefs.GetInt("MusicKey",1)>0);
		EnableSound = (PlayerPrefs.GetInt("SoundKey",1)>0);
		
		// Index 1 is the on sprite and 0 the off sprite, so each array needs at least two entries.
		chkMusic.GetComponent<SpriteRenderer>().sprite = sprMusic[EnableMusic? 1: 0];
		chkSound.GetComponent<SpriteRenderer>().sprite = sprSound[EnableSound? 1: 0];
		
	}

	void InitUI()
	{
		// Editor mode hides every panel, including start and End, and shows no screen. This needs
		// MxGameMgr.Instance to be set already.
		if (MxGameMgr.Instance.mode == Mode.Editor)
		{
			MainUI.SetActive(false);
			
			PauseUI.SetActive (false);
			ShopUI.SetActive(false);
			
			start.SetActive (false);
			End.SetActive (false);
			GameUI.SetActive (false);
			CompleteGameUI.SetActive (false);
		}
		else{
			ShowMainUI();
		}
	}
	// Update is called once per frame
	void Update () {
	
		if(sprTouch.activeSelf)
		{
			// Blinks the touch prompt, hiding it for 0.3 s of every 1.5 s cycle. For example,
			// fixedTime 3.1 gives 0.1 (hidden) and 3.5 gives 0.5 (shown). fixedTime is scaled
			// time, so while timeScale is 0 the sprite keeps its current state.
			if((Time.fixedTime % 1.5f) < 0.3f)
				sprTouch.GetComponent<SpriteRenderer>().enabled = false;
			else
				sprTouch.GetComponent<SpriteRenderer>().enabled = true;	
		}
							
	}
	
	
	// event handle
	void OnNewGame(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
		MxGameMgr.Instance.NewGame();
	}
	
	void OnContinueGame(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
		MxGameMgr.Instance.ContinueGame();
	}
	
	
	void OnCountinueGame(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
		Time.timeScale = 1;
		MxGameMgr.Instance.ShowMain();
	}
	
	void OnChallenge(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
		MxGameMgr.Instance.Challenge();
	}
	
	
	void OnExitGame()
	{
		MxSound.Instance.PlayButtonSound();
		ZenmenoUnity.instance.ShowExitAds();
	}
	
	public void OnPauseGame(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
		ShowPauseUI();
		// Game logic is stopped through Running as well as timeScale.
		MxGameMgr.Instance.Running = false;
		
		Time.timeScale = 0;
	}
	
	
	void OnCancelPause(MxButton btn)
	{	
		MxSound.Instance.PlayButtonSound();
		// Time is restored before ShowGame so the game resumes at normal speed.
		Time.timeScale = 1;
		MxGameMgr.Instance.ShowGame();	
	}
	
	void OnShowShop(MxButton btn)
	{	
		MxSound.Instance.PlayButtonSound();
		ShowShopUI();
		MxGameMgr.Instance.Running = false;
		
		Time.timeScale = 0;
	}
	
	void OnCancelShop(MxButton btn)
	{	
		MxSound.Instance.PlayButtonSound();
		Time.timeScale = 1;
		MxGameMgr.Instance.ShowGame();	
	}
	
	void OnReturnMain(MxButton btn)
	{	
		MxSound.Instance.PlayButtonSound();
		// Ends any running challenge before the scene is reloaded.
		MxLevelMgr.Instance.ChallengeGameOver();
		Time.timeScale = 1;
		// timeScale is a global that persists across scene loads, so it is reset to 1 before
		// reloading the first scene in the build list.
		Application.LoadLevel(0);	
	}
	
	void OnMoreGame(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
		ZenmenoUnity.instance.ShowAds();
	}
	
	void OnGameCenter(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
	}
	
	void OnShopRebirth(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
	}
	
	void OnShopSkipLevel(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
	}
	
	void OnBtnMusicChecked(MxButton btn)
	{
		// Flips the flag, which also saves it, then shows the matching sprite. The click sound
		// plays after the change.
		EnableMusic = !EnableMusic;
		chkMusic.GetComponent<SpriteRenderer>().sprite = sprMusic[EnableMusic? 1: 0];
		MxSound.Instance.PlayButtonSound();
	}
	
	
	void OnBtnSoundChecked(MxButton btn)
	{
		EnableSound = !EnableSound;
		chkSound.GetComponent<SpriteRenderer>().sprite = sprSound[EnableSound? 1: 0];
		MxSound.Instance.PlayButtonSound();
	}
	
	void OnFaceBook()
	{
	}
	void OnBtnTwitterClicked()
	{
	}
	
	void OnPlayAgain(MxButton btn)
	{
		MxSound.Instance.PlayButtonSound();
		// Endless mode restarts through the continue path and every other mode through the
		// challenge path. null is passed because the handlers ignore their argument.
		if(MxGameMgr.Instance.gameMode == GameMode.ENDLESS)
			OnContinueGame(null);
		else
			OnChallenge(null);
	}
	// change the UI display 

	public void ShowMainUI()
	{
		// Each Show* method sets every panel explicitly, so the result never depends on which
		// screen was showing before. The main screen also shows start.
		MxMusic.Instance.musicType = MusicType.MUSIC_MENU;
		
		ShopUI.SetActive(false);
		
		PauseUI.SetActive (false);
		MainUI.SetActive (true);
		start.SetActive (true);
		End.SetActive (false);
		GameUI.SetActive (false);
		CompleteGameUI.SetActive (false);
	}
	public void ShowGameUI()
	{
		// Only the in-game panel is shown, with play music.
		MxMusic.Instance.musicType = MusicType.MUSIC_PLAY;
		
		ShopUI.SetActive(false);
		MainUI.SetActive (false);
		PauseUI.SetActive (false);
		start.SetActive (false);
		End.SetActive (false);
		GameUI.SetActive (true);
		CompleteGameUI.SetActive (false);
	}
	
	
	public void ShowPauseUI()
	{
		// Pause and shop leave the music type unchanged.
		ShopUI.SetActive(false);
		PauseUI.SetActive(true);
		MainUI.SetActive (false);
		start.SetActive (false);
		End.SetActive (false);
		GameUI.SetActive (false);
		CompleteGameUI.SetActive (false);
	}
	
	
	public void ShowShopUI()
	{
		ShopUI.SetActive(true);
		PauseUI.SetActive(false);
		MainUI.SetActive (false);
		start.SetActive (false);
		End.SetActive (false);
		GameUI.SetActive (false);
		CompleteGameUI.SetActive (false);
	}
	
	public void ShowCompleteUI()
	{
		// Stops the music type and plays the game-over sound, then shows End together with the
		// completion panel.
		MxMusic.Instance.musicType = MusicType.MUSUC_NONE;
		MxSound.Instance.PlayGameOverSound();
		
		ShopUI.SetActive(false);
		
		PauseUI.SetActive (false);
		MainUI.SetActive (false);
		start.SetActive (false);
		End.SetActive (true);
		GameUI.SetActive (false);
		CompleteGameUI.SetActive (true);
	}
	
	public void ShowGuide(string guideMsg){
		// Replaces the guide text. It does not change which panel is visible.
		txtGuide.text = guideMsg;
		
	}
}
