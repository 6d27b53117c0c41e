using System.Linq;
using Assets.Scripts.Objects;

namespace Objects
{
    public partial class ClawMachineRewardGrid
    {
        /// <summary>The grid shows the prizes the machine of the name may give (none when no machine has that name).</summary>
        public void OpenPanel(string machineName)
        {
            GachaMachine machine = GachaMachine.AllGacha.FirstOrDefault(m => m != null && (m.machineKey == machineName || m.displayName == machineName));
            gameObject.SetActive(true);
            if (machine != null)
                SetPrizeValues(machine.possiblePrizes, false);
        }
    }
}
