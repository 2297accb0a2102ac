using UnityEngine;

public class back : MonoBehaviour {

	public bool wannaQuit;
	clickManager cm;
	[SerializeField]
	GameObject[] buttons;
	public float t;

	void Start () {
		cm = GetComponent<clickManager>();
		wannaQuit = false;
	}

	public void quitOrNot() {
		// While the quit prompt is open, board clicks are blocked.
		cm.canClick = !wannaQuit;
		foreach(GameObject b in buttons) {
			NGUITools.SetActive(b, wannaQuit);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A positive t blocks clicks every frame and restores them once it runs out, unless the
		// quit prompt is open.
		if(t>0) {
			t-=Time.deltaTime;
			cm.canClick = false;
			if(t<=0) {
				cm.canClick = !wannaQuit;
			}
		}
		// Escape toggles the quit prompt, but not while chat is open, where Escape is left to
		// chat.
		if(Input.GetKeyDown(KeyCode.Escape) && !openChat.chatOpen) {
			wannaQuit = !wannaQuit;
			quitOrNot();
		}
	}
}
