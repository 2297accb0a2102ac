/*
 * Writes a slider's value to the shared sound or music volume and shows it as a percentage.
 */
using UnityEngine;

public class VolumeControl : MonoBehaviour 
{
	[SerializeField] bool isMusic;
	UISlider slider;
	[SerializeField] UILabel label;

	void Start()
	{

	}

	void Update()
	{
	}

	void OnSliderChange()
	{
		if(slider == null){
			slider = GetComponent<UISlider>();
		}

		if(!isMusic){
			mode.volume = slider.sliderValue;
		}else{
			mode.musicVol = slider.sliderValue;
			// For music, the "music" source follows the slider, and the second AudioSource on
			// audioManager plays at 30% of the music volume.
			if(GameObject.Find("music").GetComponent<AudioSource>() != null){
				GameObject.Find("music").GetComponent<AudioSource>().volume = slider.sliderValue;
			}
			if(GameObject.Find("audioManager") != null){
 				GameObject.Find("audioManager").GetComponents<AudioSource>()[1].volume = mode.musicVol * 0.3f;
			}
		}
		
		// The value is truncated to a whole percent, so 0.555 shows "55%".
		label.text = (int)(slider.sliderValue * 100) + "%";
	}
}
