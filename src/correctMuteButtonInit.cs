/*
 * If mode.mute is set at start, shows the unmute control, hides the mute control and disables the
 * volume slider component.
 */
using UnityEngine;

public class correctMuteButtonInit : MonoBehaviour {

	[SerializeField]
	GameObject mute;
	[SerializeField]
	GameObject unmute;
	
	[SerializeField]
	GameObject slider;

	// Use this for initialization
	void Start () {
		if(mode.mute) {
			NGUITools.SetActive(unmute, true);
			NGUITools.SetActive(mute, false);
			slider.GetComponent<UISlider>().enabled = false;
		}
	}

	void Update () {
	
	}
}
