/// <summary>The account's handedness values, as the account stores them.</summary>
public enum SearchString
{
    handRight,
    handLeft
}
