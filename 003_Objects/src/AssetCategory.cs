/// <summary>
/// The values of AssetCategory that AIController.cs name.
/// </summary>
public enum AssetCategory
{
    Level
}
