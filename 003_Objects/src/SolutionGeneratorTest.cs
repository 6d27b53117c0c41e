/*
 * Walks a 15-slot integer counter through its arrangements and stores in solutions a copy of each
 * arrangement that CheckCriteria accepts, judged by where values sit relative to 8. GenAll seeds
 * the shared solution array and runs a single check pass. It then steps the counter from slot 14
 * with carries toward slot 0, testing each arrangement before stepping, and ends with one
 * conditional check. Each Condition method reads solution through Array.IndexOf and returns false
 * only for one placement around 8, and the Pattern methods test placements of a value against 0 on
 * the same array. All checks read solution, so GenAll must create it first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SolutionGeneratorTest : MonoBehaviour
{
    /// <summary>
    /// Current arrangement of N slots, changed in place by GenAll's counter; every Condition,
    /// Pattern, Is and Contains call reads it.
    /// </summary>
    private int[] solution;
    /// <summary>
    /// Slot count: the length of every snapshot Increment stores and the top index (N - 1) where
    /// GenAll's counter steps.
    /// </summary>
    private const int N = 15;
    private int solutionCount;
    private string[] _colors;
    private string activeGooseColor;

    /// <summary>
    /// Arrangements accepted by CheckCriteria, each a separate copy added by Increment.
    /// NonSerialized keeps Unity from serializing this public field, and GenAll replaces it with a
    /// new empty list on each call.
    /// </summary>
    [NonSerialized] public List<int[]> solutions;

    void Start()
    {
    }

    /// <summary>
    /// Works in three stages on a fresh solution and solutions: a check pass on a fixed seed, the
    /// counter walk, and a last check of the final arrangement. Its only outputs are the solutions
    /// list and two log lines.
    /// </summary>
    public void GenAll()
    {
        int i, n = N;
        solution = new int[n];
        solutions = new List<int[]>();
        // Seeds slot i with -14 - i, so the array runs -14, -15, ..., -28 for N = 15.
        for (i = 0; i < n; ++i) solution[i] = -i + (-N + 1);
        _colors = new string[]
        {
            "BLACK",
            "BLUE",
            "BROWN",
            "RED",
            "ORANGE",
            "YELLOW",
            "WHITE",
            "PURPLE",
            "GRAY",
            "GREEN",
            "ORANGE",
            "RED",
            "WHITE",
            "YELLOW",
            "BLUE"
        };

        var x = 0;
        bool loop = true;

        // None of the seeded values is 8, so Condition9 returns true, CheckCriteria returns false
        // on the first pass, loop is cleared, and the log shows X: 1.
        do
        {
            if (CheckCriteria())
            {
                Increment();

            }
            else
            {
                loop = false;
            }

            x++;
        } while (loop);

        Debug.Log("X: " + x);

        solution = new int[n];

        // Reseeds for the counter: slot 0 gets 0 and each slot i > 0 gets i - 15. For example,
        // slot 1 = 16 % 15 - 15 = -14 and slot 14 = 29 % 15 - 15 = -1.
        for (i = 0; i < n; ++i) solution[i] = ((N + i) % N) - (i > 0 ? N : 0);
        var dauki = 0;
        loop = true;

        // The loop ends once loop is cleared by the check below or slot 0 rolls over. The
        // arrangement that triggered the exit was already tested at the top of that pass.
        while (true)
        {
            // Each accepted arrangement is copied by Increment before the counter below changes
            // solution in place.
            if (CheckCriteria())
            {
                Increment();
            }

            if(loop == false)
                break;

            // While solutions is still empty, Contains returns false, so this exit test only
            // starts once at least one arrangement has been accepted.
            int[] indexes;
            // Contains returns solution itself as indexes, and max is its last slot.
            if (Contains(8, out indexes))
            {
                var max = indexes.Length - 1;

                var indexOfEightNatural = Array.IndexOf(solution, 8);
                // The two comparisons together mean 8 sits anywhere except the last slot. Clearing
                // loop here still lets one more counter step run and be checked at the top of the
                // next pass before the break.
                if (indexOfEightNatural < max || indexOfEightNatural > max)
                {
                    loop = false;
                }
            }

            // Advances the counter by one in the last slot; the loop below carries toward slot 0.
            ++solution[N - 1];

            // Descending order lets a carry cascade within one pass. Example: slot 14 at 14
            // becomes 15, resets to -14 and adds 1 to slot 13; if slot 13 then equals 14, it
            // resets to -13 on the next iteration and slot 12 gains 1.
            for (int i1 = (N - 1); i1 > 0; --i1)
            {
                // Slot i rolls over when it reaches i + 1 and resets to -i. Slot 0 is not reset;
                // the enumeration ends once it reaches 1.
                if (solution[i1] == i1 + 1)
                {
                    solution[i1] = -i1;
                    solution[i1 - 1] += 1;
                }
            }

            // dauki counts counter steps and is logged when GenAll finishes.
            dauki++;

            // Slot 0 starts at 0 and only changes through carries, so this exit comes once slot 1,
            // seeded at -14, has climbed to 2 and rolled over.
            if (solution[0] == 1)
                break;
        }

        // Sets loop if any slot i holds N - i (for example, slot 14 holding 1 or slot 0 holding
        // 15); only then is the final arrangement checked and possibly stored.
        loop = false;
        for (int i1 = (N - 1); i1 >= 0; --i1)
        {
            if (solution[i1] == (N - i1))
            {
                loop = true;
            }
        }
        if (loop)
        {
            if (CheckCriteria())
            {
                Increment();
            }
        }
        Debug.Log("dauki " + dauki);
        return;
    }

    /// <summary>
    /// Returns true only when Condition9 returns false, meaning 8 is present with 11 exactly two
    /// slots after it, and ConditionAll also returns false, so all twelve conditions must return
    /// false. Condition9 returns true when 8 is absent, so an arrangement without 8 is always
    /// rejected.
    /// </summary>
    public bool CheckCriteria()
    {
        if(!Condition9())
        {
           
        }
        else return false;

        if (!ConditionAll())
        {
            return true;
        }

        else
            return false;
    }

    /// <summary>
    /// The conditions only read solution, so short-circuiting at the first true changes the cost,
    /// not the result.
    /// </summary>
    private bool ConditionAll()
    {
        return (Condition1_13() ||
                Condition2_11() ||
                Condition3() ||
                Condition4() ||
                Condition5_6_15() ||
                Condition7() ||
                Condition8_16() ||
                Condition9() ||
                Condition10() ||
                Condition12() ||
                Condition14() ||
                Condition17_18());
    }

    /// <summary>
    /// Returns false only when both 2 and 13 have the index directly after 8's; any other layout
    /// gives true.
    /// </summary>
    private bool Condition1_13()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        // IndexOf returns -1 for a missing value. Every condition treats a missing 8 as not
        // matching and returns true, which makes CheckCriteria reject the arrangement.
        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_2 = Array.IndexOf(solution, 2);
        var index_of_13 = Array.IndexOf(solution, 13);


        if (index_of_2 - 1 == index_of_8)
        {

        }
        else return true;
              if (index_of_13 - 1 == index_of_8)
        {

        }
        else
            return true;

        return false;
    }

    /// <summary>
    /// Returns true at once unless 13 and 11 both have the index two past 8's; then false if the
    /// distances from 8 to 12 and from 8 to 9 differ by anything but 1. If they differ by exactly
    /// 1, the second block returns false when 13 and 11 both index two slots before 8, and true
    /// otherwise.
    /// </summary>
    private bool Condition2_11()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_13 = Array.IndexOf(solution, 13);
        var index_of_11 = Array.IndexOf(solution, 11);


        if(index_of_13 == index_of_8 + 2 && index_of_11 == index_of_13)
        {
            var x = Array.IndexOf(solution, 9);

            var index_of_12 = Array.IndexOf(solution, 12);

            // Example: 8 at 3, 12 at 7 and 9 at 5 give diff 4 and diff2 2, so diff3 is 2 and the
            // method returns false.
            var diff = Mathf.Abs(index_of_12 - index_of_8);

            var diff2 = Mathf.Abs(x - index_of_8);

            var diff3 = Mathf.Abs(diff - diff2);

            if (diff3 == 1)
            {

            }
            else
            {
                return false;
            }
        }

        else
        {
            return true;
        }

        if(index_of_13 + 2 == index_of_8 && index_of_13 == index_of_11)
        {
            var x = Array.IndexOf(solution, 9);

            var index_of_12 = Array.IndexOf(solution, 12);

            // Here diff is measured from 11's slot, which this block requires to be two slots
            // before 8.
            var diff = Mathf.Abs(index_of_12 - index_of_11);

            var diff2 = Mathf.Abs(x - index_of_8);

            var diff3 = Mathf.Abs(diff - diff2);

            if (diff3 == 1)
            {

            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false only when 7 is directly after 8.
    /// </summary>
    private bool Condition3()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_7 = Array.IndexOf(solution, 7);

        if(index_of_7 -1== index_of_8)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns false only when 0 is directly after 8.
    /// </summary>
    private bool Condition4()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_0 = Array.IndexOf(solution, 0);

        if (index_of_0 - 1 == index_of_8)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private bool Condition5_6_15()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_5 = Array.IndexOf(solution, 5);
        var index_of_2 = Array.IndexOf(solution, 2);
        var index_of_1 = Array.IndexOf(solution, 1);

        // && binds tighter than ||, so this passes when 5 is three slots after 8 and 2 shares 5's
        // index, or else whenever 2 and 1 have the same index, which also holds when both are
        // missing (both -1).
        if(index_of_5 == index_of_8 + 3&& index_of_2 == index_of_5|| index_of_2 == index_of_1)
        {

        }
        else
        {
            return true;
        }

        // x is the slot before 8, and 12's and 6's distances from it are compared. Example: 8 at 5
        // gives x 4; 12 at 7 and 6 at 2 give 3 and 2, so diff3 is 1 and the method returns false.
        var x = index_of_8 - 1;

        var diff = Mathf.Abs(Array.IndexOf(solution, 12) - x);
        var diff2 = Mathf.Abs(x - Array.IndexOf(solution, 6));
        var diff3 = Mathf.Abs(diff - diff2);

        if (diff3 == 1)
        {

        }
        else
            return true;
        return false;
    }

    /// <summary>
    /// Returns false only when 13 is two slots before 8.
    /// </summary>
    private bool Condition7()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_13 = Array.IndexOf(solution, 13);

        if (index_of_13 == index_of_8 - 2)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private bool Condition8_16()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        // index_of_10 holds the position of 14; the method returns false only when 14 is two slots
        // before 8.
        var index_of_10 = Array.IndexOf(solution, 14);
        if (index_of_10 == index_of_8 - 2)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns false only when 11 is two slots after 8; CheckCriteria needs this false before it
    /// consults the other conditions.
    /// </summary>
    private bool Condition9()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_11 = Array.IndexOf(solution, 11);

        if (index_of_11 - 2 == index_of_8)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns false whenever 12 is directly before 8, and true otherwise.
    /// </summary>
    private bool Condition10()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_12 = Array.IndexOf(solution, 12);

        if (index_of_12 == index_of_8 - 1)
        {
            var x = Array.IndexOf(solution, 11);

            var index_of_13 = Array.IndexOf(solution, 13);

            // index_of_13 - index_of_8 + 1 is 13's offset from the slot before 8, which is 12's
            // slot here; diff2 measures 11 the same way.
            var diff = Mathf.Abs(index_of_13 - index_of_8 + 1);
            var diff2 = Mathf.Abs(x - index_of_8 + 1);

            var diff3 = Mathf.Abs(diff - diff2);

            if (diff3 == 1)
            {

            }
            else
            {
                return false;
            }

        }
        else
            return true;

        return false;
    }

    /// <summary>
    /// Returns false whenever 3 is four slots after 8, and true otherwise.
    /// </summary>
    private bool Condition12()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_3 = Array.IndexOf(solution, 3);

        if (index_of_3 == index_of_8 + 4)
        {
            var x = Array.IndexOf(solution, 2);

            if(x + 1 == index_of_3)
            {
                return false;
            }

            var index_of_11 = Array.IndexOf(solution, 11);

            // x - index_of_8 + 3 is 2's offset from the slot three before 8; diff2 measures 11
            // from the same slot.
            var diff = Mathf.Abs(x - index_of_8 + 3);
            var diff2 = Mathf.Abs(index_of_11 - index_of_8 + 3);

            var diff3 = Mathf.Abs(diff - diff2);

            if (diff3 == 1)
            {

            }
            else
            {
                return false;
            }

        }
        else
            return true;

        return false;
    }

    /// <summary>
    /// Returns false only when 11 is two slots after 8, the same placement Condition9 tests.
    /// </summary>
    private bool Condition14()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }

        var index_of_11 = Array.IndexOf(solution, 11);
        if (index_of_11 == index_of_8 + 2)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// index_of_15 holds the position of 14. diff is 6's distance from the slot after 8 and diff2
    /// is 14's distance from the slot before 8; false when they differ by exactly 1. Example: 8 at
    /// 5, 6 at 9 and 14 at 2 give 3 and 2, so false.
    /// </summary>
    private bool Condition17_18()
    {
        int index_of_8 = Array.IndexOf(solution, 8);

        if (index_of_8 == -1)
        {
            return true;
        }
        var x = Array.IndexOf(solution, 6);

        var index_of_15 = Array.IndexOf(solution, 14);

        var diff = Mathf.Abs(x - index_of_8 - 1);

        var diff2 = Mathf.Abs(index_of_15 - index_of_8 + 1);

        var diff3 = Mathf.Abs(diff - diff2);

        if (diff3 == 1)
        {

        }
        else return true;

        return false;
    }

    /// <summary>
    /// Stores a copy rather than solution itself, because GenAll keeps changing solution in place;
    /// a stored reference would follow every later step. The copy length is the smaller of the two
    /// lengths, which is N while solution has N slots.
    /// </summary>
    public void Increment()
    {
        int[] angleArray = new int[N];
        Array.Copy(solution, angleArray, solution.Length < angleArray.Length
            ? solution.Length
            : angleArray.Length);

        solutions.Add(angleArray);
    }

    /// <summary>
    /// True when any slot of solution holds i.
    /// </summary>
    public bool Contains(int i)
    {
        return System.Linq.Enumerable.Contains(solution, i);
    }

    /// <summary>
    /// Each pass of the loop tests solution itself, so the result is false with indexes null when
    /// solutions is empty, and otherwise whether solution holds i. On true, indexes is the live
    /// solution array, so later counter steps change what it shows.
    /// </summary>
    public bool Contains(int i, out int[] indexes)
    {
        indexes = null;
        foreach (var one in solutions)
        {
            if (Array.Exists(solution, x => x.Equals(i)))
            {
                indexes = solution;
                return true;
            }
            else indexes = null;
        }
        return false;
    }

    /// <summary>
    /// Throws IndexOutOfRangeException when i is outside 0 to N - 1.
    /// </summary>
    public bool Is(int i, int v)
    {
        return solution[i] == v;
    }

    /// <summary>
    /// Returns false when slot 0 already holds i. Otherwise x is i's slot and x0 is the value at
    /// slot x minus 0's index, and each difference compares x0 with one of slots x - 4 to x + 4.
    /// Only i = 4, 5, 9 and 10 have accepting layouts; any other i returns false.
    /// </summary>
    bool Pattern1(int i)
    {
        if (Is(0, i))
        {
            return false;
        }
        else
        {
            // All eight neighbour reads run before the switch, so i must sit at index 4 to 10 and
            // x minus 0's index must fall in 0 to 14, or a read throws IndexOutOfRangeException. A
            // missing i gives x = -1 and also throws.
            var x = Array.IndexOf(solution, i);

            var xLDB = x - 1;
            var xLDA = x - 2;
            var xLDC = x - 3;
            var xLDD = x - 4;

            var xRIB = x + 1;
            var xRIA = x + 2;
            var xRIC = x + 3;
            var xRID = x + 4;

            // Example: i at slot 6 and 0 at slot 2 give xBoth 4, so x0 = solution[4].
            var xBoth = x - Array.IndexOf(solution, 0);

            var x0 = solution[xBoth];

            // Left values are x0 minus the slot, right values are the slot minus x0; B, A, C and D
            // stand for offsets 1, 2, 3 and 4.
            var xLDB0 = x0 - solution[xLDB];
            var xLDA0 = x0 - solution[xLDA];
            var xLDC0 = x0 - solution[xLDC];
            var xLDD0 = x0 - solution[xLDD];

            var xRDB0 = solution[xRIB] - x0;
            var xRDA0 = solution[xRIA] - x0;
            var xRDC0 = solution[xRIC] - x0;
            var xRDD0 = solution[xRID] - x0;

            switch (i)
            {
                // For 4, x0 must exceed slots x - 1 to x - 4 by 4, 3, 2 and 1, and slot x + 1 must
                // exceed x0 by 1. Example: x0 = 10 with slots x - 4 to x - 1 holding 9, 8, 7, 6
                // and slot x + 1 holding 11.
                case 4:
                    switch (xLDB0)
                    {
                        case 4:
                            switch (xLDA0)
                            {
                                case 3:
                                    switch (xLDC0)
                                    {
                                        case 2:
                                            switch (xLDD0)
                                            {
                                                case 1:
                                                    switch (xRDB0)
                                                    {
                                                        case 1:
                                                            return true;

                                                    }

                                                    break;

                                            }

                                            break;

                                    }

                                    break;

                            }

                            break;

                    }

                    break;

                // For 5, slot x - 1 must be 1 below x0, and slots x + 1 to x + 4 must exceed x0 by
                // 4, 3, 2 and 1.
                case 5:
                    switch (xLDB0)
                    {
                        case 1:
                            switch (xRDB0)
                            {
                                case 4:
                                    switch (xRDA0)
                                    {
                                        case 3:
                                            switch (xRDC0)
                                            {
                                                case 2:
                                                    switch (xRDD0)
                                                    {
                                                        case 1:
                                                            return true;
                                                    }
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                    break;

                // For 9, x0 must exceed slots x - 1 to x - 4 by 1, 2, 3 and 4, and slots x + 1 to
                // x + 4 must exceed x0 by 1, 3, 4 and 2.
                case 9:
                    switch (xLDA0)
                    {
                        case 2:
                            switch (xLDB0)
                            {
                                case 1:
                                    switch (xLDC0)
                                    {
                                        case 3:
                                            switch (xLDD0)
                                            {
                                                case 4:
                                                    switch (xRDB0)
                                                    {
                                                        case 1:
                                                            switch (xRDA0)
                                                            {
                                                                case 3:
                                                                    switch (xRDC0)
                                                                    {
                                                                        case 4:
                                                                            switch (xRDD0)
                                                                            {
                                                                                case 2:
                                                                                    return true;
                                                                            }
                                                                            break;
                                                                    }
                                                                    break;
                                                            }
                                                            break;
                                                    }

                                                    break;

                                            }

                                            break;

                                    }

                                    break;

                            }

                            break;

                    }

                    break;

                // For 10, slots x + 1 to x + 4 must exceed x0 by 1, 2, 3 and 4, and x0 must exceed
                // slots x - 1 to x - 4 by 1, 2, 4 and 3.
                case 10:
                    switch (xRDB0)
                    {
                        case 1:
                            switch (xRDA0)
                            {
                                case 2:
                                    switch (xRDC0)
                                    {
                                        case 3:
                                            switch (xRDD0)
                                            {
                                                case 4:
                                                    switch (xLDB0)
                                                    {
                                                        case 1:
                                                            switch (xLDA0)
                                                            {
                                                                case 2:
                                                                    switch (xLDC0)
                                                                    {
                                                                        case 4:
                                                                            switch (xLDD0)
                                                                            {
                                                                                case 3:
                                                                                    return true;
                                                                            }
                                                                            break;
                                                                    }
                                                                    break;
                                                            }
                                                            break;
                                                    }

                                                    break;

                                            }

                                            break;

                                    }

                                    break;

                            }

                            break;

                    }

                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// k is 1 for i below 9 and 2 otherwise, and slot 0 must hold i + k; since IndexOf returns the
    /// first match, iPi is then 0. Passes when i - k and i + k are not two slots apart and both sit
    /// one slot from 0's index. Example: i = 5 needs 6 in slot 0 and looks up 4.
    /// </summary>
    bool Pattern2(int i)
    {
        if (Is(0, (i < 9 ? 1 : 2) + i))
        {
        }
        else return false;

        var in0 = Array.IndexOf(solution, 0);
        var iNi = Array.IndexOf(solution, i - (i < 9 ? 1 : 2));
        var iPi = Array.IndexOf(solution, i + (i < 9 ? 1 : 2));
        if (System.Math.Abs(iPi - iNi) != 2)
        {
        }
        else return false;
        if (System.Math.Abs(iNi - in0) == 1)
        {
        }
        else return false;
        if (System.Math.Abs(iPi - in0) == 1)
        {
        }
        else return false;
        return true;
    }

    /// <summary>
    /// Same gate and lookups as Pattern2, but i - k and i + k must both sit two slots from 0's
    /// index.
    /// </summary>
    bool Pattern3(int i)
    {
        if (Is(0, (i < 9 ? 1 : 2) + i))
        {
        }
        else return false;

        var in0 = Array.IndexOf(solution, 0);
        var iNi = Array.IndexOf(solution, i - (i < 9 ? 1 : 2));
        var iPi = Array.IndexOf(solution, i + (i < 9 ? 1 : 2));
        if (System.Math.Abs(iPi - iNi) != 2)
        {
        }
        else return false;
        if (System.Math.Abs(iNi - in0) == 2)
        {
        }
        else return false;
        if (System.Math.Abs(iPi - in0) == 2)
        {
        }
        else return false;
        return true;
    }

    /// <summary>
    /// Same gate and lookups as Pattern2, with a required distance of three slots from 0's index.
    /// </summary>
    bool Pattern4(int i)
    {
        if (Is(0, (i < 9 ? 1 : 2) + i))
        {
        }
        else return false;

        var in0 = Array.IndexOf(solution, 0);
        var iNi = Array.IndexOf(solution, i - (i < 9 ? 1 : 2));
        var iPi = Array.IndexOf(solution, i + (i < 9 ? 1 : 2));
        if (System.Math.Abs(iPi - iNi) != 2)
        {
        }
        else return false;
        if (System.Math.Abs(iNi - in0) == 3)
        {
        }
        else return false;
        if (System.Math.Abs(iPi - in0) == 3)
        {
        }
        else return false;
        return true;
    }

    /// <summary>
    /// Needs i - k and i + k exactly two slots apart, and i, i - k and i + k each four slots from
    /// 0's index. A final check then looks at the slot five away from 0's index.
    /// </summary>
    bool Pattern5(int i)
    {
        if (Is(0, (i < 9 ? 1 : 2) + i))
        {
        }
        else return false;

        var in0 = Array.IndexOf(solution, 0);
        var iNi = Array.IndexOf(solution, i - (i < 9 ? 1 : 2));
        var iPi = Array.IndexOf(solution, i + (i < 9 ? 1 : 2));
        if (System.Math.Abs(iPi - iNi) == 2)
        {
        }
        else return false;

        var in0i = System.Math.Abs(in0 - Array.IndexOf(solution, i));

        if (in0i == 4)
        {
        }
        else
        {
            return false;
        }
        
        if (System.Math.Abs(iNi - in0) == 4)
        {
        }
        else return false;
        if (System.Math.Abs(iPi - in0) == 4)
        {
        }
        else return false;


        var _thothcheck = Array.IndexOf(solution, 0);

        int _i;
        // Steps forward five from 0's index unless that passes slot 14: 0 at 12 gives slot 7, 0 at
        // 3 gives slot 8, and a missing 0 (index -1) gives slot 4.
        if (_thothcheck + 5 > 14)
        {
            _i = _thothcheck - 5;
        }
        else
        {
            _i = _thothcheck + 5;
        }

        var iPiP = _i;
        // Rejects when that slot is i + k's slot or holds 0.
        if (iPiP.Equals(iPi) || solution[iPiP] == 0)
        {
            return false;
        }
        else return true;
    }

    /// <summary>
    /// The slot test is signed, so i + k must sit exactly two slots after i - k, and neither may be
    /// five slots from 0's index.
    /// </summary>
    bool Pattern6(int i)
    {
        if (Is(0, (i < 9 ? 1 : 2) + i))
        {
        }
        else return false;

        var in0 = Array.IndexOf(solution, 0);
        var iNi = Array.IndexOf(solution, i - (i < 9 ? 1 : 2));
        var iPi = Array.IndexOf(solution, i + (i < 9 ? 1 : 2));
        if ((iPi - iNi == 2))
        {
        }
        else return false;
        if (System.Math.Abs(iNi - in0) != 5)
        {
        }
        else return false;
        if (System.Math.Abs(iPi - in0) != 5)
        {
        }
        else return false;
        return true;
    }

    /// <summary>
    /// Needs i + k exactly two slots after i - k (signed), i - k not five slots from 0's index, and
    /// i + k exactly five slots from it.
    /// </summary>
    bool Pattern7(int i)
    {
        if (Is(0, (i < 9 ? 1 : 2) + i))
        {
        }
        else return false;

        var in0 = Array.IndexOf(solution, 0);
        var iNi = Array.IndexOf(solution, i - (i < 9 ? 1 : 2));
        var iPi = Array.IndexOf(solution, i + (i < 9 ? 1 : 2));
        if ((iPi - iNi == 2))
        {
        }
        else return false;
        if (System.Math.Abs(iNi - in0) != 5)
        {
        }
        else return false;
        if (System.Math.Abs(iPi - in0) == 5)
        {
        }
        else return false;
        return true;
    }

    /// <summary>
    /// Needs i + k exactly two slots after i - k (signed), i - k exactly five slots from 0's index,
    /// and i + k not five slots from it.
    /// </summary>
    bool Pattern8(int i)
    {
        if (Is(0, (i < 9 ? 1 : 2) + i))
        {
        }
        else return false;

        var in0 = Array.IndexOf(solution, 0);
        var iNi = Array.IndexOf(solution, i - (i < 9 ? 1 : 2));
        var iPi = Array.IndexOf(solution, i + (i < 9 ? 1 : 2));
        if ((iPi - iNi == 2))
        {
        }
        else return false;
        if (System.Math.Abs(iNi - in0) == 5)
        {
        }
        else return false;
        if (System.Math.Abs(iPi - in0) != 5)
        {
        }
        else return false;
        return true;
    }

    /// <summary>
    /// Needs i - k and i + k not adjacent, and neither five slots from 0's index.
    /// </summary>
    bool Pattern9(int i)
    {
        if (Is(0, (i < 9 ? 1 : 2) + i))
        {
        }
        else return false;

        var in0 = Array.IndexOf(solution, 0);
        var iNi = Array.IndexOf(solution, i - (i < 9 ? 1 : 2));
        var iPi = Array.IndexOf(solution, i + (i < 9 ? 1 : 2));
        if (System.Math.Abs(iPi - iNi) != 1)
        {
        }
        else return false;
        if (System.Math.Abs(iNi - in0) != 5)
        {
        }
        else return false;
        if (System.Math.Abs(iPi - in0) != 5)
        {
        }
        else return false;
        return true;
    }

    /// <summary>
    /// Needs i + k exactly two slots after i - k (signed), i - k not five slots from 0's index, and
    /// i + k exactly five slots from it.
    /// </summary>
    bool Pattern10(int i)
    {
        if (Is(0, (i < 9 ? 1 : 2) + i))
        {
        }
        else return false;

        var in0 = Array.IndexOf(solution, 0);
        var iNi = Array.IndexOf(solution, i - (i < 9 ? 1 : 2));
        var iPi = Array.IndexOf(solution, i + (i < 9 ? 1 : 2));
        if ((iPi - iNi == 2))
        {
        }
        else return false;
        if (System.Math.Abs(iNi - in0) != 5)
        {
        }
        else return false;
        if (System.Math.Abs(iPi - in0) == 5)
        {
        }
        else return false;
        return true;
    }
}
