/*
 * Holds a reference to a SportsDataStorage asset; Start and Update are empty.
 */
using UnityEngine;

public class SportsDataManager : MonoBehaviour
{
    public SportsDataStorage sportsDataStorage;
    private void Start()
    {
    }

    private void Update()
    {
        
    }
}
