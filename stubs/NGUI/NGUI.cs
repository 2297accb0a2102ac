// Stand-in for the NGUI interface kit: the widgets and NGUITools calls the scripts make. Nothing is
// drawn; the example reads the widgets' state and prints it.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A null object is ignored, as NGUI does.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if(go != null) go.SetActive(state);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if(go != null) go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		for(int i = 0; i < go.transform.childCount; i++) go.transform.GetChild(i).gameObject.SetActive(state);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject g = (GameObject)Object.Instantiate(prefab, parent.transform.position, Quaternion.identity);
		g.name = prefab.name;
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(0, 0, 0);
		return g;
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	public float alpha { get { return color.a; } set { color.a = value < 0 ? 0 : value > 1 ? 1 : value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget { }

/// <summary>A disabled button takes no clicks.</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>Setting the value sends OnSliderChange to the slider's object.</summary>
public class UISlider : MonoBehaviour
{
	float value;
	public float sliderValue
	{
		get { return value; }
		set { this.value = value < 0 ? 0 : value > 1 ? 1 : value; gameObject.SendMessage("OnSliderChange"); }
	}
}

public class UICheckbox : MonoBehaviour { }

/// <summary>Submit sends OnSubmit to the event receiver, as pressing Return in the field does.</summary>
public class UIInput : MonoBehaviour
{
	public string text = "";
	public GameObject eventReceiver;
	public void Submit() { (eventReceiver ?? gameObject).SendMessage("OnSubmit", text); }
}

/// <summary>Lays its children out in a column, cellHeight apart, when repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public float cellHeight = 10;

	void Update()
	{
		if(!repositionNow) return;
		repositionNow = false;
		int row = 0;
		for(int i = 0; i < transform.childCount; i++)
			if(!Engine.destroyQueue.Contains(transform.GetChild(i).gameObject)) transform.GetChild(i).localPosition = new Vector3(0, -row++ * cellHeight, 0);
	}
}

/// <summary>A click on its object sends functionName to target.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick() { target.SendMessage(functionName); }
}

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera { get { return Camera.main; } }
}
