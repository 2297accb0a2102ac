/*
 * Shows a review prompt on a countdown of launches kept in PlayerPrefs, and fades its parts in and
 * out.
 */
using UnityEngine;

public class ReviewPanelPopupManager : MonoBehaviour 
{
	float t, t2;
	[SerializeField] GameObject[] Components;
	[SerializeField] GameObject OldReviewButton;
	[SerializeField] GameObject NewReviewButton;
	public static bool PoppedUp;

	void Start()
	{
		PoppedUp = false;

		// The stored counter works this way: a positive value counts down each start, 0 shows the
		// prompt and stores -1, -1 stores a new count of 10 to 19, and -2 (from Never) or any
		// lower value hides the panel. With the default of 5, the prompt first appears on the
		// sixth start.
		int reviewInt = PlayerPrefs.GetInt("ReviewInt", 5);

		if(reviewInt == 0){
			reviewInt = -1; Show();
		}else if(reviewInt == -1){
			reviewInt = Random.Range(10, 20);
		}else if(reviewInt > 0){
			reviewInt--;
		}else{
			gameObject.SetActive(false);
		}
		PlayerPrefs.SetInt("ReviewInt", reviewInt);
	}

	public void Never()
	{
		PlayerPrefs.SetInt("ReviewInt", -2);
		Hide();
	}

	public void Hide()
	{
		PoppedUp = false;
		NewReviewButton.SetActive(false);
		OldReviewButton.SetActive(true);
		t2 = 0.5f;
	}

	void Show()
	{
		PoppedUp = true;
		foreach(GameObject go in Components)
		{
			go.SetActive(true);
		}

		OldReviewButton.SetActive(false);
		NewReviewButton.SetActive(true);
		t = 1;
	}

	void Update()
	{
		if(t > 0)
		{
			foreach(GameObject go in Components)
			{
				// The "BlackScreen" part stops brightening once its alpha reaches 0.8; the other
				// parts fade in over about a second.
				if(go.name != "BlackScreen" || go.GetComponent<UIWidget>().alpha < 0.8f){
					go.GetComponent<UIWidget>().alpha += Time.deltaTime;
				}
			}
			t -= Time.deltaTime;
		}

		if(t2 > 0)
		{
			foreach(GameObject go in Components)
			{
				// The fade-out runs twice as fast, over 0.5 seconds, and then the panel
				// deactivates.
				go.GetComponent<UIWidget>().alpha -= Time.deltaTime * 2;
			}

			t2 -= Time.deltaTime;
			if(t2 <= 0){
				gameObject.SetActive(false);
			}
		}

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(PoppedUp){
				Hide();
			}
		}
	}
} 
