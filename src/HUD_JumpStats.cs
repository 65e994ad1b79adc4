/*
 * After a jump, reveals four stat labels in turn as a timer passes staggered thresholds, then
 * blinks a press-space prompt. Values arrive through SetStats and are formatted only when each
 * label appears, so SetStats must come before that label's threshold. Enable hides all labels and
 * restarts the timer. While the panel is active, Space or gamepad Start calls
 * GameStateManager.Reset, and Escape or B hide the labels.
 */
using UnityEngine;

public class HUD_JumpStats : MonoBehaviour
{
    /// <summary>
    /// Seconds after Enable at which each label appears: distance first at 0.5, then takeoff speed,
    /// air time and score.
    /// </summary>
    const float kDistanceSpeedTime = 0.5f;
    const float kTakeoffSpeedTime = 1.0f;
    const float kAirTimeSpeedTime = 1.5f;
    const float kScoreTime = 2.0f;

    private GameObject statsPanel;
    private GameObject speedLabelObj;
    private GameObject distanceLabelObj;
    private GameObject airTimeLabelObj;
    private GameObject scoreLabelObj;
    private GameObject pressSpaceLabelObj;

    private UILabel speedLabel;
    private UILabel distanceLabel;
    private UILabel airTimeLabel;
    private UILabel scoreLabel;

    private float timer;

    private float statDistance;
    private float statTakeoffSpeed;
    private float statAirTime;
    private float statScore;

    private bool hidden;

	// Use this for initialization
    void Awake()
    {
        statsPanel = GameObject.Find("JumpStatsPanel");
        speedLabelObj = GameObject.Find("TakeoffSpeedLabel");
        speedLabel = speedLabelObj.GetComponent<UILabel>();
        distanceLabelObj = GameObject.Find("DistanceLabel");
        distanceLabel = distanceLabelObj.GetComponent<UILabel>();
        airTimeLabelObj = GameObject.Find("AirTimeLabel");
        airTimeLabel = airTimeLabelObj.GetComponent<UILabel>();
        scoreLabelObj = GameObject.Find("ScoreLabel");
        scoreLabel = scoreLabelObj.GetComponent<UILabel>();
        pressSpaceLabelObj = GameObject.Find("PressSpaceLabel");

        Disable();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if( !hidden )
        {
            // The else-if chain shows at most one label per frame; the activeSelf checks let later
            // branches run once earlier labels are up, so a long frame past 2.0 s reveals all four
            // over four frames.
            if( timer >= kDistanceSpeedTime && !distanceLabelObj.activeSelf)
            {
                distanceLabel.text = "Jump Distance: " + statDistance.ToString("F1") + " ft";
                distanceLabelObj.SetActive(true);
            }
            else if( timer >= kTakeoffSpeedTime && !speedLabelObj.activeSelf )
            {
                speedLabel.text = "Take-off Speed: " + statTakeoffSpeed.ToString("F0") + " mph";
                speedLabelObj.SetActive(true);
            }
            else if( timer >= kAirTimeSpeedTime && !airTimeLabelObj.activeSelf )
            {
                airTimeLabel.text = "Air Time: " + statAirTime.ToString("F2") + " seconds";
                airTimeLabelObj.SetActive(true);
            }
            else if( timer >= kScoreTime && !scoreLabelObj.activeSelf )
            {
                scoreLabel.text = "Score: " + statScore.ToString("F0");
                scoreLabelObj.SetActive(true);
            }
        }

        // The timer keeps running even after the labels are hidden.
        timer += Time.deltaTime;

        if( timer > kScoreTime )
        {
            // Whole seconds that are odd hide the prompt and even ones show it: at 2.5 s it shows,
            // at 3.2 s it hides. Showing is skipped when hidden, so the prompt stays off after
            // Escape.
            if((int)timer % 2 == 1)
            {
                NGUITools.SetActive( pressSpaceLabelObj, false );
            }
            else if( !hidden )
            {
                NGUITools.SetActive( pressSpaceLabelObj, true );
            }
        }

        // Input is read only while the stats panel is active.
        if( statsPanel.active )
        {
            if( Input.GetKeyDown(KeyCode.Space) || OVRGamepadController.GPC_GetButton((int)OVRGamepadController.Button.Start) )
            {
                GameStateManager.Instance.Reset();
            }

            if( Input.GetKeyDown(KeyCode.Escape) || OVRGamepadController.GPC_GetButton((int)OVRGamepadController.Button.B) )
            {
                // Stops further reveals and prompt blinking; the panel itself stays active, so
                // Space still triggers a reset.
                hidden = true;
                speedLabelObj.SetActive( false );
                distanceLabelObj.SetActive( false );
                airTimeLabelObj.SetActive( false );
                scoreLabelObj.SetActive( false );
                pressSpaceLabelObj.SetActive( false );
            }
        }
	}

    public void Enable()
    {
        NGUITools.SetActive(statsPanel, true);
        // Labels start hidden so they reappear through the staged reveal in Update.
        speedLabelObj.SetActive(false);
        distanceLabelObj.SetActive(false);
        airTimeLabelObj.SetActive(false);
        scoreLabelObj.SetActive(false);
        pressSpaceLabelObj.SetActive(false);

        timer = 0.0f;
        hidden = false;
    }

    public void Disable()
    {
        NGUITools.SetActive(statsPanel, false);
    }

    public void Reset()
    {
        timer = 0.0f;
        hidden = false;
        Disable();
    }

    /// <summary>
    /// Only stores the values; the label text, in ft, mph and seconds, is built when each label is
    /// revealed.
    /// </summary>
    public void SetStats( float distance, float speed, float airTime, float score )
    {
        statDistance = distance;
        statTakeoffSpeed = speed;
        statAirTime = airTime;
        statScore = score;
    }
}
