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
        /// <summary>
        /// Static singleton set in Awake; the latest instance to wake replaces any earlier one.
        /// </summary>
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
        }

        void SwapSeasonalSprites(int index, GachaMachine machine)
        {
        }

        void SetOutOfOrder(Dictionary<string, GachaMachine> GachaData)
        {
        }
        #endregion

        #region Gacha
        public void OpenPanel(String machineName)
        {
        }

        public void PlayMachine(String machineName)
        {
        }

        //Once the coroutine ends in clawmachience, we get the prize
        public void ReceivePrize(GachaPrize prize)
        {
        }
        #endregion
        #region Machine Data
        /// <summary>
        /// A machine is valid only when it is listed in machineNames and also present in
        /// GachaMachineData; otherwise the out value is null.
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

        /// <summary>
        /// Indexer lookup throws KeyNotFoundException for unknown names; IsGachaMachineValid checks
        /// first.
        /// </summary>
        public GachaMachine Get(string _machineName)
        {
            return GachaMachineData[_machineName];
        }
        #endregion
    }
}
