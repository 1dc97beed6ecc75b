/*
 * Runs the player's sack racer. Update only records a tap on the action button; FixedUpdate
 * consumes it, moving fill from the second balance bar into the first, while steps without a tap
 * drift the other way. The first bar's fill then picks the animation and forward step in fixed
 * bands, and the two on-screen pointers are moved to match the fills. Nothing happens until
 * GameConstants.raceStarted, which Start resets to false, becomes true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class SackRaceController : MonoBehaviour
{	
    // References
    public AudioSource audioSource;
    public Image balanceBar1;
    public RectTransform bar1PointerTrans;
    public Image balanceBar2;
    public RectTransform bar2PointerTrans;

    // Variables
    private Animator anim;
    private Rigidbody rigidbody;

    /// <summary>
    /// Virtual button name polled each frame through CrossPlatformInputManager.
    /// </summary>
    public string actionButton1 = "action";

    // Check Variables
    private int action;
    private int sackJump;
    private int sackIdle;
    private int sackTrip;
    private int sackSlowJump;
    private int threshold;
    private int startRace;

    // Flags
    private bool tripped;
    private bool thresholdAchieved;
    private bool tapped;

    public void StartRace()
    {
        anim.SetBool(startRace, true);
    }

    /// <summary>
    /// Only sets the idle pose; while raceStarted stays true, the next FixedUpdate resets these
    /// bools from the bar fill.
    /// </summary>
    public void EndRace()
    {
        anim.SetBool(sackIdle, true);
        anim.SetBool(sackSlowJump, false);
        anim.SetBool(sackJump, false);
        anim.SetBool(sackTrip, false);
    }

    ///////////////////////////////////////////////////////////////////////
    /// MonoBehaviour Functions
    ///////////////////////////////////////////////////////////////////////

    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        // Checks
        action = Animator.StringToHash("Action");
        sackJump = Animator.StringToHash("SackJump");
        sackIdle = Animator.StringToHash("SackIdle");
        sackTrip = Animator.StringToHash("SackTrip");
        threshold = Animator.StringToHash("Threshold");
        startRace = Animator.StringToHash("StartRace");
        sackSlowJump = Animator.StringToHash("SlowJump");

        anim.SetBool(action, true);

        // Resets the shared flag so input and movement stay off until the race is started again.
        GameConstants.raceStarted = false;
    }

    void OnEnable()
    {
        GameConstants.inAction = false;
    }

    // A tap is read every frame and counted by the next physics step, so none is missed or
    // counted twice whatever the frame rate.
    void Update()
    {
        if (GameConstants.raceStarted && CrossPlatformInputManager.GetButtonDown(actionButton1))
        {
            // Several taps before the next physics step set the same flag and count once.
            tapped = true;
        }
    }

    void FixedUpdate()
    {
        if (GameConstants.raceStarted)
        {
            if (tapped)
            {
                tapped = false;
                // A counted tap moves 0.03 of fill, ten times the idle drift of 0.003 per step;
                // from empty, 14 taps with no idle steps between reach 0.42 and pass the 0.4
                // threshold.
                balanceBar1.fillAmount = Mathf.Clamp(balanceBar1.fillAmount + 0.03f, 0.0f, 1.0f);
                balanceBar2.fillAmount = Mathf.Clamp(balanceBar2.fillAmount - 0.03f, 0.0f, 1.0f);
            }
            else
            {
                balanceBar1.fillAmount = Mathf.Clamp(balanceBar1.fillAmount - 0.003f, 0.0f, 1.0f);
                balanceBar2.fillAmount = Mathf.Clamp(balanceBar2.fillAmount + 0.003f, 0.0f, 1.0f);
            }

            // Before the threshold the racer creeps 0.005 per step whatever the fill; once bar 1
            // reaches 0.4 the bands take over.
            if (!thresholdAchieved)
            {
                if (balanceBar1.fillAmount >= 0.4f)
                {
                    anim.SetBool(startRace, false);
                    thresholdAchieved = true;
                    anim.SetBool(threshold, true);
                }
                transform.Translate(0, 0, 0.005f);
            }
            else
            {
                // Threshold is true for one step only. Bands on bar 1: below 0.2 idle and still,
                // below 0.4 slow hop at 0.005 per step, below 0.6 jump at 0.015, and 0.6 or more
                // trips at 0.001, so over-tapping slows the racer.
                anim.SetBool(threshold, false);
                // Stopped
                if (balanceBar1.fillAmount < 0.2f)
                {
                    
                    anim.SetBool(sackIdle, true);
                    anim.SetBool(sackSlowJump, false);
                    anim.SetBool(sackJump, false);
                    anim.SetBool(sackTrip, false);
                }
                // Slow
                else if (balanceBar1.fillAmount < 0.4f)
                {
                    
                    anim.SetBool(sackIdle, false);
                    anim.SetBool(sackSlowJump, true);
                    anim.SetBool(sackJump, false);
                    anim.SetBool(sackTrip, false);
                    transform.Translate(0, 0, 0.005f);
                }
                // Normal
                else if (balanceBar1.fillAmount < 0.6f)
                {
                    tripped = false;
                    if (!tripped)
                    {
                        transform.Translate(0, 0, 0.015f);
                    }
                    anim.SetBool(sackIdle, false);
                    anim.SetBool(sackSlowJump, false);
                    anim.SetBool(sackJump, true);
                    anim.SetBool(sackTrip, false);
                }
                // Fast
                else
                {   
                    
                    tripped = true;
                    transform.Translate(0, 0, 0.001f);
                    anim.SetBool(sackIdle, false);
                    anim.SetBool(sackSlowJump, false);
                    anim.SetBool(sackJump, false);
                    anim.SetBool(sackTrip, true);
                }
            }

            UpdateBar1Pointer();
            UpdateBar2Pointer();
        }
    }

    /// <summary>
    /// Places the pointer at fill times 250 along x from its anchor, so a fill of 0.4 puts it at
    /// 100; y is kept.
    /// </summary>
    private void UpdateBar1Pointer()
    {
        var position = Mathf.Clamp(balanceBar1.fillAmount * 250.0f, 0.0f, 250.0f);
        bar1PointerTrans.anchoredPosition = new Vector2(position, bar1PointerTrans.anchoredPosition.y);
    }

    /// <summary>
    /// Same mapping for the second bar, whose fill moves opposite to the first.
    /// </summary>
    private void UpdateBar2Pointer()
    {
        var position = Mathf.Clamp(balanceBar2.fillAmount * 250.0f, 0.0f, 250.0f);
        bar2PointerTrans.anchoredPosition = new Vector2(position, bar2PointerTrans.anchoredPosition.y);
    }
}
