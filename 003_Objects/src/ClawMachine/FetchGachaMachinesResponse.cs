/*
 * Holds a backend reply whose body maps string keys to gacha machine records under
 * clawMachinesList.
 */
using System;
using System.Collections.Generic;
using Objects;
using Assets.Scripts.Objects;

namespace ClawMachine
{
    [Serializable]
    public class FetchGachaMachinesResponse : BackendResponse
    {
        public FetchGachaMachinesBody body;
    }

    public class FetchGachaMachinesBody
    {
        public Dictionary<string, GachaMachine> clawMachinesList;
    }
}
