/*
 * Maps a slider to the shared graphics level and shows its name.
 */
using UnityEngine;

public class GraphicsManager : MonoBehaviour 
{
	[SerializeField] UILabel gfxLabel;

	void Start()
	{
		GetComponent<UISlider>().sliderValue = mode.gfx * 0.5f;
	}

	void Update()
	{
	}

	void OnSliderChange()
	{
		// The cast truncates: 0 gives low, 0.5 up to just under 1 gives med, and only 1 gives
		// high, which matches Start setting the slider to the level times 0.5.
		mode.gfx = (int)(GetComponent<UISlider>().sliderValue * 2f);

		switch(mode.gfx)
		{
		case 0:
			gfxLabel.text = "low";
			break;
		case 1:
			gfxLabel.text = "med";
			break;
		case 2:
			gfxLabel.text = "high";
			break;
		default:
			gfxLabel.text = "high";
			break;
		}
	}
}
