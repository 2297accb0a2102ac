/*
 * Plays menu sounds by index through the first AudioSource at mode.volume, and does nothing while
 * mode.mute is set. On the first Start of a run, clip 3 plays once on the second AudioSource at
 * 30% of the music volume.
 */
using UnityEngine;

public class guiAudioManager : MonoBehaviour {

	[SerializeField]
	private AudioClip[] sounds;

	private float volume;
	private int clickNum;

	/// <summary>
	/// Static, so it keeps its value across scene loads. It is set before the mute check, so a
	/// muted first start skips the clip for the rest of the run.
	/// </summary>
	static bool hooterPlayed = false;

	// Use this for initialization
	void Start ()
	{
		if(!hooterPlayed)
		{
			hooterPlayed = true;
			if(mode.mute)return;

			GetComponents<AudioSource>()[1].clip = sounds[3];
			GetComponents<AudioSource>()[1].volume = mode.musicVol*0.3f;
			GetComponents<AudioSource>()[1].Play();
		}
	}

	public void playSound(int num)
	{
		if(mode.mute)return;

		GetComponent<AudioSource>().clip = sounds[num];
		GetComponent<AudioSource>().volume = mode.volume;
		GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
