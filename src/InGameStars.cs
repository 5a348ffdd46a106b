/*
 * Keeps this object's child stars ordered by sequenceId and fills the won ones, staggering each
 * fill by 0.36 seconds. Init must run before Reset; UpdateStar does nothing until then.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InGameStars : MonoBehaviour 
{
    List<InGameWonStar> stars;

    public void Init()
    {
        stars = new List<InGameWonStar>(GetComponentsInChildren<InGameWonStar>());

        stars.Sort(delegate(InGameWonStar p1, InGameWonStar p2) { return p1.sequenceId.CompareTo(p2.sequenceId); });
        foreach (var star in stars)
        {
            star.Init();
        }
    }

    public void Reset()
    {
        foreach (var star in stars)
        {
            star.isWon = false;
            star.EmptyFast();
        }
    }

    public void UpdateStar(int won)
    {
        if(stars == null)
        {
            return;
        }

        // Counts of 1 to 3 only set flags and never clear them, and values outside 0 to 3 leave
        // them unchanged; indexing assumes at least three stars.
        switch(won)
        {
            case 0:
                stars[0].isWon = false;
                stars[1].isWon = false;
                stars[2].isWon = false;
                break;
            case 1:
                stars[0].isWon = true;
                break;
            case 2:
                stars[0].isWon = true;
                stars[1].isWon = true;
                break;
            case 3:
                stars[0].isWon = true;
                stars[1].isWon = true;
                stars[2].isWon = true;
                break;
        }

        float delay = 0.0f;
        foreach (var star in stars)
        {
            if (star.isWon)
            {
                star.Fill(delay);
                // Delay grows for every won star, even one Fill skips as already full: with star 0
                // full and won = 2, star 1 starts at 0.36 s.
                delay += 0.36f;
            }
        }
    }
}
