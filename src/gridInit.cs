/*
 * Shows exactly one of three board objects according to mode.GridSize: 0 small, 2 large, any other
 * value medium, matching gameManager's layouts. It then recolors the mesh through the turnManager
 * on _SCRIPTS and rebuilds the logical grid with gameManager.startGame on the same object.
 */
using UnityEngine;

public class gridInit : MonoBehaviour
{

	[SerializeField]
	private GameObject SmallGrid , MediumGrid , LargeGrid;

	// Use this for initialization
	void Start ()
	{
		initTheGrid();
	}

	public void initTheGrid()
	{
		if(mode.GridSize==0)
		{
			SmallGrid.SetActive(true);
			MediumGrid.SetActive(false);
			LargeGrid.SetActive(false);
		}
		else if(mode.GridSize==2)
		{
			SmallGrid.SetActive(false);
			MediumGrid.SetActive(false);
			LargeGrid.SetActive(true);
				
		}
		else
		{
			SmallGrid.SetActive(false);
			MediumGrid.SetActive(true);
			LargeGrid.SetActive(false);
		}
		GameObject.Find("_SCRIPTS").GetComponent<turnManager>().changeMeshColor();
		GetComponent<gameManager>().startGame();
	}

	// Update is called once per frame
	void Update () {
	}
}
