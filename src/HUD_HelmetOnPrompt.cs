/*
 * Shows or hides the HelmetOnPromptPanel object when Enable or Disable is called, and starts it
 * hidden from Awake.
 */
using UnityEngine;

public class HUD_HelmetOnPrompt : MonoBehaviour
{
    private GameObject helmetOnPromptPanel;
	
	// Use this for initialization
    void Awake()
    {
        helmetOnPromptPanel = GameObject.Find("HelmetOnPromptPanel");
        Disable();
	}
	
    public void Enable()
    {
        helmetOnPromptPanel.SetActive(true);
    }

    public void Disable()
    {
        helmetOnPromptPanel.SetActive(false);
    }
}
