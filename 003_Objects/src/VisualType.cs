/// <summary>How a role's "learn more" visual is shown: a video, a text box, or text beside the picture.</summary>
public enum VisualType
{
    Video,
    Text,
    TextLeft,
    TextRight
}
