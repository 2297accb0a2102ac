using UnityEngine;

public class goback : MonoBehaviour {

	[SerializeField]
	private GameObject[] buttons;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{

		// Hides every listed button before the back animation starts.
		foreach(GameObject a in buttons)
		{
			print(a.name);
			NGUITools.SetActive(a,false);
		}

				animationManager.goBack();
		
	}

}
