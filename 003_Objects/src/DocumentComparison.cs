/*
 * Builds a random document from three rows of stamp rules, and checks the player's accept choice
 * against its BadColor flag. RandomDocument picks one colour whose name is not in whiteColors as
 * the bad colour. For each row it then narrows the caller's height, weight and age ranges using
 * that row's three number rules. From the row's first string rule it chooses preset values and a
 * colour, and the last row's choice wins.
 */
using System;
using System.Linq;
using UnityEngine;

public class DocumentComparison
{
    /// <summary>
    /// Stored as whole twelves plus a fraction of twelve, not the raw integer.
    /// </summary>
    public float height;
    public float weight;
    public float age;
    public int color;
    public bool BadColor;

    private bool documentValid;

    /// <summary>
    /// numberRules needs at least 13 entries and stringsRules at least 15, and colors must hold a
    /// colour not in whiteColors or First throws. heightRange, weightRange and ageRange are
    /// narrowed in place, so the caller sees the changes.
    /// </summary>
    public static DocumentComparison RandomDocument(int[] heightRange, float[] weightRange, int[] ageRange, int[] colors, StampDocuments.NumberRuleItem[] numberRules, StampDocuments.StringsRuleItem[] stringsRules)
    {
        string[] whiteColors = { "white", "none", "nothing" };
        // Filters out colours whose lowercase enum name is in whiteColors, shuffles the rest by
        // random sort keys, and keeps the first one's lowercase name.
        string badColor = ((C2_Comparison.SymbolicationColor)colors.Where(c => !whiteColors.Contains(((C2_Comparison.SymbolicationColor)c).ToString().ToLower())).OrderBy(c => UnityEngine.Random.value).First()).ToString().ToLower();
        string notWhiteColor = whiteColors.OrderBy(c => UnityEngine.Random.value).First();

        // Rules are laid out in groups of five per row: three number rules (height, weight, age)
        // then two string rules, so rows use number indices 0-2, 5-7 and 10-12 and string indices
        // 3-4, 8-9 and 13-14.
        StampDocuments.NumberRuleItem[,] numRules2D = new StampDocuments.NumberRuleItem[3, 3];
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                numRules2D[i, j] = numberRules[(i * 5) + j];
            }
        }

        int height = 0;
        float weight = 0;
        int age = 0;
        C2_Comparison.SymbolicationColor color = C2_Comparison.SymbolicationColor.NONE;

        for (int k = 0; k < 3; k++)
        {
            StampDocuments.NumberRuleItem[] ruleItems = new StampDocuments.NumberRuleItem[3] { numRules2D[k, 0], numRules2D[k, 1], numRules2D[k, 2] };

            StampDocuments.StringsRuleItem[] ruleItems2 = new StampDocuments.StringsRuleItem[2] { stringsRules[(k * 5) + 3], stringsRules[(k * 5) + 4] };
            // Both string rules' options are joined so the branches below can test a row's first
            // rule against options of either rule by position.
            string[] possibleOptions = (new string[][] { ruleItems2[0].Options, ruleItems2[1].Options }).SelectMany(x => x).ToArray();

            // LESS_THAN raises the lower bound and any other operator lowers the upper bound. For
            // example, range [140, 200] with LESS_THAN 150 and Equals set gives a lower bound of
            // 151.
            if (ruleItems[0].Operator == StampDocuments.NumberRuleItem.CompareOperator.LESS_THAN)
            {
                heightRange[0] = Mathf.Max(heightRange[0], ((ruleItems[0].Equals) ? 1 : 0) + ruleItems[0].Value);
            }
            else
            {
                heightRange[1] = Mathf.Min(heightRange[1], ((ruleItems[0].Equals) ? 0 : 1) + ruleItems[0].Value);
            }
            if (ruleItems[1].Operator == StampDocuments.NumberRuleItem.CompareOperator.LESS_THAN)
            {
                // Weight uses a 0.1 step instead of 1: LESS_THAN 60 with Equals gives a lower
                // bound of 60.1.
                weightRange[0] = Mathf.Max(weightRange[0], ruleItems[1].Value + ((ruleItems[1].Equals) ? 0.1f : 0.0f));
            }
            else
            {
                weightRange[1] = Mathf.Min(weightRange[1], ruleItems[1].Value - ((ruleItems[1].Equals) ? 0.0f : 0.1f));
            }
            if (ruleItems[2].Operator == StampDocuments.NumberRuleItem.CompareOperator.LESS_THAN)
            {
                ageRange[0] = Mathf.Max(ageRange[0], ((ruleItems[2].Equals) ? 1 : 0) + ruleItems[2].Value);
            }
            else
            {
                ageRange[1] = Mathf.Min(ageRange[1], ((ruleItems[2].Equals) ? 0 : 1) + ruleItems[2].Value);
            }

            // Each row sets the document values by its own first string rule, over those of the
            // rows before it.
            StampDocuments.StringsRuleItem ruleItem = ruleItems2[0];
            if (ruleItem != null)
            {
                // The six branches test options in order, with IsInversion flipping the test in
                // the first, third and fifth branches. The age is a fixed offset (used only when
                // inverted) plus the Value of this row's number rule at index k.
                if (ruleItem.IsInversion ? !ruleItem.Options.Contains(possibleOptions[0]) : ruleItem.Options.Contains(possibleOptions[0]))
                {
                    height = 182;
                    weight = 150;
                    age = (ruleItem.IsInversion ? 127 : 0) + ((k == 0) ? ruleItems[0].Value : ((k == 1) ? ruleItems[1].Value : ruleItems[2].Value));
                }
                else if (ruleItem.Options.Contains(possibleOptions[1]))
                {
                    height = 131;
                    weight = 97;
                    age = (ruleItem.IsInversion ? 49 : 0) + ((k == 0) ? ruleItems[0].Value : ((k == 1) ? ruleItems[1].Value : ruleItems[2].Value));
                }
                else if (ruleItem.IsInversion ? !ruleItem.Options.Contains(possibleOptions[2]) : ruleItem.Options.Contains(possibleOptions[2]))
                {
                    height = 162;
                    weight = 105;
                    age = (ruleItem.IsInversion ? 73 : 0) + ((k == 0) ? ruleItems[0].Value : ((k == 1) ? ruleItems[1].Value : ruleItems[2].Value));
                }
                else if (ruleItem.Options.Contains(possibleOptions[3]))
                {
                    height = 140;
                    weight = 150;
                    age = (ruleItem.IsInversion ? 61 : 0) + ((k == 0) ? ruleItems[0].Value : ((k == 1) ? ruleItems[1].Value : ruleItems[2].Value));
                }
                else if (ruleItem.IsInversion ? !ruleItem.Options.Contains(possibleOptions[4]) : ruleItem.Options.Contains(possibleOptions[4]))
                {
                    height = 160;
                    weight = 190;
                    age = (ruleItem.IsInversion ? 70 : 0) + ((k == 0) ? ruleItems[0].Value : ((k == 1) ? ruleItems[1].Value : ruleItems[2].Value));
                }
                else if (ruleItem.Options.Contains(possibleOptions[5]))
                {
                    height = 128;
                    weight = 90;
                    age = (ruleItem.IsInversion ? 52 : 0) + ((k == 0) ? ruleItems[0].Value : ((k == 1) ? ruleItems[1].Value : ruleItems[2].Value));
                }

                // A value outside its range is moved back inside by up to 19 (20.0 for weight)
                // from the bound it crossed. A row where no branch matched keeps earlier values,
                // and a starting 0 is raised near the lower bound.
                if (height < heightRange[0])
                {
                    height = heightRange[0] + UnityEngine.Random.Range(0, 20);
                }
                else if (height > heightRange[1])
                {
                    height = heightRange[1] - UnityEngine.Random.Range(0, 20);
                }

                if (weight < weightRange[0])
                {
                    weight = weightRange[0] + UnityEngine.Random.Range(0f, 20f);
                }
                else if (weight > weightRange[1])
                {
                    weight = weightRange[1] - UnityEngine.Random.Range(0f, 20f);
                }

                if (age < ageRange[0])
                {
                    age = ageRange[0] + UnityEngine.Random.Range(0, 20);
                }
                else if (age > ageRange[1])
                {
                    age = ageRange[1] - UnityEngine.Random.Range(0, 20);
                }

                // Options containing the bad colour give the bad colour, or the chosen white-list
                // name when inverted; otherwise the two are swapped. The enum is searched by
                // lowercase name, and color is unchanged if no name matches.
                if (ruleItem.Options.Contains(badColor))
                {
                    if (ruleItem.IsInversion)
                    {
                        foreach (C2_Comparison.SymbolicationColor col in Enum.GetValues(typeof(C2_Comparison.SymbolicationColor)).Cast<C2_Comparison.SymbolicationColor>())
                        {
                            if (col.ToString().ToLower() == notWhiteColor)
                            {
                                color = col;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (C2_Comparison.SymbolicationColor col in Enum.GetValues(typeof(C2_Comparison.SymbolicationColor)).Cast<C2_Comparison.SymbolicationColor>())
                        {
                            if (col.ToString().ToLower() == badColor)
                            {
                                color = col;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (ruleItem.IsInversion)
                    {
                        foreach (C2_Comparison.SymbolicationColor col in Enum.GetValues(typeof(C2_Comparison.SymbolicationColor)).Cast<C2_Comparison.SymbolicationColor>())
                        {
                            if (col.ToString().ToLower() == badColor)
                            {
                                color = col;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (C2_Comparison.SymbolicationColor col in Enum.GetValues(typeof(C2_Comparison.SymbolicationColor)).Cast<C2_Comparison.SymbolicationColor>())
                        {
                            if (col.ToString().ToLower() == notWhiteColor)
                            {
                                color = col;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Integer division splits height by twelve: 182 becomes 15 + 2/12, about 15.167. BadColor
        // holds when a colour was set and its lowercase name is contained in the bad colour's
        // name.
        return new DocumentComparison
        {
            height = Mathf.Floor(height / 12) + ((height % 12) / 12f),
            weight = weight,
            age = age,
            color = (int)color,
            BadColor = ((color != C2_Comparison.SymbolicationColor.NONE) && badColor.Contains(color.ToString().ToLower()))
        };
    }

    public bool IsChoiceCorrect(bool accepted)
    {
        // The choice is correct when it is the opposite of BadColor: accepting a clean document or
        // rejecting a bad-colour one returns true.
        return accepted != BadColor;
    }
}
