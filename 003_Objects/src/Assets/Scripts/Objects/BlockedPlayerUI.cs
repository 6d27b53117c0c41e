/*
 * One row in a blocked-players list. Init must run first: it stores the manager and record, shows
 * the name and the date, and ensures there is at least one gamepad button. ShowPlayer flips the
 * name's visibility and updates the text and sprite, while TogglePlayerName changes only the flag.
 * GetRowNav hooks the first button into the gamepad helper's events and returns the row's
 * navigation targets.
 */
using Assets.Overhaul;
using Velnodex.Friends;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Assets.Scripts.Objects
{
    public class BlockedPlayerUI : MonoBehaviour
    {
        [SerializeField] private TMP_Text nameText, 
            dateText;
        [SerializeField] private Image showNameImage;
        [SerializeField] private Sprite[] showNameVisuals;
        
        [SerializeField] private UnityEngine.UI.Button[] gamepadSelectables;
        
        private FriendManager friendManager;
        private BlockedPlayer data;
        private bool showPlayerName;
        
        public void Init(FriendManager manager, BlockedPlayer player)
        {
            friendManager = manager;
            data = player;
            nameText.text = data.name;
            if (string.IsNullOrWhiteSpace(data.createdAt))
            {
                dateText.text = "Date Unavailable";
            }
            else 
            {
                // The text is cut at 'T' and reordered as month/day/year from character positions
                // 5–6, 8–9 and 0–3. With no 'T', IndexOf returns -1 and Remove throws.
                string date = data.createdAt.Remove(data.createdAt.IndexOf('T'));
                date = $"{date.Substring(5, 2)}/{date.Substring(8, 2)}/{date.Substring(0, 4)}";
                
                dateText.text = $"Added: {date}";
            }

            // An empty array falls back to the first child Button; a null array stays null.
            if(gamepadSelectables is not null && gamepadSelectables.Length < 1)
                
                gamepadSelectables = new[] { GetComponentInChildren<Button>() };
            
        }
        
        public void TogglePlayerName() => TogglePlayerName(!showPlayerName);


        /// <summary>
        /// This sets only the flag; text and sprite change only when ShowPlayer runs, and
        /// ShowPlayer flips the flag before applying it.
        /// </summary>
        public void TogglePlayerName(bool show) => showPlayerName = show;
            
        private void ShowPlayer()
        {
            showPlayerName = !showPlayerName;
            
            // showNameVisuals needs at least two sprites: index 1 is used while the name is shown
            // and index 0 while it is hidden.
            if (showPlayerName)
            {
                nameText.text = data.name;
                showNameImage.sprite = showNameVisuals[1];
            }
            else
            {
                nameText.text = "???";
                showNameImage.sprite = showNameVisuals[0];
            }
        }
        
        public void ShowNote() => VelnodexLogger.Info("Noteies");
        public void RemovePlayer() => VelnodexLogger.Info("Goodbyeee");
        
        public string GetName() => data.name;
        public string GetDate() => data.createdAt;
        
        /// <summary>
        /// Index 0 is the row's own target, and indices 3 and 2 fill the other two slots, using the
        /// last button instead when fewer exist.
        /// </summary>
        public GamepadNavigationHelperCollection GetRowNav()
        {
            // With two buttons, both extra slots use index 1; with one button, all three slots use
            // index 0.
            GamepadNavigationHelper selectable = gamepadSelectables[0]
                .gameObject.GetOrAddComponent<GamepadNavigationHelper>();

            selectable.takeSelectedStateOnPointerEnter = true;
            // The listeners are cleared before adding, so repeated calls do not stack handlers.
            selectable.OnNavSel.RemoveAllListeners();
                selectable.OnNavSel.AddListener(() => gamepadSelectables[0].Select());
            selectable.OnNavDes.RemoveAllListeners();
            
            selectable.OnNavDes.AddListener(() => gamepadSelectables[0].OnDeselect(null));
            
            return new GamepadNavigationHelperCollection(
                    gamepadSelectables[0].GetComponent<Selectable>(),
                    gamepadSelectables[Mathf.Min(3, gamepadSelectables.Length - 1)].GetComponent<Selectable>(),
                    gamepadSelectables[Mathf.Min(2, gamepadSelectables.Length - 1)].GetComponent<Selectable>()
                );
        }
    }
}
