using UnityEngine;

/// <summary>
/// On the mute and unmute buttons: a click turns mode.mute over and shows the buttons and the sound
/// slider the way correctMuteButtonInit does at the start.
/// </summary>
public class muteButton : MonoBehaviour {

	[SerializeField]
	GameObject mute;
	[SerializeField]
	GameObject unmute;

	[SerializeField]
	GameObject slider;

	void OnClick()
	{
		mode.mute = !mode.mute;
		NGUITools.SetActive(unmute, mode.mute);
		NGUITools.SetActive(mute, !mode.mute);
		slider.GetComponent<UISlider>().enabled = !mode.mute;
	}

}
