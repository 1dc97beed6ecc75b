/*
 * Declares a MonoBehaviour with no fields, methods or behaviour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PTProgressBar : MonoBehaviour
{

    
}
