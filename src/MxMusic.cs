using UnityEngine;

public enum MusicType { MUSUC_NONE, MUSIC_MENU, MUSIC_PLAY }

public class MxMusic : MonoBehaviour {

	public static MxMusic Instance;

	public AudioClip menuMusic;
	public AudioClip playMusic;

	private MusicType m_musicType = MusicType.MUSUC_NONE;

	void Awake()
	{
		Instance = this;
	}

	// A new type stops the music and plays its clip; the type already on keeps playing.
	public MusicType musicType
	{
		get { return m_musicType;}
		set {
			if(value == m_musicType)
				return;
			m_musicType = value;
			AudioSource source = GetComponent<AudioSource>();
			source.Stop();
			if(value == MusicType.MUSUC_NONE)
				return;
			source.clip = (value == MusicType.MUSIC_MENU)? menuMusic: playMusic;
			source.Play();
		}
	}

	void Update()
	{
		GetComponent<AudioSource>().mute = !MxUIMgr.Instance.EnableMusic;
	}
}
