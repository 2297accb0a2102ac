using UnityEngine;

public class hdCheck : MonoBehaviour {

	UICheckbox checkBox;
	float t;

	[SerializeField]
	private GameObject gam;

	[SerializeField]
	private int Size;

	// Use this for initialization
	void Start () {
		t=0;
		checkBox = GetComponent<UICheckbox>();
	}
	
	// Update is called once per frame
	void Update () {
		if(t>0)
		{
			t -= Time.deltaTime;

		}

	}

	/// <summary>
	/// Stores the size this button stands for. gridInit and gameManager read it when the board is
	/// next built.
	/// </summary>
	void OnClick()
	{
		gam.GetComponent<guiAudioManager>().playSound(0);
		t = 0.25f;
		mode.GridSize = Size;

	}
}
