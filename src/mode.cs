using UnityEngine;

/// <summary>
/// The settings that the menu makes and the board reads. They are static, so they outlive the scene
/// load; the object "_PARAMS" also holds the last winner.
/// </summary>
public class mode : MonoBehaviour {
	// 0 small (7x5), 1 medium (9x6), 2 large (15x10)
	public static int GridSize = 1;
	// 0 low, 1 med, 2 high
	public static int gfx = 2;
	public static float volume = 1;
	public static float musicVol = 1;
	public static bool mute;
	public static bool online;

	public int winner;
}
