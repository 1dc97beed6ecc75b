/*
 * ScriptableObject asset, created from the Storage/SportsData menu, holding one SportData
 * reference.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SportsDataStorage", menuName = "Storage/SportsData", order = 1)]
public class SportsDataStorage : ScriptableObject
{
  public   SportData sports;
}
