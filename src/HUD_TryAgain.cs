/*
 * Shows the jump failure panel for kShowTime seconds, with a message chosen from the stored
 * JumpFailReason. It then asks HUDManager to show the stats and hides itself. SetFailReason must
 * be called before Enable, because the message is chosen only when the panel appears. Enable does
 * nothing while a countdown runs, and Reset cancels it without showing the stats.
 */
using UnityEngine;

public class HUD_TryAgain : MonoBehaviour
{
    const float kShowTime = 5.0f;

    private GameObject tryAgainPanel;
    private UILabel failReasonLabel;
    private float showTimer;
    private JumpFailReason failReason;

	// Use this for initialization
	void Awake()
    {
        tryAgainPanel = GameObject.Find("JumpTryAgainPanel");
        GameObject go = GameObject.Find("FailReasonLabel");
        failReasonLabel = go.GetComponent<UILabel>();
        Disable();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The countdown runs only while positive and is clamped to zero, so the next Enable passes
        // its check.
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
            NGUITools.SetActive(tryAgainPanel, true);
            showTimer = kShowTime;

            // A reason with no case here leaves the label's previous text in place.
            switch( failReason )
            {
                case JumpFailReason.JFR_CRASH:
                    failReasonLabel.text = "Crashed!";
                    break;
                case JumpFailReason.JFR_YAW:
                    failReasonLabel.text = "Not aligned with landing ramp!";
                    break;
                case JumpFailReason.JFR_PITCH:
                    failReasonLabel.text = "Bad pitch angle!";
                    break;
                case JumpFailReason.JFR_ROLL:
                    failReasonLabel.text = "Too much roll!";
                    break;
                case JumpFailReason.JFR_OVERSHOT:
                    failReasonLabel.text = "Too fast, overshot!";
                    break;
                default:
                    break;
            }
        }
    }

    public void Disable()
    {
        NGUITools.SetActive(tryAgainPanel, false);
    }

    public void Reset()
    {
        showTimer = 0.0f;
        Disable();
    }

    public void SetFailReason( JumpFailReason jumpFailReason )
    {
        failReason = jumpFailReason;
    }
}
