/*
 * Recolours a piece: setting Color stores the index and gives every object named "Sphere" in this
 * object's hierarchy the matching material.
 */
using UnityEngine;

public class color : MonoBehaviour {

	public Material redColor;
	public Material blueColor;
	public Material yellowColor;
	public Material greenColor;
	public Material purpleColor;
	public Material orangeColor;
	public Material skyBlueColor;
	public Material whiteColor;
	
	int _color;

	/// <summary>
	/// The getter returns the last index set, even one outside 0 to 7; it starts at 0 with no
	/// material applied.
	/// </summary>
	public int Color { 
		get { return _color;}
		set { 
			// Children are collected on every set, so spheres added later are included;
			// GetComponentsInChildren also returns this object's own transform.
			Transform[] t = transform.GetComponentsInChildren<Transform>();
			_color = value;

			// Indices 0 to 7 follow the same order as chat.turnToName, so 6 is skyBlueColor for
			// CYAN; any other value is stored but changes no material.
			switch(_color) {
			case 0:
				foreach(Transform child in t) {  
					if(child.name == "Sphere") {
						child.GetComponent<MeshRenderer>().material = redColor;
					}
				}
				break;
			case 1:
				foreach(Transform child in t) {  
					if(child.name == "Sphere") {
						child.GetComponent<MeshRenderer>().material = blueColor;
					}
				}
				break;
			case 2:
				foreach(Transform child in t) {  
					if(child.name == "Sphere") {
						child.GetComponent<MeshRenderer>().material = yellowColor;
					}
				}
				break;
			case 3:
				foreach(Transform child in t) {  
					if(child.name == "Sphere") {
						child.GetComponent<MeshRenderer>().material = greenColor;
					}
				}
				break;
			case 4:
				foreach(Transform child in t) {  
					if(child.name == "Sphere") {
						child.GetComponent<MeshRenderer>().material = purpleColor;
					}
				}
				break;
			case 5:
				foreach(Transform child in t) {  
					if(child.name == "Sphere") {
						child.GetComponent<MeshRenderer>().material = orangeColor;
					}
				}
				break;
			case 6:
				foreach(Transform child in t) {  
					if(child.name == "Sphere") {
						child.GetComponent<MeshRenderer>().material = skyBlueColor;
					}
				}
				break;
			case 7:
				foreach(Transform child in t) {  
					if(child.name == "Sphere") {
						child.GetComponent<MeshRenderer>().material = whiteColor;
					}
				}
				break;
			default:
				break;
			}
		}
	}
	
	void Start () {

	}
	
	void Update () {

	}
}
