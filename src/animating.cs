/*
 * Fades in the online and offline button sprites and labels while the static t, set from outside,
 * counts down from 0.5.
 */
using UnityEngine;

public class animating : MonoBehaviour 
{
	public static float t;
	[SerializeField] GameObject onlineButton, offlineButton;
	Color onlineBg, offlineBg, onlineFg, offlineFg;
	UISprite onlineSprite, offlineSprite;
	UILabel onlineLabel, offlineLabel;

	void Start()
	{
		// Reset on each start, since a static keeps its value after this object is gone.
		t = 0;
		onlineSprite = onlineButton.transform.FindChild("Background").GetComponent<UISprite>();
		offlineSprite = offlineButton.transform.FindChild("Background").GetComponent<UISprite>();
		onlineLabel = onlineButton.transform.FindChild("Label").GetComponent<UILabel>();
		offlineLabel = offlineButton.transform.FindChild("Label").GetComponent<UILabel>();
		onlineBg = onlineSprite.color;
		onlineFg = onlineLabel.color;
		offlineBg = offlineSprite.color;
		offlineFg = offlineLabel.color;
	}

	void Update()
	{
		if(t > 0)
		{
			// Each color is applied before its alpha is updated, so the shown alpha lags one
			// frame. Alpha is 2 * (0.5 - t): a t of 0.5 gives 0, 0.25 gives 0.5, and a value near
			// 0 gives about 1.
			onlineSprite.color = onlineBg;
			onlineBg.a = 2 * (0.5f - t);
			onlineLabel.color = onlineFg;
			onlineFg.a = 2 * (0.5f - t);
			offlineSprite.color = offlineBg;
			offlineBg.a = 2 * (0.5f - t);
			offlineLabel.color = offlineFg;
			offlineFg.a = 2 * (0.5f - t);
			t -= Time.deltaTime;
			// When the fade ends, the sprite and label alphas are forced to 1.
			if(t <= 0){
				onlineBg.a = 1;
				onlineSprite.color = onlineBg;
				onlineFg.a = 1;
				onlineLabel.color = onlineFg;
				offlineBg.a = 1;
				offlineSprite.color = offlineBg;
				offlineFg.a = 1;
				offlineLabel.color = offlineFg;
			}
		}
	}
}
