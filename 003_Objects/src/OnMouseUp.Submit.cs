public partial class OnMouseUp
{
    /// <summary>Submits the item as a click would (the gamepad's submit).</summary>
    public void Submit() => OnPointerClickAction.Invoke();
}
