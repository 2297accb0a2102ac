/*
 * Spawns a spark effect at a position and chooses its prefab from the shared mode.gfx graphics
 * level.
 */
using UnityEngine;

public class ExplosionManager : MonoBehaviour 
{
	[SerializeField] GameObject sparkHigh;
	[SerializeField] GameObject sparkMed;
	float t = 0;

	void Start()
	{

	}

	void Update()
	{
	}

	public void ExplodeAt(Vector3 pos)
	{
		// Level 0 spawns nothing, 1 spawns the medium prefab, and 2 or any other value spawns the
		// high one. Each rotation is built from four random components between 0 and 180.
		switch(mode.gfx)
		{
		//low
		case 0:
			return;
		//med
		case 1:
			Instantiate(sparkMed, pos,
			            new Quaternion(Random.Range(0f, 180f), Random.Range(0f, 180f), Random.Range(0f, 180f), Random.Range(0f, 180f)));
			break;
		//high
		case 2:
			Instantiate(sparkHigh, pos, 
			            new Quaternion(Random.Range(0f, 180f), Random.Range(0f, 180f), Random.Range(0f, 180f), Random.Range(0f, 180f)));
			break;
		default:
			Instantiate(sparkHigh, pos,
			            new Quaternion(Random.Range(0f, 180f), Random.Range(0f, 180f), Random.Range(0f, 180f), Random.Range(0f, 180f)));
			break;
		}

	}
}
