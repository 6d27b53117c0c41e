/// <summary>
/// What a seat's frame shows of its state: the game state, whether the seat is online, last to act,
/// has picked, shows the waiting bar, and is trading.
/// </summary>
public class CardGameStateFrame
{
	public int gameState;

	public bool isOnline;

	public bool isLastPlayer;

	public bool hasPicked;

	public bool waitingBarActive;

	public bool isTrading;

	public void DisplayState(int _gameState, bool _isOnline, bool _isLastPlayer, bool _hasPicked, bool _waitingBarActive, bool _isTrading)
	{
		this.gameState = _gameState;
		this.isOnline = _isOnline;
		this.isLastPlayer = _isLastPlayer;
		this.hasPicked = _hasPicked;
		this.waitingBarActive = _waitingBarActive;
		this.isTrading = _isTrading;
	}
}
