using UnityEngine;

/// <summary>
/// On each board cell's "position" marker: the cell it stands for, with X and Y starting at 0.
/// </summary>
public class pos : MonoBehaviour {
	public int x;
	public int y;
}
