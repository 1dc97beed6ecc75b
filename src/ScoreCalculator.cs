/*
 * Turns an arrow's distance from the target centre into ring points. Each Pointer holds a ring's
 * outer distance and its score. GetArrowScore checks from TenPointer outward and takes the first
 * ring whose distance is at least the arrow's; past OnePointer the score is 0. The rings only come
 * out in order when the distances grow from TenPointer to OnePointer.
 */
using UnityEngine;
[System.Serializable]
public class ScoreCalculator 
{
    public Pointer OnePointer;
    public Pointer TwoPointer;
    public Pointer ThreePointer;
    public Pointer FourPointer;
    public Pointer FivePointer;
    public Pointer SixPointer;
    public Pointer SevenPointer;
    public Pointer EightPointer;
    public Pointer NinePointer;
    public Pointer TenPointer;

    public float GetArrowScore(float arrowDistance)
    {
        // Stays 0 if no branch matches, as happens with a NaN distance, since every comparison
        // with NaN is false.
        float score = 0;
        // A boundary belongs to the inner ring. With TenPointer at 0.1 and NinePointer at 0.2, a
        // distance of 0.1 scores TenPointer's points and 0.15 scores NinePointer's.
        if (arrowDistance <= TenPointer.PointerDistance)
        {
            score = TenPointer.PointerScore;
        }
        else if (arrowDistance > TenPointer.PointerDistance && arrowDistance <= NinePointer.PointerDistance)
        {
            score = NinePointer.PointerScore;
        }
        else if (arrowDistance > NinePointer.PointerDistance && arrowDistance <= EightPointer.PointerDistance)
        {
            score = EightPointer.PointerScore;
        }
        else if (arrowDistance > EightPointer.PointerDistance && arrowDistance <= SevenPointer.PointerDistance)
        {
            score = SevenPointer.PointerScore;
        }
        else if (arrowDistance > SevenPointer.PointerDistance && arrowDistance <= SixPointer.PointerDistance)
        {
            score = SixPointer.PointerScore;
        }
        else if (arrowDistance > SixPointer.PointerDistance && arrowDistance <= FivePointer.PointerDistance)
        {
            score = FivePointer.PointerScore;
        }
        else if (arrowDistance > FivePointer.PointerDistance && arrowDistance <= FourPointer.PointerDistance)
        {
            score = FourPointer.PointerScore;
        }
        else if (arrowDistance > FourPointer.PointerDistance && arrowDistance <= ThreePointer.PointerDistance)
        {
            score = ThreePointer.PointerScore;
        }
        else if (arrowDistance > ThreePointer.PointerDistance && arrowDistance <= TwoPointer.PointerDistance)
        {
            score = TwoPointer.PointerScore;
        }
        else if (arrowDistance > TwoPointer.PointerDistance && arrowDistance <= OnePointer.PointerDistance)
        {
            score = OnePointer.PointerScore;
        }
        else if (arrowDistance > OnePointer.PointerDistance)
        {
            score = 0;
        }

        return score;
    }
}

/// <summary>
/// One ring: its outer distance and the points it awards. ArcherController also uses OnePointer's
/// distance to decide a miss.
/// </summary>
[System.Serializable]
public class Pointer
{
    public float PointerDistance;
    public int PointerScore;
}
