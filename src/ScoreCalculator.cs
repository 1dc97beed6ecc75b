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

    /// <summary>
    /// Maps an arrow's distance from the target centre to a ring score. Rings must be configured
    /// with increasing PointerDistance from TenPointer out to OnePointer, or later bands become
    /// unreachable.
    /// </summary>
    public float GetArrowScore(float arrowPoint)
    {
        float score = 0;
        // A distance exactly on a ring boundary takes the inner, higher score because every test
        // uses <=.
        if (arrowPoint <= TenPointer.PointerDistance)
        {
            score = TenPointer.PointerScore;
        }
        else if (arrowPoint > TenPointer.PointerDistance && arrowPoint <= NinePointer.PointerDistance)
        {
            score = NinePointer.PointerScore;
        }
        else if (arrowPoint > NinePointer.PointerDistance && arrowPoint <= EightPointer.PointerDistance)
        {
            score = EightPointer.PointerScore;
        }
        else if (arrowPoint > EightPointer.PointerDistance && arrowPoint <= SevenPointer.PointerDistance)
        {
            score = SevenPointer.PointerScore;
        }
        else if (arrowPoint > SevenPointer.PointerDistance && arrowPoint <= SixPointer.PointerDistance)
        {
            score = SixPointer.PointerScore;
        }
        else if (arrowPoint > SixPointer.PointerDistance && arrowPoint <= FivePointer.PointerDistance)
        {
            score = FivePointer.PointerScore;
        }
        else if (arrowPoint > FivePointer.PointerDistance && arrowPoint <= FourPointer.PointerDistance)
        {
            score = FourPointer.PointerScore;
        }
        else if (arrowPoint > FourPointer.PointerDistance && arrowPoint <= ThreePointer.PointerDistance)
        {
            score = ThreePointer.PointerScore;
        }
        else if (arrowPoint > ThreePointer.PointerDistance && arrowPoint <= TwoPointer.PointerDistance)
        {
            score = TwoPointer.PointerScore;
        }
        else if (arrowPoint > TwoPointer.PointerDistance && arrowPoint <= OnePointer.PointerDistance)
        {
            score = OnePointer.PointerScore;
        }
        else if (arrowPoint > OnePointer.PointerDistance)
        {
            score = 0;
        }

        return score;
    }
}

[System.Serializable]
public class Pointer
{
    public float PointerDistance;
    public int PointerScore;
}
