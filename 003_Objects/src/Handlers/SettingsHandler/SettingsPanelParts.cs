using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    /// <summary>The map the room's host chose.</summary>
    public class RoomMapChoice : MonoBehaviour
    {
        public EGameMap chosenGameMap = EGameMap.TBD;
    }

    /// <summary>The room's friends list, filtered to the friends who can join.</summary>
    public class FrenFilterHandler : MonoBehaviour
    {
        [SerializeField] private Transform listParent;
        [SerializeField] private GameObject friendEntryPrefab;

        public List<string> ListedFriends { get; } = new List<string>();

        /// <summary>Lists the friends again.</summary>
        public void BuildList()
        {
            ListedFriends.Clear();
            if (listParent == null)
                return;
            foreach (Transform child in listParent)
                if (child.gameObject.activeSelf)
                    ListedFriends.Add(child.name);
        }
    }

    /// <summary>A button reached by navigation that runs its event when pressed.</summary>
    public class CustomButtonTrigger : MonoBehaviour
    {
        public UnityEvent onTrigger = new UnityEvent();

        public void Trigger() => onTrigger.Invoke();
    }

    /// <summary>The buttons of a role's picture: its info button, revealing, and resetting.</summary>
    public class RolePicButtonsController : MonoBehaviour
    {
        public CustomButtonTrigger infoButtonClickable;
        [SerializeField] private GameObject revealed;

        public bool IsRevealed => revealed != null && revealed.activeSelf;

        /// <summary>Hides what the picture revealed.</summary>
        public void RevealAndCloseNo()
        {
            if (revealed != null)
                revealed.SetActive(false);
        }

        /// <summary>The picture goes back to how it starts.</summary>
        public void DoAutomaticReset() => RevealAndCloseNo();
    }

    /// <summary>A role's picture on the settings panel.</summary>
    public class RolePicController : MonoBehaviour
    {
    }

    /// <summary>The keys a grid element is sorted by (its role, faction, team...).</summary>
    public class GridElementSortHandler : MonoBehaviour
    {
        public List<int> SortGridIndices = new List<int>();
    }

    /// <summary>Orders role settings against role types.</summary>
    public class RoleTypeComparer : IComparer<Objects.RoleSetting>
    {
        public int Compare(Objects.RoleSetting x, Objects.RoleSetting y) => x.Type.CompareTo(y.Type);

        public int Compare(Objects.RoleSetting x, RoleType type) => x.Type.CompareTo(type);
    }

    /// <summary>The settings panel's navigation over its modes and menus.</summary>
    public class NewSMM : MonoBehaviour
    {
        /// <summary>Each shown child gets a place on the navigation grid.</summary>
        public void SetupNavigation()
        {
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                var element = child.GetComponent<GamepadNavigationGridElement>() ?? child.gameObject.AddComponent<GamepadNavigationGridElement>();
                element.Auto();
            }
        }
    }

    public static class RoleSettingListExtensions
    {
        /// <summary>Whether the settings hold the role's.</summary>
        public static bool BinaryContains(this List<Objects.RoleSetting> settings, RoleType type, RoleTypeComparer comparer) =>
            settings.Exists(setting => comparer.Compare(setting, type) == 0);
    }
}
