/*
 * Holds the title panel and blinks its press-space label; Enable and Disable toggle the panel and
 * restart the blink timer.
 */
using UnityEngine;

public class HUD_Title : MonoBehaviour
{
    private GameObject titlePanel;
    private GameObject pressStartLabel;
    private float timer;

	// Use this for initialization
	void Awake()
    {
        titlePanel = GameObject.Find("TitlePanel");
        pressStartLabel = GameObject.Find("TitlePressSpaceLabel");
	}
	
	// Update is called once per frame
	void Update ()
    {
        timer += Time.deltaTime;

        // Whole seconds decide the blink: 0.4 s shows the label, 1.3 s hides it, 2.1 s shows it
        // again.
        if((int)timer % 2 == 1)
        {
            pressStartLabel.SetActive( false );
        }
        else
        {
            pressStartLabel.SetActive( true );
        }
	}

    public void Enable()
    {
        titlePanel.SetActive(true);
        timer = 0.0f;
    }

    public void Disable()
    {
        titlePanel.SetActive(false);
        timer = 0.0f;
    }
}
