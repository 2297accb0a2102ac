using UnityEngine;

public class panelOpener : MonoBehaviour {

	[SerializeField]
	private GameObject from;
	[SerializeField]
	private GameObject to;
	//0 == down, 1 == left, 2 == right, as animationManager.startAnimation takes it
	[SerializeField]
	private int dir;

	void OnClick()
	{
		// Slides from out and to in; on the settings button, start out and settings in.
		animationManager.startAnimation(from,to,dir);
	}

}
