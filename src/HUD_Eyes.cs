/*
 * Animates two eyelid objects opening through a chain of timed stages, then hides the eye panel
 * and unlocks controls through GameStateManager. OpenEyes starts the chain only from EAS_None: it
 * shows the panel and enters a wait, and Update then calls UpdateAnimState each frame.
 * UpdateAnimState moves on to the next stage each time UpdateAnim reports that a blend has
 * finished. Each stage's target height and duration come from two arrays indexed by the state's
 * enum value. ChangeAnimState records the lids' current heights so each blend starts where the
 * previous one ended, and Reset snaps the lids back to their Awake positions so OpenEyes can run
 * again.
 */
using UnityEngine;

public class HUD_Eyes : MonoBehaviour
{
    /// <summary>
    /// States in the order the sequence passes through them; EAS_NumAnimStates is the count that
    /// sizes both per-state arrays, so a new state belongs before it and needs entries in both
    /// arrays, or its target and time stay 0.
    /// </summary>
    public enum EyelidAnimState
    {
        EAS_None = 0,
        EAS_Waiting,
        EAS_OpenHalfway,
        EAS_CloseSlightly,
        EAS_WaitSlightlyClosed,
        EAS_OpenFully,
        EAS_Done,

        EAS_NumAnimStates
    };

    /// <summary>
    /// Local positions captured in Awake and written back by Reset.
    /// </summary>
    private Vector3             originalPosTop     = new Vector3();
    private Vector3             originalPosBottom  = new Vector3();
    private GameObject          eyePanel;
    private Transform           eyelidTopTrans;
    private Transform           eyelidBottomTrans;
    private EyelidAnimState     animState          = EyelidAnimState.EAS_None;

    /// <summary>
    /// Y the top lid blends to in each state; the bottom lid blends to the negated value, so in
    /// OpenHalfway the lids head to 10 and -10.
    /// </summary>
    private float[]             animTargetY;
    /// <summary>
    /// Seconds spent in each state; for EAS_Waiting this is a delay before any lid moves rather
    /// than a blend length.
    /// </summary>
    private float[]             animBlendTime;
    /// <summary>
    /// Seconds elapsed in the current state, zeroed by ChangeAnimState.
    /// </summary>
    private float               currentAnimTime             = 0.0f;
    /// <summary>
    /// Lid heights at the moment the current state began, used as the blend's start points.
    /// </summary>
    private float               animStateOriginalTopPosY    = 0.0f;
    private float               animStateOriginalBottomPosY = 0.0f;

