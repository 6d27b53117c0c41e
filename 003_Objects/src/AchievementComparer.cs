/*
 * Orders achievements by the difference of their ids, then by localGame with false before true,
 * then by id again in the direction isAscending picks. Compare always uses the ascending default.
 */
using System;
using System.Collections.Generic;

public class AchievementComparer : IComparer<Achievement> {
	public int Compare(Achievement x, Achievement y)
    {
        return CompareByProgress(x, y);
    }
    
    public static int CompareByProgress(Achievement a1, Achievement a2, bool isAscending = true) {
        var result = CompareByCompleted(a1, a2);
        
        if (result == 0) {
            result = a1.localGame.CompareTo(a2.localGame);
            if (result == 0) {
                result = isAscending ? CompareByID(a1, a2) : CompareByID(a2, a1);
            }
        }

        return result;
    }

    private static int CompareByCompleted(Achievement a1, Achievement a2) {
        return CompareByID(a1, a2);
    }

    private static int CompareByID(Achievement a1, Achievement a2){
        return a1.id - a2.id;
    }
}
