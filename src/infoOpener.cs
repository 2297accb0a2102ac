using UnityEngine;

public class infoOpener : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		// Goes from the settings panel to the info panel.
		animationManager.startAnimation(animationManager.settingPanel,animationManager.infoPanel,0);

	}

}
