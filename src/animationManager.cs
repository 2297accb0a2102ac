/*
 * Slides menu panels in and out. startAnimation records a panel to hide, a panel to show and an
 * off-screen slot, then Update eases both over lerpTime seconds while the countdown t runs. Start
 * must run first: it finds the panels and buttons by name and takes the four slots from the
 * panels' starting positions. goBack maps the current panel to its parent, and Escape either calls
 * it or quits from the exit panel. All state is static, so every caller shares one slide.
 */
using UnityEngine;

public class animationManager : MonoBehaviour {
	static GameObject[] buttons = new GameObject[7];
	static GameObject hidePanel;
	static GameObject showPanel;
	static float t;
	static float lerpTime = 0.75f;
	static GameObject currentPanel;
	public static GameObject startPanel;
	public static GameObject gamePanel;
	public static GameObject instrPanel;
	public static GameObject infoPanel;
	public static GameObject settingPanel;
	public static GameObject exitPanel;
	static Vector3 down;
	static Vector3 left;
	static Vector3 right;
	static Vector3 center;
	static GameObject gam;
	static Vector3 hidePos;
	static GameObject start;
	static GameObject online;
	static GameObject offline;
	
	void Start () {
		buttons[0] = GameObject.Find("Input");
		buttons[1] = GameObject.Find("online");
		buttons[2] = GameObject.Find("offline");
		buttons[3] = GameObject.Find("Easy");
		buttons[4] = GameObject.Find("Hard");
		buttons[5] = GameObject.Find("RoomListAccessories");
		buttons[6] = GameObject.Find("DragPanel");
		start = GameObject.Find("start");
		online = GameObject.Find("playOnline");
		offline = GameObject.Find("playOffline");
		NGUITools.SetActive(buttons[0], false);
		NGUITools.SetActive(buttons[1], false);
		NGUITools.SetActive(buttons[2], false);
		NGUITools.SetActive(buttons[3], false);
		NGUITools.SetActive(buttons[4], false);

		NGUITools.SetActive(online, false);
		NGUITools.SetActive(offline, false);
		
		gam = GameObject.Find("audioManager");
		startPanel = GameObject.Find("startPanel");
		gamePanel = GameObject.Find("gamePanel");
		instrPanel = GameObject.Find("instructionPanel");
		infoPanel = GameObject.Find("informationPanel");
		settingPanel = GameObject.Find("settingPanel");
		exitPanel = GameObject.Find("exitPanel");
		currentPanel = startPanel;
		// The slots come from where these panels sit when the scene starts, so each must be placed
		// at its off-screen slot and the start panel at the visible centre.
		left = settingPanel.transform.position;
		right = gamePanel.transform.position;
		down = infoPanel.transform.position;
		center = startPanel.transform.position;
		


	}

	static float currentLerpTime;
	void Update () {
		if(t>0) {
			currentLerpTime += Time.deltaTime;
			if(currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
			}
			// Lerping from the current position with a growing fraction gives an ease-out, and the
			// fraction reaches 1 once 0.75 s have passed.
			hidePanel.transform.position = Vector2.Lerp(hidePanel.transform.position, hidePos, currentLerpTime / lerpTime);
			showPanel.transform.position = Vector2.Lerp(showPanel.transform.position, center, currentLerpTime / lerpTime);
			t-=Time.deltaTime;
			if(t<=0) {
				hidePanel.transform.position = hidePos;
				showPanel.transform.position = center;
			} 
		}

		// Escape is accepted only once t is at most 0.5, that is at least 0.25 s into a 0.75 s
		// slide, and never while the review popup is open.
		if(Input.GetKeyDown(KeyCode.Escape) && t<=0.5f && !ReviewPanelPopupManager.PoppedUp) {
			if(currentPanel == exitPanel) {
				
				Application.Quit();
			} else {
				goBack();
			}
		}
	}
	
	//0 == down, 1 == left, 2 == right
	public static void startAnimation(GameObject hp, GameObject sp, int dir) {
		// A new slide is refused during the first 0.25 s of the previous one. goBack still hides
		// its buttons and plays its sound in that case.
		if(t>0.5f)
			return;
		hidePanel = hp;
		showPanel = sp;
		NGUITools.SetActive(start, true);
		NGUITools.SetActive(online, false);
		NGUITools.SetActive(offline, false); 
		switch(dir) {
		case 0: hidePos = down; break;
		case 1: hidePos = left; break;
		case 2: hidePos = right; break;
		}
		currentPanel = showPanel;
		gam.GetComponent<guiAudioManager>().playSound(2);
		
		currentLerpTime = 0f;
		t = lerpTime;
	}

	public static void goBack() {
		foreach(GameObject g in buttons) {
			NGUITools.SetActive(g, false);
		}
		// For example, from gamePanel, gamePanel slides to the right slot and startPanel moves to
		// the centre.
		if(currentPanel == startPanel) {
			startAnimation(startPanel, exitPanel, 0);
		} else if (currentPanel == gamePanel) {
			startAnimation(gamePanel, startPanel, 2);
		} else if (currentPanel == settingPanel) {
			startAnimation(settingPanel, startPanel, 1);
		} else if (currentPanel == infoPanel) {
			startAnimation(infoPanel, settingPanel, 0);
		} else if (currentPanel == instrPanel) {
			startAnimation(instrPanel, settingPanel, 1);
		} else if(currentPanel == exitPanel) {
			startAnimation(exitPanel, startPanel, 0);
		}
		gam.GetComponent<guiAudioManager>().playSound(1);
	}
	
}
