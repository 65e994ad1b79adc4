/*
 * Shows the jump success panel for kShowTime seconds, then asks HUDManager to show the stats and
 * hides itself. Enable is ignored while a countdown runs, so repeat calls don't extend the
 * display. Reset cancels the countdown and hides the panel without showing the stats.
 */
using UnityEngine;

public class HUD_Success : MonoBehaviour
{
    const float kShowTime = 5.0f;

    private GameObject successPanel;
    private float showTimer;

	// Use this for initialization
    void Awake()
    {
        successPanel = GameObject.Find("JumpSuccessPanel");
        Disable();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if( showTimer > 0.0f )
        {
            showTimer -= Time.deltaTime;

            if( showTimer <= 0.0f )
            {
                showTimer = 0.0f;
                HUDManager.Instance.ShowStats();
                Disable();
            }
        }
	}

    public void Enable()
    {
        if( showTimer <= 0.0f )
        {
            NGUITools.SetActive(successPanel, true);
            showTimer = kShowTime;
        }
    }

    public void Disable()
    {
        NGUITools.SetActive(successPanel, false);
    }

    public void Reset()
    {
        showTimer = 0.0f;
        Disable();
    }
}
