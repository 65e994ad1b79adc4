// Stand-in for the NGUI user interface package: only the members the HUD scripts call. Nothing is
// drawn; the host reads the label text and which objects are active.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
