/*
 * Keeps the claw-machine data fetched from the backend and gates the machine UI on it.
 * ReceiveGachaData stores the dictionary and goes through machineNames. For each name that has
 * data, it converts the colors and applies the seasonal sprite set at that index. It then shows or
 * hides every machine's out-of-order sign and image. OpenPanel and PlayMachine both check
 * IsPlayable first and fall back to ShowUnavailable. The order of machineNames ties each machine
 * to its sprite set and its outOfOrderImages entry. Instance is set in Awake to the handler that
 * awoke last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Objects;
using ClawMachine;
using Objects;
using UnityEngine;

namespace Managers.GameManagers
{
    public class GachaHandler : MonoBehaviour
    {
        [NonSerialized]
        public static GachaHandler Instance;

        public Dictionary<string, GachaMachine> GachaMachineData;
        public ClawMachine_IO GachaMachinePanel;
        public GachaPurchasePanel GachaPanel;
        public object[] GachaMachineGO;
        public GachaSeasonalData gachaSeasonalData;
        public string[] machineNames;
        public Dictionary<string, GameObject> outOfOrderSigns;
        public GameObject[] outOfOrderImages;

        void Awake()
        {
            Instance = this;
        }

        #region Prefab and Sprite Loading
        /// <summary>
        /// This is called after the player has fetched the gacha data from the back-end.
        /// </summary>
        public void ReceiveGachaData(Dictionary<string, GachaMachine> GachaData)
        {
            // A null argument becomes an empty dictionary, so every later IsPlayable check fails
            // and each machine shows as out of order instead of a lookup throwing.
            GachaMachineData = GachaData ?? new Dictionary<string, GachaMachine>();
            for (int i = 0; machineNames != null && i < machineNames.Length; i++)
            {
                // Names with no data are skipped here, but SetOutOfOrder still shows their signs.
                if (!GachaMachineData.TryGetValue(machineNames[i], out GachaMachine machine))
                    continue;
                machine.ConvertColors();
                SwapSeasonalSprites(i, machine);
            }
            SetOutOfOrder(GachaMachineData);
        }

        void SwapSeasonalSprites(int index, GachaMachine machine)
        {
            // The machine takes the season's sprites at its place (the last set, for a machine past them).
            if (gachaSeasonalData == null || gachaSeasonalData.themedSprites == null || gachaSeasonalData.themedSprites.Length == 0)
                return;
            // With three sprite sets, machines at indexes 0, 1 and 2 take their own set, and a
            // machine at index 4 takes Min(4, 2), which is set 2.
            GachaSeasonalData.ThemedSprites sprites = gachaSeasonalData.themedSprites[Mathf.Min(index, gachaSeasonalData.themedSprites.Length - 1)];
            // Gear, arm and prize take the set's renderers. The outline and background swap
            // sprites only when the machine has those renderers.
            machine.gachaGear.spriteRenderer = sprites.gachaGear;
            machine.gachaArm.spriteRenderer = sprites.gachaArm;
            machine.gachaPrize.spriteRenderer = sprites.gachaPrizeTicket;
            machine.gachaPrize.cutoutSpriteRenderer = sprites.gachaPrizeMask;
            if (machine.outlineSpriteRenderer != null)
                machine.outlineSpriteRenderer.sprite = sprites.gachaMachineOutline;
            if (machine.backgroundSpriteRenderer != null)
                machine.backgroundSpriteRenderer.sprite = sprites.gachaBackground;
        }

        void SetOutOfOrder(Dictionary<string, GachaMachine> GachaData)
        {
            // A machine that is missing, out of order or not available (not licensed, out of its dates) shows its sign.
            for (int i = 0; machineNames != null && i < machineNames.Length; i++)
            {
                // The sign, looked up by name, and the image, looked up by index in machineNames,
                // take the same state: shown when the machine isn't playable, hidden when it is.
                bool outOfOrder = !IsPlayable(GachaData, machineNames[i]);
                if (outOfOrderSigns != null && outOfOrderSigns.TryGetValue(machineNames[i], out GameObject sign) && sign != null)
                    sign.SetActive(outOfOrder);
                if (outOfOrderImages != null && i < outOfOrderImages.Length && outOfOrderImages[i] != null)
                    outOfOrderImages[i].SetActive(outOfOrder);
            }
        }
        #endregion

        #region Gacha
        public void OpenPanel(String machineName)
        {
            // An unplayable machine never reaches the purchase panel; its sign and the prompt show
            // instead.
            if (!IsPlayable(GachaMachineData, machineName))
            {
                ShowUnavailable(machineName);
                return;
            }
            GachaPanel.OpenPanel(machineName);
        }

        public void PlayMachine(String machineName)
        {
            if (!IsPlayable(GachaMachineData, machineName))
            {
                ShowUnavailable(machineName);
                return;
            }
            // The name is used only for the check, since PlayMachine on the claw panel takes no
            // argument.
            GachaMachinePanel.PlayMachine();
        }

        //Once the coroutine ends in clawmachience, we get the prize
        public void ReceivePrize(GachaPrize prize)
        {
            // Ignored when there is no prize or no purchase panel is set.
            if (prize != null && GachaPanel != null)
                GachaPanel.ShowPrizePanel(prize);
        }
        #endregion
        /// <summary>The machine is known, not out of order, and available (licensed, in its dates, over its event threshold).</summary>
        private bool IsPlayable(Dictionary<string, GachaMachine> data, string machineName) =>
            machineName != null && data != null && data.TryGetValue(machineName, out GachaMachine machine) && machine != null &&
            !machine.IsOutOfOrder() && machine.IsMachineAvailable();

        /// <summary>The player is told the machine can't be played now; its sign shows.</summary>
        private void ShowUnavailable(string machineName)
        {
            Debug.Log($"[Gacha] {machineName} is out of order");
            // The sign is switched on even if SetOutOfOrder had hidden it. The prompt appears only
            // when a GlobalPanelsHandler instance exists.
            if (machineName != null && outOfOrderSigns != null && outOfOrderSigns.TryGetValue(machineName, out GameObject sign) && sign != null)
                sign.SetActive(true);
            if (Handlers.CommonHandlers.UIHandlers.GlobalPanelsHandler.HasInstance)
                Handlers.CommonHandlers.UIHandlers.GlobalPanelsHandler.Instance.OpenOneButtonPromptPanel("Out of order", "This machine can't be played right now.", "OK", null);
        }

        #region Machine Data
        /// <summary>
        /// Stricter than Get: the name must be both in machineNames and in the fetched data,
        /// otherwise the result is false with a null machine.
        /// </summary>
        public bool IsGachaMachineValid(string _machineName, out GachaMachine _gachaMachine)
        {
            _gachaMachine = null;

            // validate machine name
            if (machineNames == null || machineNames.Length == 0 || machineNames.Contains(_machineName) == false)
                return false;
            
            // validate machine cache
            if(GachaMachineData == null || GachaMachineData.ContainsKey(_machineName) == false)
                return false;
            
            // success
            _gachaMachine = GachaMachineData[_machineName];
            return true;
        }

        public GachaMachine Get(string _machineName)
        {
            // Has no checks: an unknown name throws KeyNotFoundException, and before
            // ReceiveGachaData the dictionary may be null.
            return GachaMachineData[_machineName];
        }
        #endregion
    }
}
