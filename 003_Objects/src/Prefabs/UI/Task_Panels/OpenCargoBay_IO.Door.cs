namespace Prefabs.UI.Task_Panels
{
    public partial class OpenCargoBay_IO
    {
        /// <summary>Whether the cargo bay door may open to space.</summary>
        public bool IsOpen => canOpenSpaceDoor;

        /// <summary>Switches the cargo bay door between allowed to open and shut.</summary>
        public void DoToggleOpen() => SetCargoBayDoorStatus(!canOpenSpaceDoor);
    }
}
