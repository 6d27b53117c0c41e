/// <summary>The object that holds the game's global parts, the gamepad's cursor among them.</summary>
public class GlobalController : Singleton<GlobalController>
{
}
