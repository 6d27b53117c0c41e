/*
 * Sets three difficulty star images to match a difficulty, given either as a role's chosen
 * GGD_PLATFORM_DIFFICULTY or as an int. Both overloads load two sprites from Resources, picking
 * the _CS variants when GameServices reports role-play mode, and then set the star images left to
 * right. The harder the difficulty, the more slots get ggdDifficultyStar instead of
 * ggdDifficultyStarGold.
 */
#region

using Objects;
using Objects.PlayerRoles;
using UnityEngine;
using UnityEngine.UI;
using TALTANOR.Extensions;

#endregion

public static class UIDifficultyHelper {
    /// <summary>
    /// Easy puts ggdDifficultyStar in slot 0 and ggdDifficultyStarGold in slots 1 and 2, normal
    /// puts it in slots 0 and 1, and hard puts it in all three; any other value leaves the images
    /// untouched. The array needs at least three images.
    /// </summary>
    public static void SetDifficultyStars(GGDRole playerRole, Image[] DifficultyStarImages) {
        // Loaded as Object and cast to Sprite at each use; the path ends in _CS in role-play mode.
        UnityEngine.Object ggdDifficultyStar = null;
        if (GameServices.IsGGDRolePlay())
            ggdDifficultyStar = Resources.Load<Object>("Images/star_easy_ONE_CS");
        else
            ggdDifficultyStar = Resources.Load<Object>("Images/star_easy_ONE");

        UnityEngine.Object ggdDifficultyStarGold = null;
        if (GameServices.IsGGDRolePlay())
            ggdDifficultyStarGold = Resources.Load<Object>("Images/star_easy_TWO_CS");
        else
            ggdDifficultyStarGold = Resources.Load<Object>("Images/star_easy_TWO");

        switch (playerRole.DifficultyChosen) {
            case GGD_PLATFORM_DIFFICULTY.EASY: {
                DifficultyStarImages[0].sprite = ggdDifficultyStar.Cast<Sprite>();
                // SetNativeSize resizes each image to its new sprite's size, so the two star
                // sprites keep their own dimensions.
                DifficultyStarImages[0].SetNativeSize();
                DifficultyStarImages[1].sprite = ggdDifficultyStarGold.Cast<Sprite>();
                DifficultyStarImages[1].SetNativeSize();
                DifficultyStarImages[2].sprite = ggdDifficultyStarGold.Cast<Sprite>();
                DifficultyStarImages[2].SetNativeSize();
                break;
            }


            case GGD_PLATFORM_DIFFICULTY.NORMAL: {
                DifficultyStarImages[0].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[0].SetNativeSize();
                DifficultyStarImages[1].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[1].SetNativeSize();
                DifficultyStarImages[2].sprite = ggdDifficultyStarGold.Cast<Sprite>();
                DifficultyStarImages[2].SetNativeSize();
                break;
            }


            case GGD_PLATFORM_DIFFICULTY.HARD: {
                DifficultyStarImages[0].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[0].SetNativeSize();
                DifficultyStarImages[1].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[1].SetNativeSize();
                DifficultyStarImages[2].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[2].SetNativeSize();
                break;
            }
        }
    }

    /// <summary>
    /// Same mapping with 0, 1 and 2 in place of easy, normal and hard; other numbers change
    /// nothing, and the array needs at least three images.
    /// </summary>
    public static void SetDifficultyStars(int difficultyNumber, Image[] DifficultyStarImages) {
        // Sprite choice repeats the first overload, including the role-play variant.
        UnityEngine.Object ggdDifficultyStar = null;
        if (GameServices.IsGGDRolePlay())
            ggdDifficultyStar = Resources.Load<Object>("Images/star_easy_ONE_CS");
        else
            ggdDifficultyStar = Resources.Load<Object>("Images/star_easy_ONE");

        UnityEngine.Object ggdDifficultyStarGold = null;
        if (GameServices.IsGGDRolePlay())
            ggdDifficultyStarGold = Resources.Load<Object>("Images/star_easy_TWO_CS");
        else
            ggdDifficultyStarGold = Resources.Load<Object>("Images/star_easy_TWO");

        // For example, 1 gives two ggdDifficultyStar images followed by one ggdDifficultyStarGold
        // image.
        switch (difficultyNumber) {
            case 0: {
                DifficultyStarImages[0].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[0].SetNativeSize();
                DifficultyStarImages[1].sprite = ggdDifficultyStarGold.Cast<Sprite>();
                DifficultyStarImages[1].SetNativeSize();
                DifficultyStarImages[2].sprite = ggdDifficultyStarGold.Cast<Sprite>();
                DifficultyStarImages[2].SetNativeSize();
                break;
            }


            case 1: {
                DifficultyStarImages[0].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[0].SetNativeSize();
                DifficultyStarImages[1].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[1].SetNativeSize();
                DifficultyStarImages[2].sprite = ggdDifficultyStarGold.Cast<Sprite>();
                DifficultyStarImages[2].SetNativeSize();
                break;
            }


            case 2: {
                DifficultyStarImages[0].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[0].SetNativeSize();
                DifficultyStarImages[1].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[1].SetNativeSize();
                DifficultyStarImages[2].sprite = ggdDifficultyStar.Cast<Sprite>();
                DifficultyStarImages[2].SetNativeSize();
                break;
            }
        }
    }
}