	// Use this for initialization
    void Awake()
    {
        eyePanel = GameObject.Find("EyesPanel");
		
		GameObject go = GameObject.Find("EyelidTop");
		if(go) 
        {
			eyelidTopTrans = go.transform;
		}
		
		go = GameObject.Find("EyelidBottom");
		if(go) 
        {
			eyelidBottomTrans = go.transform;
		}
        // Taken before any animation moves the lids, so Reset can return to the scene's layout.
        originalPosTop      = eyelidTopTrans.localPosition;
        originalPosBottom   = eyelidBottomTrans.localPosition;
        
        animTargetY = new float[(int)EyelidAnimState.EAS_NumAnimStates];
        animTargetY[(int)EyelidAnimState.EAS_None] = 0.0f;
        animTargetY[(int)EyelidAnimState.EAS_Waiting] = 0.0f;
        animTargetY[(int)EyelidAnimState.EAS_OpenHalfway] = 10.0f;
        // From 10 back to 0.5 pulls the lids most of the way toward each other again after the
        // halfway opening.
        animTargetY[(int)EyelidAnimState.EAS_CloseSlightly] = 0.5f;
        // Same target as CloseSlightly, so this stage holds the lids still for its 1 second and
        // acts as a pause.
        animTargetY[(int)EyelidAnimState.EAS_WaitSlightlyClosed] = 0.5f;
        animTargetY[(int)EyelidAnimState.EAS_OpenFully] = 30.0f;
        animTargetY[(int)EyelidAnimState.EAS_Done] = 30.0f;

        animBlendTime = new float[(int)EyelidAnimState.EAS_NumAnimStates];
        animBlendTime[(int)EyelidAnimState.EAS_None] = 0.0f;
        // Five seconds pass after OpenEyes before the lids start to move.
        animBlendTime[(int)EyelidAnimState.EAS_Waiting] = 5.0f;
        animBlendTime[(int)EyelidAnimState.EAS_OpenHalfway] = 1.0f;
        animBlendTime[(int)EyelidAnimState.EAS_CloseSlightly] = 0.75f;
        animBlendTime[(int)EyelidAnimState.EAS_WaitSlightlyClosed] = 1.0f;
        animBlendTime[(int)EyelidAnimState.EAS_OpenFully] = 0.50f;
        animBlendTime[(int)EyelidAnimState.EAS_Done] = 0.0f;

        // Hidden until OpenEyes shows it.
        eyePanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
    {
        UpdateAnimState();
        //debug
        if (Input.GetKeyDown(KeyCode.E))
        {
            // Jumps straight to the final opening from any state; ChangeAnimState ignores it if
            // OpenFully is already running.
            ChangeAnimState(EyelidAnimState.EAS_OpenFully);
        }
	}

    void UpdateAnimState()
    {
        // Advances the sequence by one frame; EAS_None and EAS_Done do nothing, so the lids stay
        // where they are.
        switch (animState)
        {
            case EyelidAnimState.EAS_None:
            case EyelidAnimState.EAS_Done:
                break;

            case EyelidAnimState.EAS_Waiting:
                // Only the timer runs here; UpdateAnim is not called, so the lids don't move
                // during the wait.
                currentAnimTime += Time.deltaTime;
                if (currentAnimTime >= animBlendTime[(int)EyelidAnimState.EAS_Waiting])
                {
                    ChangeAnimState(EyelidAnimState.EAS_OpenHalfway);
                }
                break;

            case EyelidAnimState.EAS_OpenHalfway:
                if (UpdateAnim())
                {
                    ChangeAnimState(EyelidAnimState.EAS_CloseSlightly);
                }
                break;

            case EyelidAnimState.EAS_CloseSlightly:
                if (UpdateAnim())
                {
                    ChangeAnimState(EyelidAnimState.EAS_WaitSlightlyClosed);
                }
                break;

            case EyelidAnimState.EAS_WaitSlightlyClosed:
                if (UpdateAnim())
                {
                    ChangeAnimState(EyelidAnimState.EAS_OpenFully);
                }
                break;

            case EyelidAnimState.EAS_OpenFully:
                if (UpdateAnim())
                {
                    // After the last blend, Done stops further updates, and the panel is hidden
                    // and controls are unlocked once.
                    ChangeAnimState(EyelidAnimState.EAS_Done);
                    eyePanel.SetActive(false);
                    GameStateManager.Instance.UnlockControls();
                }
                break;

            default:
                Debug.LogError("Unknown eyelid anim state!");
                break;
        }   // switch
    }

    // returns: true if anim complete, false if still blending
    bool UpdateAnim()
    {
        // Works out this frame's blend fraction, places both lids, then advances the timer; true
        // means the lids were drawn at their target this frame.
        float blendTime = animBlendTime[(int)animState];
        bool complete = false;

        if (currentAnimTime >= blendTime)
        {
            // Clamping to the blend time makes t exactly 1, so the lids land on the target even if
            // the frame overshot.
            currentAnimTime = blendTime;
            complete = true;
        }

        // For example, CloseSlightly lasts 0.75 s, so at 0.3 s elapsed t = 0.4; the clamp keeps t
        // within 0 to 1.
        float t = currentAnimTime / blendTime;
        t = Mathf.Clamp(t, 0.0f, 1.0f);

        // Heights come from Mathfx.Hermite, given the start height, the state's target and t.
        float topPosY       = Mathfx.Hermite(animStateOriginalTopPosY   , animTargetY[(int)animState], t );
        float bottomPosY    = Mathfx.Hermite(animStateOriginalBottomPosY, -animTargetY[(int)animState], t );

        // Only Y changes; X and Z are kept as they are.
        Vector3 v = new Vector3(eyelidTopTrans.localPosition.x, topPosY, eyelidTopTrans.localPosition.z);
        eyelidTopTrans.localPosition = v;

        v = new Vector3(eyelidBottomTrans.localPosition.x, bottomPosY, eyelidBottomTrans.localPosition.z);
        eyelidBottomTrans.localPosition = v;

        // The time is added after positioning, so the first frame of a state draws t = 0, the
        // state's start heights.
        currentAnimTime += Time.deltaTime;

        return complete;
    }

    void ChangeAnimState(EyelidAnimState newState)
    {
        // Repeat requests for the current state are ignored, so a running blend keeps its timer
        // and start heights.
        if (animState != newState)
        {
            animState = newState;
            currentAnimTime = 0.0f;
            // The current heights become the new blend's start, keeping motion continuous across
            // stages.
            animStateOriginalTopPosY    = eyelidTopTrans.localPosition.y;
            animStateOriginalBottomPosY = eyelidBottomTrans.localPosition.y;
        }
    }

    public void OpenEyes()
    {
        // Runs only from EAS_None; while the sequence runs or after it finishes, calls do nothing
        // until Reset.
        if (animState == EyelidAnimState.EAS_None)
        {
            eyePanel.SetActive(true);
            ChangeAnimState(EyelidAnimState.EAS_Waiting);
        }
    }

    public void Reset()
    {
        // Lids are restored and the state cleared; currentAnimTime is left as is, because the next
        // ChangeAnimState zeroes it.
        eyelidTopTrans.localPosition = originalPosTop;
        eyelidBottomTrans.localPosition = originalPosBottom;
        
        animState = EyelidAnimState.EAS_None;
    }
}
