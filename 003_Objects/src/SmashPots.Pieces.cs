public partial class SmashPots
{
    /// <summary>Shows a broken pot's piece (image and collider) or takes it away.</summary>
    private void EnableOrDisablePiece(int index, bool enable)
    {
        if (potPieces[index] != null)
            potPieces[index].enabled = enable;

        if (pieceImages[index] != null)
            pieceImages[index].enabled = enable;
    }
}
