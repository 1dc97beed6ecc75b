/*
 * Drives a computer-controlled sack racer. Every few seconds it picks a random target speed within
 * a band set by the game difficulty, and each physics step it eases its current speed toward that
 * target and turns the speed into animator bools and a small forward step. Nothing moves until
 * GameConstants.raceStartedAI is true, and once EndRace runs the target drops to zero so the racer
 * slows to idle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class SackRaceAIController : MonoBehaviour
{	
    // References
    public AudioSource audioSource;

    // Custom Variables
    [SerializeField]
    private float defaultTimer = 5.0f;

    /// <summary>
    /// One min/max band per difficulty, indexed Easy 0, Medium 1, Hard 2, so it must hold at least
    /// three entries for Hard to be read.
    /// </summary>
    public Range[] desiredSpeedLimits;
    private int desiredSpeedIndex;

    // Variables
    private Animator anim;

    // Check Variables
    private int action;
    /// <summary>
    /// Hashed Animator parameter IDs, set once in Start so each SetBool skips a string lookup.
    /// </summary>
    private int sackJump;
    private int sackIdle;
    private int sackTrip;
    private int sackSlowJump;
    private int threshold;
    private int startRace;

    [SerializeField]
    private float currentSpeed;
    [SerializeField]
    private float desiredSpeed;
    [SerializeField]
    private float desiredSpeedRangeMin;
    [SerializeField]
    private float desiredSpeedRangeMax;
    [SerializeField]
    private float lerpFactor;
    [SerializeField]
    private float currentTimer;

    // Flags
    private bool tripped;
    /// <summary>
    /// Set the first time speed reaches 0.4; until then the racer only creeps forward and the speed
    /// bands are skipped.
    /// </summary>
    private bool thresholdAchieved;
    /// <summary>
    /// raceEnded forces the target speed to zero; triggered lets only the first Finish contact end
    /// the race.
    /// </summary>
    private bool raceEnded;
    private bool triggered;

    public void StartRace()
    {
        anim.SetBool(startRace, true);
    }

    public void EndRace()
    {
        raceEnded = true;
        // The next FixedUpdate overwrites these bools from currentSpeed, which keeps easing toward
        // zero and settles in the idle band below 0.2.
        anim.SetBool(sackIdle, true);
        anim.SetBool(sackJump, false);
        anim.SetBool(sackTrip, false);
    }

    ///////////////////////////////////////////////////////////////////////
    /// MonoBehaviour Functions
    ///////////////////////////////////////////////////////////////////////

    void Awake()
    {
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

        // The first random target is drawn only after defaultTimer runs out, so until then
        // desiredSpeed keeps its inspector value.
        currentTimer = defaultTimer;
        // A difficulty matching no case leaves the index at 0, the Easy band.
        switch (GameConstants.currentDifficulty)
        {
            case DifficultyType.Easy:
                desiredSpeedIndex = 0;
            break;

            case DifficultyType.Medium:
                desiredSpeedIndex = 1;
            break;

            case DifficultyType.Hard:
                desiredSpeedIndex = 2;
            break;
        }

        desiredSpeedRangeMin = desiredSpeedLimits[desiredSpeedIndex].min;
        desiredSpeedRangeMax = desiredSpeedLimits[desiredSpeedIndex].max;
    }

    void OnEnable()
    {
        GameConstants.inAction = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Finish") && !triggered)
        {
            triggered = true;
            other.gameObject.SetActive(false);
            EndRace();
        }
    }

    void FixedUpdate()
    {
        if (GameConstants.raceStartedAI)
        {
            if (!raceEnded)
            {
                // Inside FixedUpdate Time.deltaTime returns the fixed step, so the timer counts
                // physics time.
                currentTimer -= Time.deltaTime;
                if (currentTimer <= 0.0f)
                {
                    currentTimer = defaultTimer;
                    desiredSpeed = Random.Range(desiredSpeedRangeMin, desiredSpeedRangeMax);
                }
            }
            else
            {
                desiredSpeed = 0;
            }

            // Mathf.Lerp clamps t to 0..1; with lerpFactor 2 and a 0.02 s step, t is 0.04, so from
            // 0 toward 0.5 speed first rises by 0.02 and each step closes 4% of the gap.
            currentSpeed = Mathf.Lerp(currentSpeed, desiredSpeed, lerpFactor * Time.deltaTime);

            if (!thresholdAchieved)
            {
                if (currentSpeed >= 0.4f)
                {
                    anim.SetBool(startRace, false);
                    thresholdAchieved = true;
                    // Threshold stays true for one step only, since the next step's else branch
                    // clears it.
                    anim.SetBool(threshold, true);
                }
                // Moves a fixed distance along local z per physics step, not scaled by time.
                transform.Translate(0, 0, 0.005f);
            }
            else
            {
                // Bands: below 0.2 idle and still, below 0.4 slow hop at 0.005 per step, below 0.6
                // jump at 0.015, and 0.6 or more trips at 0.001, so a high target is slower than a
                // moderate one.
                anim.SetBool(threshold, false);
                // Stopped
                if (currentSpeed < 0.2f)
                {
                    
                    anim.SetBool(sackIdle, true);
                    anim.SetBool(sackSlowJump, false);
                    anim.SetBool(sackJump, false);
                    anim.SetBool(sackTrip, false);
                }
                // Slow
                else if (currentSpeed < 0.4f)
                {
                    
                    anim.SetBool(sackIdle, false);
                    anim.SetBool(sackSlowJump, true);
                    anim.SetBool(sackJump, false);
                    anim.SetBool(sackTrip, false);
                    transform.Translate(0, 0, 0.005f);
                }
                // Normal
                else if (currentSpeed < 0.6f)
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
        }
    }
}
