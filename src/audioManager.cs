/*
 * Plays clips on this object's AudioSource unless sound is muted, and runs an explosion timer:
 * startExplosions disables the undo button and arms 0.25 s, and stopExplosions restores the
 * button.
 */
using UnityEngine;

public class audioManager : MonoBehaviour {
	public AudioClip[] sounds;
	static bool exploding;
	float t;
	bool prevUndoState;
	
	public static GameObject undoButton;
	
	// Use this for initialization
	void Start () {
		t = 0;
		exploding = false;
	}
	
	public void startExplosions() {
		if(t <= 0) {
			if(!exploding) {
				// The button's state is saved only at the start of a run, so repeated calls don't
				// record the already-disabled state.
				prevUndoState = undoButton.GetComponent<UIButton>().isEnabled;
			}
			undoButton.GetComponent<UIButton>().isEnabled = false;
			t = 0.25f;
			exploding = true;
		}
	}
	
	public void stopExplosions() {
		exploding = false;
		undoButton.GetComponent<UIButton>().isEnabled = prevUndoState;
	}
	
	public void playSound(int num) {
		if(mode.mute) return;
		GetComponent<AudioSource>().clip = sounds[num];
		GetComponent<AudioSource>().volume = mode.volume;
		GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update () {
		// This matches exactly only on the first frame after arming, before the decrement.
		if(t==0.25f) {
			playSound(1);
		}
		t-=Time.deltaTime;
	}
	
	
}
