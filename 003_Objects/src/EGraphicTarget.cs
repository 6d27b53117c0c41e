/// <summary>
/// The values of EGraphicTarget that StyleManager.cs name.
/// </summary>
public enum EGraphicTarget
{
    Image,
    Text,
    OutlinedText,
    Disabled,
    Base,
    Custom
}
