/*
 * Runs an archery round. While shooting is allowed, device tilt steers a crosshair inside a square
 * on each physics step. EnableShooting moves the target point by a random wind offset chosen by
 * difficulty. Shoot decides at release whether the shot misses, judged by how far the target point
 * sits from its grandparent, then spawns an arrow that FixedUpdate flies to the target or to the
 * miss point. On arrival the tries count goes up, ScoreCalculator scores the arrow and the camera
 * toggle flips. CalculatePlayerAchievement later turns the total into a position or a level
 * failure.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArcherController : MonoBehaviour
{
    public ToggleMoveAndRotateObject toggleCameraAnimation;
    public AudioSource audioSource;
    public AudioClip arrowReleaseClip;
    public AudioClip arrowHitClip;
    public Text scoreText;
    public ScoreCalculator scoreCalculator;
    public Transform crossHairTrans;
    public GameObject arrowPrefab;
    public Transform instantiatePoint;
    public Transform targetPoint;
    public Transform missShotPoint;
    public GameObject aimButton;
    public OppositionLevel oppositionLevel;
    public Transform windFactorArrow;
    public TextMesh windText;
    public Text triesText;
    public Transform arrowSpawnParent;
    public Vector3 offSetVector = new Vector3(0, 0, 0);

    /// <summary>
    /// Scales the wind offset into the target point's local x and y in GetOffset; a wind x of 0.3
    /// becomes about -4.25.
    /// </summary>
    public float ratioFactor = -14.167f;
    public float windFactor;
    public float goldScores;
    public float silverScores;
    public float bronzeScore;
    /// <summary>
    /// Candidate crosshair x and z for this step. CheckX and CheckY overwrite them with
    /// ±radiusLimit when they fall outside, before the crosshair is moved.
    /// </summary>
    public float currentXFactor;
    public float currentYFactor;
    public float smoothFactor;
    /// <summary>
    /// The largest distance the arrow moves per FixedUpdate. At 0.8, a flight of 2.0 takes three
    /// steps, and the last step snaps onto the end point.
    /// </summary>
    public float arrowMoveSpeed = 0.8f;
    /// <summary>
    /// Half-width of the square the crosshair may move in, on both x and z.
    /// </summary>
    public float radiusLimit = 0.44f;
    public float currentScore;
    /// <summary>
    /// Set in Shoot when the target lies beyond the outermost ring; FixedUpdate then sends the
    /// arrow to missShotPoint instead.
    /// </summary>
    [SerializeField]
    private bool missShot;
    /// <summary>
    /// The arrow in flight, or null when none is moving; a null value stops FixedUpdate from moving
    /// anything.
    /// </summary>
    [SerializeField]
    private Transform currentArrowTrans;
    [SerializeField]
    private bool canShoot;
    [SerializeField]
    private bool shoot;

    /// <summary>
    /// Seconds to wait before each booster offer. Each wait starts after the previous offer step,
    /// so the delays add up.
    /// </summary>
    public float[] placeOfferAfterIntervals;
    /// <summary>
    /// True for the 20 seconds after the booster. During that time GetOffset is skipped and offers
    /// are held back.
    /// </summary>
    public bool windBlocker;
    public GameObject windTextObj;


    /// <summary>
    /// Nothing in this class sets it back to true; Shoot only clears it.
    /// </summary>
    public bool CanShootNow
    { get { return canShoot; } set { canShoot = value; } }

    void Start()
    {
        // Remaining tries are total sub-objectives minus those already counted; 5 and 2 show 3.
        triesText.text = (toggleCameraAnimation.totalSubObjectives - toggleCameraAnimation.currentSubObjectiveCounter).ToString();
        StartCoroutine(OfferBoosters());
    }

    private IEnumerator OfferBoosters()
    {
        for (int i = 0; i < placeOfferAfterIntervals.Length; i++)
        {
            yield return new WaitForSeconds(placeOfferAfterIntervals[i]);
            // Holds the offer while no tries remain. If none ever return, the coroutine stays
            // suspended.
            yield return new WaitUntil(()=> toggleCameraAnimation.totalSubObjectives - toggleCameraAnimation.currentSubObjectiveCounter>0);
            if(!windBlocker)
            {
                PlaceOffer.Instance.PlaceOfferNow(2);
            }
        }
    }

    private void FixedUpdate()
    {
        if (CanShootNow)
        {
            ClampCrossHairMovementWithinCircle();
        }
        else
        {
            // Assigning the position to itself leaves the crosshair where it stopped while
            // shooting is off.
            crossHairTrans.localPosition = crossHairTrans.localPosition;
        }
        

        if (shoot && currentArrowTrans != null)
        {

            if (!missShot)
            {
                // MoveTowards returns the end point exactly once it is within reach, which lets
                // the equality check detect arrival.
                currentArrowTrans.position = Vector3.MoveTowards(currentArrowTrans.position, targetPoint.position, arrowMoveSpeed);
                //this will check if the arrow has stopped
                if (currentArrowTrans.position == targetPoint.position)
                {
                    shoot = false;
                    toggleCameraAnimation.currentSubObjectiveCounter++;
                    triesText.text = (toggleCameraAnimation.totalSubObjectives - toggleCameraAnimation.currentSubObjectiveCounter).ToString();
                    // The hit path destroys the arrow's first child after two seconds; the miss
                    // path destroys it at once.
                    Destroy(currentArrowTrans.GetChild(0).gameObject, 2f);
                    AssignScore(currentArrowTrans);

                    currentArrowTrans = null;
                    // On a hit this runs by name after one second; on a miss it is called
                    // directly.
                    Invoke("EnableShoot", 1f);
                    audioSource.clip = arrowHitClip;
                    audioSource.Play();
                }
            }
            else
            {
                currentArrowTrans.position = Vector3.MoveTowards(currentArrowTrans.position, missShotPoint.position, arrowMoveSpeed);
                if (currentArrowTrans.position == missShotPoint.position)
                {
                    missShot = false;
                    shoot = false;
                    toggleCameraAnimation.currentSubObjectiveCounter++;
                    triesText.text = (toggleCameraAnimation.totalSubObjectives - toggleCameraAnimation.currentSubObjectiveCounter).ToString();
                    Destroy(currentArrowTrans.GetChild(0).gameObject);
                    // A miss still goes through AssignScore, so its score depends on where
                    // missShotPoint lies relative to the ring distances.
                    AssignScore(currentArrowTrans);
                    currentArrowTrans = null;
                    EnableShoot();
                    audioSource.clip = arrowHitClip;
                    audioSource.Play();
                }
            }

        }
    }

    void EnableShoot()
    {
        toggleCameraAnimation.ToggleDestination();
    }

    public void WindBlockerBooster()
    {
        StartCoroutine(BoosterActivated());
    }

    IEnumerator BoosterActivated()
    {
        // For 20 seconds the wind readout is hidden, and any shot prepared in that time gets no
        // wind offset.
        BoosterActivatedEffect.Instance.PlayEffectOn(20f);
        windTextObj.gameObject.SetActive(false);
        windBlocker = true;
        yield return new WaitForSeconds(20f);
        windBlocker = false;
        windTextObj.gameObject.SetActive(true);
    }


    public void EnableShooting()
    {
        // Reset to the centre first, so a shot with the wind blocked does not keep the last
        // offset.
        targetPoint.localPosition = new Vector3(0, 0, 0);
        if (!windBlocker)
        {
            targetPoint.localPosition = GetOffset();
        }

        // The limit is fixed at five counted shots and is not read from totalSubObjectives.
        if (toggleCameraAnimation.currentSubObjectiveCounter < 5)
        {
            aimButton.SetActive(true);
        }
        crossHairTrans.gameObject.SetActive(true);
    }

    public void DisableShooting()
    {
        aimButton.SetActive(false);
        crossHairTrans.gameObject.SetActive(false);
    }
    void AssignRandomPositionToCrossHair()
    {
        float x = Random.Range(-0.2f, 0.2f);
        float z = Random.Range(-0.2f, 0.2f);
        crossHairTrans.position = new Vector3(x, -28f, z);
    }

    void ClampCrossHairMovementWithinCircle()
    {
        // Tilt is added to the current position. The y acceleration is negated and drives the
        // local z axis, while local y stays fixed.
        currentXFactor = Input.acceleration.x * smoothFactor + crossHairTrans.localPosition.x;
        currentYFactor = -(Input.acceleration.y * smoothFactor) + crossHairTrans.localPosition.z;
        // CheckX and CheckY always return true after clamping the fields, so the position is
        // written every step. With radiusLimit 0.44, an x of 0.5 becomes 0.44.
        if (CheckX(currentXFactor) && CheckY(currentYFactor))
            crossHairTrans.localPosition = new Vector3(currentXFactor, -28.002f, currentYFactor);
    }

    public void Prepare(float waitTime)
    {
        // Invoke calls by method name, so renaming PrepareToShoot breaks this without a compile
        // error.
        Invoke("PrepareToShoot", waitTime);
    }

    public void PrepareToShoot()
    {
        aimButton.SetActive(false);
        toggleCameraAnimation.ToggleDestination();
        currentArrowTrans = null;
    }

    public void Shoot()
    {
        shoot = true;
        CanShootNow = false;
        crossHairTrans.gameObject.SetActive(false);
        aimButton.SetActive(false);
        // Measured in world x and y between the target point and its grandparent. With an
        // outermost ring distance of 1.0, a distance of 1.2 marks a miss.
        float distance = Vector2.Distance(new Vector2(targetPoint.position.x, targetPoint.position.y), new Vector2(targetPoint.parent.parent.position.x, targetPoint.parent.parent.position.y));
        if (distance > scoreCalculator.OnePointer.PointerDistance)
        {
            missShot = true;
        }

        currentArrowTrans = Instantiate(arrowPrefab, instantiatePoint.position, Quaternion.identity, arrowSpawnParent).transform;
        audioSource.clip = arrowReleaseClip;
        audioSource.Play();
        GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : Difficulty : " + GameConstants.currentDifficulty.ToString() + " : Arrow_Shooted", GameConstants.selectedLevel);
    }


    /// <summary>
    /// Picks a magnitude for each axis from the difficulty's range and gives each a random sign. It
    /// then shows the resulting length on windText and turns the wind arrow to point along it. A
    /// difficulty outside the three cases leaves both values at zero.
    /// </summary>
    Vector3 GetOffset()
    {
        float x = 0;
        float z = 0;

        switch (GameConstants.currentDifficulty)
        {
            case DifficultyType.Easy:
                x = Random.Range(oppositionLevel.easyOpposition.min, oppositionLevel.easyOpposition.max);
                z = Random.Range(oppositionLevel.easyOpposition.min, oppositionLevel.easyOpposition.max);
                break;
            case DifficultyType.Medium:
                x = Random.Range(oppositionLevel.mediumOpposition.min, oppositionLevel.mediumOpposition.max);
                z = Random.Range(oppositionLevel.mediumOpposition.min, oppositionLevel.mediumOpposition.max);
                break;
            case DifficultyType.Hard:
                x = Random.Range(oppositionLevel.hardOpposition.min, oppositionLevel.hardOpposition.max);
                z = Random.Range(oppositionLevel.hardOpposition.min, oppositionLevel.hardOpposition.max);
                break;
        }

        x = GetDirectedValue(x);
        z = GetDirectedValue(z);

        // For example, x 0.3 and z -0.4 display 0.50.
        string dist = Vector2.Distance(Vector2.zero, new Vector2(x, z)).ToString("0.00");
        windText.text = dist;

        // Atan gives -90 to 90 degrees, and the branches below move the angle into 0 to 360 by
        // quadrant. x -0.3 with z 0.4 gives -53.13 + 180 = 126.87, and x 0.3 with z -0.4 gives
        // 306.87. With x 0 and z positive, the division yields infinity and 90 degrees.
        float angle = Mathf.Rad2Deg * Mathf.Atan(z / x);

        if (x < 0 && z >= 0)
        {
            angle += 180;
        }
        else if (x < 0 && z < 0)
        {
            angle = 180 + angle;
        }
        else if (x >= 0 && z < 0)
        {
            angle = 360 + angle;
        }
        windFactorArrow.eulerAngles = new Vector3(0, 0, angle);
        // Wind z becomes the target's local y, and local z is fixed at 0.4.
        offSetVector = new Vector3(x * ratioFactor, z * ratioFactor, 0.4f);
        return offSetVector;
    }

    float GetDirectedValue(float value)
    {
        // The int overload excludes the upper bound, so direction is 0 or 1 with even odds.
        int direction = Random.Range(0, 2);
        if (direction == 0)
        {
            return -value;
        }
        else if (direction == 1)
        {
            return value;
        }
        return value;
    }


    bool CheckX(float xPoint)
    {
        if (xPoint > radiusLimit || xPoint < -radiusLimit)
        {
            if (!(xPoint > radiusLimit) && xPoint < -radiusLimit)
            {
                currentXFactor = -radiusLimit;
            }
            if (xPoint > radiusLimit && !(xPoint < -radiusLimit))
            {
                currentXFactor = radiusLimit;
            }
        }
        else
        {
            return true;
        }
        return true;
    }
    /// <summary>
    /// Works like CheckX. A value exactly at the limit passes the outer test but is left unchanged.
    /// </summary>
    bool CheckY(float yPoint)
    {
        if (yPoint >= radiusLimit || yPoint <= -radiusLimit)
        {
            if (!(yPoint > radiusLimit) && yPoint < -radiusLimit)
            {
                currentYFactor = -radiusLimit;
            }
            if (yPoint > radiusLimit && !(yPoint < -radiusLimit))
            {
                currentYFactor = radiusLimit;
            }
        }
        else
        {
            return true;
        }

        return true;
    }
    public void AssignScore(Transform arrowPos)
    {
        // Distance in the x-z plane between the arrow's local position and its parent's local
        // position; the rings in ScoreCalculator turn it into points.
        float distance = Vector2.Distance(new Vector2(arrowPos.localPosition.x,arrowPos.localPosition.z), new Vector2(arrowPos.parent.localPosition.x, arrowPos.parent.localPosition.z));
        currentScore += scoreCalculator.GetArrowScore(distance);
        scoreText.text = currentScore.ToString();
    }

    public void CalculatePlayerAchievement()
    {
        // A score equal to bronzeScore fails, because this branch is tested first. With bronze 10,
        // silver 20 and gold 30, a total of 25 sets position 1 and a total of 30 sets position 0.
        if (currentScore <= bronzeScore)
        {
            ObjectivesManager.instance.MakeLevelFail();
        }
        else if (currentScore >= bronzeScore && currentScore < silverScores)
        {
            GameConstants.position = 2;
        }
        else if (currentScore >= silverScores && currentScore < goldScores)
        {
            GameConstants.position = 1;
        }
        else if (currentScore >= goldScores)
        {
            GameConstants.position = 0;
        }
    }
}

[System.Serializable]
public class OppositionLevel
{
    public Range easyOpposition;
    public Range mediumOpposition;
    public Range hardOpposition;
}

/// <summary>
/// Bounds passed to the float Random.Range, where both ends are inclusive.
/// </summary>
[System.Serializable]
public class Range
{
    public float min;
    public float max;
}
