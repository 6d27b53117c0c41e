using Managers.GameManagers;
using UnityEngine;

/// <summary>
/// The tutorial's goose: the host it belongs to, and the interactable the goose is used through
/// (its context: the AI with it, its cooking station, and the instance it was set to).
/// </summary>
public partial class GooseController
{
	public class CookingStationTaskData
	{
		public string id;
	}

	public class CookingStationData
	{
		public CookingStationTaskData cookingstationtaskdata = new CookingStationTaskData();
	}

	public class ContextHandler
	{
		public WorldPlayer.AIEntity aiEntity = new WorldPlayer.AIEntity();
		public CookingStationData cookingStationData = new CookingStationData();
		public string instanceName;
		public EInput instanceInput;

		public void SetInstance(string name, EInput input)
		{
			instanceName = name;
			instanceInput = input;
		}
	}

	public class GooseInteractable
	{
		public ContextHandler contextHandler = new ContextHandler();
	}

	public GameObject host;
	public GooseInteractable gooseInteractable = new GooseInteractable();
}
