/*
 * Flashes a highlight over a target: Glow moves it there at full alpha, holds it for 2 seconds,
 * then fades it over 1 second.
 */
using UnityEngine;

public class GlowBehaviour : MonoBehaviour 
{
	UIWidget widget;
	float t1 = 0, t2 = 0;
	Color tempCol;

	void Start()
	{
		// The first child's widget is the one faded, and it starts invisible.
		widget = transform.GetChild(0).GetComponent<UIWidget>();

		tempCol = widget.color;
		tempCol.a = 0;
		widget.color = tempCol;
	}

	void Update()
	{
		if(t1 > 0){
			t1 -= Time.deltaTime;
			if(t1 <= 0){
				t2 = 1;
			}
		}

		if(t2 > 0){
			t2 -= Time.deltaTime;
			tempCol = widget.color;
			// Alpha drops by 1 per second, so it reaches about 0 as t2 runs out.
			tempCol.a -= Time.deltaTime;
			widget.color = tempCol;
		}
	}

	public void Glow(GameObject target)
	{
		transform.position = target.transform.position;
		tempCol = widget.color;
		tempCol.a = 1;
		widget.color = tempCol;
		t1 = 2;
	}
}
