using UnityEngine;

public partial class PlayDodgeball_IO
{
    /// <summary>The opponent's body: which targets it has.</summary>
    [SerializeField] private DiveManData diveManData = new DiveManData();
}
