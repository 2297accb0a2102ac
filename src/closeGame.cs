using UnityEngine;

public class closeGame : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// NGUI calls OnClick when this object's button is pressed.
	/// </summary>
	void OnClick() {
		Application.Quit ();
	}
	
}
