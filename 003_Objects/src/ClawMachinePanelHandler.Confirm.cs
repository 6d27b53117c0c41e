/// <summary>
/// The claw machine as its confirm panel reads it: the state of the play, the machine selected,
/// the prize bin and the claw.
/// </summary>
public partial class ClawMachinePanelHandler
{
    public ClawMachinePrizeBin prizeBin;

    public ClawMachineClaw claw;

    public string SelectedMachine => this.selectedMachine;

    public ClawMachineState GetPanelStateInClaw() => this.currentState;
}
