/*
 * Eases an object's local position and rotation toward a target each frame once enabled, and
 * advances the objective on arrival; subclasses can extend OnEnable and Update.
 */
using UnityEngine;

public class MoveAndRotateObject : MonoBehaviour
{
    public Transform objectToMove;
    public Transform startPoint;
    public Transform targetPoint;
    public float speed = 0.5f;
    public float lerpIncrementor;

    protected bool objectiveStarted;
    protected bool objectiveCompleted;
    public bool ifUpdateObjective = true;

    // Use this for initialization
    void Start()
    {

    }

    public virtual void OnEnable()
    {
        StartGame();
    }

    public void StartGame()
    {
        objectiveStarted = true;
        objectiveCompleted = false;
        lerpIncrementor = 0;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if(objectiveStarted == true && objectiveCompleted == false)
        {
            lerpIncrementor += Time.deltaTime * speed;
            // The blend fraction is lerpIncrementor times deltaTime and grows over time. At speed
            // 0.5 and 60 frames per second, after one second it is about 0.5 / 60, roughly 0.008
            // of the remaining gap per frame.
            objectToMove.localPosition = Vector3.Lerp(objectToMove.localPosition, targetPoint.localPosition, lerpIncrementor * Time.deltaTime);
            objectToMove.localRotation = Quaternion.Slerp(objectToMove.localRotation, targetPoint.localRotation, (lerpIncrementor) * Time.deltaTime);

            // Unity's Vector3 equality is approximate, so arrival is caught within a small
            // tolerance. With ifUpdateObjective off, motion continues from a reset incrementor.
            if (objectToMove.localPosition == targetPoint.localPosition)
            {
                lerpIncrementor = 0;

                if(ifUpdateObjective == true)
                {
                    objectiveCompleted = true;
                    ObjectivesManager.instance.ObjectiveUpdater();
                }
            }
        }
    }
}
