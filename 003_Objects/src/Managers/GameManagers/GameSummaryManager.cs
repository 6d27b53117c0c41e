/*
 * Holds the state for the end-of-game summary screen as a singleton: serialized UI references,
 * prefabs and per-mode name tables, plus the player's results for the match. The results are
 * silver, pet bonus, XP, tasks completed, kills and tokens per key, and they are exposed through
 * pass-through properties. A Tastes Like Chicken region adds an actor-to-team map and one
 * transition handler per award category.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.TransitionHandlers;
using TMPro;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class GameSummaryManager : Singleton<GameSummaryManager>
    {
        [SerializeField] private TMP_Text victoryText;
        [SerializeField] private TMP_Text gameModeText;
        [SerializeField] private GameObject panel;
        [SerializeField] private CanvasGroup canvasGroup;

        [SerializeField] private GameObject playerSummaryPrefab;
        [SerializeField] private GameObject emptyPlayerSummaryPrefab;
        
        [SerializeField] private Transform[] playerSummaryParent;
        
        [SerializeField] private Transform tokensContainer;
        [SerializeField] private GameObject tokenPrefab;
        
        [SerializeField] private CurrencyCustomizationHandler silverHandler;
        [SerializeField] private CurrencyCustomizationHandler xpHandler;
        
        [SerializeField] private string[] gameModeNames;
        [SerializeField] private string[] gameModeNamesTranslations;
        [SerializeField] private TMP_Text infoText;

        private Animator animator;
        public bool dataSet;
        private bool canOpen;

        private GameSummary gameSummary;
        private int silverEarned;
        private int petBonus;
        private int xpEarned;
        private int tasksCompleted;
        private int numberOfKills;
        /// <summary>
        /// This map has no initializer, so it and the TokensEarned getter are null until something
        /// assigns it through the setter.
        /// </summary>
        private Dictionary<string, int> tokensEarned;

        #region Tastes Like Chicken

        /// <summary>
        /// Keyed by string and created empty, so it can be read or filled without a null check.
        /// </summary>
        private Dictionary<string, int> actorNumberToTlcTeamId = new();

        [Header("Tastes Like Chicken")]
        [SerializeField] private TransitionPlayerHandler MostKills;
        [SerializeField] private TransitionPlayerHandler MostDowns;
        [SerializeField] private TransitionPlayerHandler MostRevives;
        [SerializeField] private TransitionPlayerHandler MostSaves;
        [SerializeField] private TransitionPlayerHandler MostDrags;

        #endregion

        /// <summary>
        /// Like the other integer properties below, this reads and writes its backing field
        /// directly, with no clamping. Negative or overflowing totals are stored exactly as given.
        /// </summary>
        public int SilverEarned
        {
            get => silverEarned;
            set => silverEarned = value;
        }

        public int PetBonus
        {
            get => petBonus;
            set => petBonus = value;
        }

        public int XPEarned
        {
            get => xpEarned;
            set => xpEarned = value;
        }

        public int TasksCompleted
        {
            get => tasksCompleted;
            set => tasksCompleted = value;
        }

        public int NumberOfKills
        {
            get => numberOfKills;
            set => numberOfKills = value;
        }

        /// <summary>
        /// The setter stores the caller's dictionary reference rather than a copy, so later edits
        /// the caller makes to that dictionary show up here, and assigning null clears it.
        /// </summary>
        public Dictionary<string, int> TokensEarned
        {
            get => tokensEarned;
            set => tokensEarned = value;
        }
    }
}
