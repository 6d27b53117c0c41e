using System.Linq;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// The card game's network side: who hosts, the players' actor numbers, the game's shared state, and the
/// calls clients make on each other's table. The Photon stand-in makes every client this machine, so a
/// call runs on the table here.
/// </summary>
public class Multiplayer
{
	public static Multiplayer instance { get; } = new Multiplayer();

	public CardGameInfo gameInfo = new CardGameInfo();

	/// <summary>Whether the players may leave the room (once the game is over).</summary>
	public bool allowedToLeaveRoom;

	public bool InGame { get; private set; }

	public bool IsHost => PhotonNetwork.IsMasterClient;

	public void SetInGame(bool inGame)
	{
		this.InGame = inGame;
	}

	/// <summary>The actor number of the room's player with the id; -1 when none has it.</summary>
	public int GetActorNumberById(string id)
	{
		Photon.Realtime.Player player = PhotonNetwork.PlayerList.FirstOrDefault(p => p.UserId == id);
		return player != null ? player.ActorNumber : -1;
	}

	/// <summary>Makes the call on every client's table.</summary>
	public void CallRPC(CallbackFunction function, params object[] args) => this.Run(function, args);

	/// <summary>Makes the call on the table of the player with the id.</summary>
	public void CallRPC(string playerId, CallbackFunction function, params object[] args) => this.Run(function, args);

	/// <summary>Makes the call on the table of the player with the actor number.</summary>
	public void CallRPC(int actorNumber, CallbackFunction function, params object[] args) => this.Run(function, args);

	private void Run(CallbackFunction function, object[] args)
	{
		CardGame game = Object.FindObjectOfType<CardGame>();
		CardGameLogic logic = game != null ? game.GetComponent<CardGameLogic>() : null;
		if (logic == null)
		{
			return;
		}
		switch (function)
		{
			case CallbackFunction.SetPlayerAction:
				logic.SetAction((string)args[0], (CardGameLogic.ActionBubble)args[1], (bool)args[2]);
				break;
			case CallbackFunction.NextActionState:
				CardGamePlayer player = game.GetPlayerById((string)args[0]);
				if (player != null)
				{
					logic.NextActionState(new CardGameAction(player.actionState, player.id, game) { otherPlayerId = game.currentAction?.otherPlayerId });
				}
				break;
			case CallbackFunction.NextAction:
				CardGamePlayer actor = game.GetPlayerById((string)args[0]);
				if (actor != null)
				{
					logic.NextActionState(new CardGameAction(actor.actionState, actor.id, game)
					{
						otherPlayerId = (string)args[1],
						otherCardIndex = (int)args[2],
						myCardIndex = (int)args[3]
					});
				}
				break;
		}
	}
}
