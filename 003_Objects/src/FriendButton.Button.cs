using UnityEngine.UI;

public partial class FriendButton
{
    /// <summary>The button that opens the friends panel (on the same object).</summary>
    public Button button => GetComponent<Button>();
}
