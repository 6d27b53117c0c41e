/// <summary>An errand: the task it is about and the bonus found while doing it.</summary>
public class ErrandData
{
    public string taskName;
    public int bonusFound;
}
