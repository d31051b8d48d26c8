/*
 * Plays the button and game-over clips as one-shots on its own AudioSource, but only while MxUIMgr
 * reports sound as enabled.
 */
using UnityEngine;

public class MxSound : MonoBehaviour {

	public static MxSound Instance;

	public AudioClip buttonSound;
	public AudioClip gameOverSound;

	void Awake()
	{
		Instance = this;
	}

	public void PlayButtonSound()
	{
		Play(buttonSound);
	}

	public void PlayGameOverSound()
	{
		Play(gameOverSound);
	}

	void Play(AudioClip clip)
	{
		if(MxUIMgr.Instance.EnableSound)
			GetComponent<AudioSource>().PlayOneShot(clip);
	}
}
