namespace APIs.DragAndDrop
{
    public partial class Interactable
    {
        /// <summary>Turns interaction on or off whatever the proximity and shuttle conditions say.</summary>
        public void ForceSetInteractable(bool value) => interactable = value;
    }
}
