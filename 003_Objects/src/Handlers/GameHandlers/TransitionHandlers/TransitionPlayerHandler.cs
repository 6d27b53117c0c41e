/*
 * Draws one player's character on transition and results screens. RefreshPlayer layers cosmetics
 * from playerInfo and resolves the body colour. Update re-applies the ghost or normal look every
 * frame from showRole and showName and flips the character to match facingRight. Start replaces
 * the image and text references by looking up fixed child paths, so the prefab hierarchy must keep
 * those paths, and a RefreshPlayer call made before Start works on the inspector references. The
 * remaining public methods set award visibility, the task count text, the podium colour, localized
 * text and the placement of the name and role labels.
 */
using AWS.AppSync;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.TransitionHandlers {
    public partial class TransitionPlayerHandler : MonoBehaviour {
        public PlayableEntityInfo playerInfo;
        public Image              body;
        public Image              bits;
        public Image              eyes;
        public Image              hat;
        public Image              clothes;
        public Image              roleIcon;
        [SerializeField] private GameObject taskAward;
        [SerializeField] private GameObject deathAward;
        [SerializeField] private Image rabbitAward;
        public TextMeshProUGUI    nameTag;
        public TextMeshProUGUI    roleName;

        public TextMeshProUGUI                       tasksCompletedText;
        public TextMeshProUGUI                       tasksCompletedPodiumText;
        /// <summary>
        /// Not serialized, so both start false on every instance; Update reads them each frame.
        /// </summary>
        [NonSerialized] public bool                  showRole = false;
        [NonSerialized] public bool                  showName = false;
        public Sprite                                ghostSprite;
        public Sprite                                normalEyes;
        public Sprite                                ghostBits;
        public Sprite                                bodySprite;
        public Sprite                                bitsSprite;
        private bool                                 enableTaskAward;
        private List<int>                            playerAwards;
        private static Vector2[]      playerNamePositions;
        /// <summary>
        /// Update keeps the sign of localScale.x in line with this flag.
        /// </summary>
        public         bool           facingRight = false;

        [Header("TLC Podium References")] 
        public Image PodiumImage;

        private void Start() {
            // transform.Find returns null for a missing path, and calling GetComponent on that
            // null throws, so a renamed child stops Start at that line.
            body  = transform.Find("CharacterHolder/Images/Body/Body").GetComponent<Image>();
            bits  = transform.Find("CharacterHolder/Images/Bits/Bits").GetComponent<Image>();
            eyes  = transform.Find("CharacterHolder/Images/Eyes/Eyes").GetComponent<Image>();
            hat   = transform.Find("CharacterHolder/Images/Hat/Hat").GetComponent<Image>();
            clothes = transform.Find("CharacterHolder/Images/Clothes/Clothes").GetComponent<Image>();
            nameTag = transform.Find("CharacterHolder/nameTag").GetComponent<TextMeshProUGUI>();
            roleName = transform.Find("CharacterHolder/roleNameTag").GetComponent<TextMeshProUGUI>();
            roleIcon = transform.Find("CharacterHolder/roleIcon").GetComponent<Image>();
            taskAward = transform.Find("CharacterHolder/taskAward").gameObject;
            deathAward = transform.Find("CharacterHolder/deathAward").gameObject;
            tasksCompletedText = transform.Find("CharacterHolder/taskAward/Text").GetComponent<TextMeshProUGUI>();
            tasksCompletedPodiumText = transform.Find("CharacterHolder/CohortOnlyNumber/Text").GetComponent<TextMeshProUGUI>();
            // This image's height is later used to offset the role label in both
            // SetPlayerTextPosition overloads.
            rabbitAward = transform.Find("CharacterHolder/deathAward/Image").GetComponent<Image>();
        }

        public void RefreshPlayer(Color? _bodyOverideColor=null) {
            //  Update Player cosmetics
                CheckClothesSprite(playerInfo.cosmeticClothes);
                CheckHatSprite(playerInfo.cosmeticHat);
                CheckEyesSprite(playerInfo.cosmeticEyes);

                bits.sprite  = bitsSprite;
                body.sprite  = bodySprite;
                // Precedence is an explicit override colour first, then cosmeticColor parsed as
                // six hex digits when it is not the string "000000", then white. Example: "FF8000"
                // parses to r = 255/255 = 1, g = 128/255 ≈ 0.50, b = 0. A string shorter than six
                // characters makes Substring throw, and non-hex digits make Convert.ToInt16 throw
                // FormatException.
                Color thisColor;
                if(_bodyOverideColor!=null){
                    thisColor = (Color) _bodyOverideColor;
                }else if(playerInfo.cosmeticColor != "000000"){
                    thisColor = new Color{
                        r = Convert.ToInt16(playerInfo.cosmeticColor.Substring(0, 2), 16) / 255f,
                        g = Convert.ToInt16(playerInfo.cosmeticColor.Substring(2, 2), 16) / 255f,
                        b = Convert.ToInt16(playerInfo.cosmeticColor.Substring(4, 2), 16) / 255f,
                        a = 1
                    };
                }else{
                    thisColor =  Color.white;
                }
                body.color   = thisColor;

                if (nameTag != null) {
                    nameTag.GetComponent<TextMeshProUGUI>().SetText(playerInfo.displayName);
                }
            
            //  Update Unlockables to provided
                body.color = playerInfo.cosmeticColor != "000000" && _bodyOverideColor==null ?
                    new Color
                    {
                        r = Convert.ToInt16(playerInfo.cosmeticColor.Substring(0, 2), 16) / 255f,
                        g = Convert.ToInt16(playerInfo.cosmeticColor.Substring(2, 2), 16) / 255f,
                        b = Convert.ToInt16(playerInfo.cosmeticColor.Substring(4, 2), 16) / 255f,
                        a = 1
                    }
                    : thisColor;
            
                CheckClothesSprite(playerInfo.cosmeticClothes);
                CheckHatSprite(playerInfo.cosmeticHat);
                CheckEyesSprite(playerInfo.cosmeticEyes);
                
        }

        private void Update() {
            // With showRole set, the character shows the ghost body, ghost bits and plain eyes,
            // with hat and clothes hidden. With it cleared, the stored body and bits sprites
            // return, and the eyes keep whatever sprite they hold until RefreshPlayer or a Check
            // method sets them again. Because this runs every frame, body and bits sprites
            // assigned elsewhere are overwritten on the next Update.
            body.sprite  = showRole ? ghostSprite : bodySprite;
            bits.sprite  = showRole ? ghostBits : bitsSprite;
            eyes.sprite  = showRole ? normalEyes : eyes.sprite;
            nameTag.gameObject.SetActive(showName);
            bits.gameObject.SetActive(showRole);
            clothes.gameObject.SetActive(!showRole);
            hat.gameObject.SetActive(!showRole);

            // Negates the x scale whenever its sign disagrees with facingRight; for example, (-1,
            // 1, 1) becomes (1, 1, 1) when facing right. A zero x scale is left alone.
            if (facingRight && transform.localScale.x < 0) {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            } else if (!facingRight && transform.localScale.x > 0 ) {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
        }


        public void CheckClothesSprite(string clothesId) {
            var info = InfoManager.Get().GetCosmeticInfo(clothesId);
            // The layer that changes depends on the cosmetic's own type, not on which Check method
            // was called, so an eyes id passed here still updates the eyes image.
            if (info != null) SwitchUnlockableSprite(info.cosmeticType, info);
        }

        public void CheckHatSprite(string hatId) {
            var info = InfoManager.Get().GetCosmeticInfo(hatId);
            if (info != null) SwitchUnlockableSprite(info.cosmeticType, info);
        }

        public void CheckEyesSprite(string eyesId) {
            var info = InfoManager.Get().GetCosmeticInfo(eyesId);
            if (info != null) SwitchUnlockableSprite(info.cosmeticType, info);
        }

        /// <summary>
        /// Sets the layer matching type to the sprite with a white tint. A type other than hat,
        /// eyes or clothes throws ArgumentOutOfRangeException, so passing such an id to any Check
        /// method throws from here.
        /// </summary>
        private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, UnlockableInfo unlockable) {
            var sprite = unlockable.sprite;
            switch (type) {
                case BaseUnlockablePrefabHandler.UnlockableType.HAT:
                    hat.color = Color.white;
                    hat.sprite = sprite;
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.EYES:
                    eyes.color = Color.white;
                    eyes.sprite = sprite;
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.CLOTHES:
                    clothes.color = Color.white;
                    clothes.sprite = sprite;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public void EnableTaskAward(string[] awards) {
            // A null array changes nothing. Otherwise the rabbit award image is hidden, and the
            // task award is shown if the array holds the exact, case-sensitive string "Copper" or
            // "Rabbit". The task award is never hidden here, so it stays on from an earlier call.
            if(awards == null)
            {

            }
            else
            {
                rabbitAward.gameObject.SetActive(false);
                if (awards.Contains("Copper")) {
                    enableTaskAward = true;
                    taskAward.SetActive(true);
                }
                else if (awards.Contains("Rabbit")) {
                    enableTaskAward = true;
                    taskAward.SetActive(true);
                }
            }
            
        }
        
        /// <summary>
        /// size "podium" writes the podium count text; any other value, including the default empty
        /// string, writes the normal count text.
        /// </summary>
        public void TasksCompleted(TaskFarmingData tasksCompleted, string size = "") {
            if (tasksCompleted != null) {
                // Example: tasks "3", minigames "2" and TLC tasks "1" show 6. A null or
                // non-numeric field makes Int32.Parse throw.
                var totalCompleted = Int32.Parse(tasksCompleted.tasks_completed) +
                                     Int32.Parse(tasksCompleted.minigames_completed) +
                                     Int32.Parse(tasksCompleted.tlc_tasks_completed);
                if (size == "podium") {
                    tasksCompletedPodiumText.text = $"{totalCompleted}";
                }
                else{
                    tasksCompletedText.text = $"{totalCompleted}";
                }
            }
            else if (playerInfo.scoreStats != null && playerInfo.scoreStats.taskCompletedScore > 0) {
                // Rabbit-ticket scores are shown as they are. Other scores are divided by 20 and
                // shown as a float; for example, 50 becomes 2.5 and 40 becomes 2.
                if(playerInfo.scoreStats.rabbitTicket){
                    if (size == "podium") {
                        tasksCompletedPodiumText.text = $"{playerInfo.scoreStats.taskCompletedScore}";
                    }
                    else{
                        tasksCompletedText.text = $"{playerInfo.scoreStats.taskCompletedScore}";
                    }
                }else{
                    if (size == "podium") {
                        tasksCompletedPodiumText.text = $"{playerInfo.scoreStats.taskCompletedScore / 20.0f}";
                    }
                    else{
                        tasksCompletedText.text = $"{playerInfo.scoreStats.taskCompletedScore / 20.0f}";
                    }
                }
                
            }
        }
        
        public void SetPodiumColour(Color32 color)
        {
            PodiumImage.color = color;
        }

        public void MetaText(string key, string defaultString, params string[] values) {
            // key must be at least two characters long or Substring throws. Any prefix other than
            // "#G" or "#T" leaves the texts unchanged.
            switch (key.Substring(0,2)) //"#Global:" or "#Theme:"
            {
                case "#G":
                    // Drops the eight characters of the "#Global:" prefix named above, so
                    // "#Global:Win" becomes "Win". A "#G" key shorter than eight characters
                    // throws.
                    key = key.Substring(8);

                    if (TextManager.Exists("Globals", key))
                    {
                        // Both count texts receive the same string, whichever one is visible.
                        tasksCompletedText.text           = TextManager.GetText("Globals", key, values);
                        tasksCompletedPodiumText.text     = TextManager.GetText("Globals", key, values);
                    }
                    else
                    {
                        tasksCompletedText.text       = defaultString;
                        tasksCompletedPodiumText.text = defaultString;
                    }
                    break;
                case "#T":
                    // Drops the seven characters of "#Theme:" before the lookup in the "Theme"
                    // table.
                    key = key.Substring(7);

                    if (TextManager.Exists("Theme", key))
                    {
                        tasksCompletedText.text           = TextManager.GetText("Theme", key, values);
                        tasksCompletedPodiumText.text     = TextManager.GetText("Theme", key, values);
                    }
                    else
                    {
                        tasksCompletedText.text       = defaultString;
                        tasksCompletedPodiumText.text = defaultString;
                    }
                    break;
                default:
                    break;
            }

        }
        
        public void SetRoleIcon(Sprite TLCRoleIcon)
        {
            roleIcon.sprite = TLCRoleIcon;
        }
        public void SetPlayerTextPosition(Vector2 newPosition)
        {
            if (nameTag != null) {
                nameTag.rectTransform.anchoredPosition = newPosition;
            }
            if (roleName != null) {
                // Keeps the role label above the name by the rabbit award image's height; for
                // example, a name at (10, -80) with a height of 40 puts the role at (10, -40).
                // rabbitAward must be set even when only the role label moves.
                roleName.rectTransform.anchoredPosition = new Vector2(newPosition.x, (newPosition.y + rabbitAward.rectTransform.sizeDelta.y));
            }

        }
        
        /// <summary>
        /// true places the name at y -80 and false at y 80. In each case the role label is raised
        /// by the rabbit award image's height, as in the Vector2 overload.
        /// </summary>
        public void SetPlayerTextPosition(bool bottomPosition)
        {
            if (bottomPosition) {
                if (nameTag != null) {
                    nameTag.rectTransform.anchoredPosition = new Vector2(0, -80);
                }
                if (roleName != null) {
                    roleName.rectTransform.anchoredPosition = new Vector2(0, -80 + rabbitAward.rectTransform.sizeDelta.y);
                }
            } else {
                if (nameTag != null) {
                    nameTag.rectTransform.anchoredPosition = new Vector2(0, 80);
                }
                if (roleName != null) {
                    roleName.rectTransform.anchoredPosition = new Vector2(0, 80 + rabbitAward.rectTransform.sizeDelta.y);
                }
            }
        }
    }
}
