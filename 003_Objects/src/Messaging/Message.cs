namespace Messaging
{
    /// <summary>What a message asks for: a value read, written or an action done.</summary>
    public enum RequestType
    {
        GET,
        SET,
        EXECUTE
    }

    /// <summary>
    /// A message of the game's messaging: its id, what it asks for, and the answers it got once sent
    /// (the hub answers the value and puzzle messages; the others go to the hub's listeners).
    /// </summary>
    public class Message
    {
        public int id;

        public RequestType requestType = RequestType.EXECUTE;

        public object[] responses = new object[0];

        /// <summary>Sends the message (from the sender given); its answers are in responses after.</summary>
        public void SendMessage(object sender) => MessageHub.Handle(this, sender);
    }

    /// <summary>Sets a flag of the game's state.</summary>
    public class ActionFlag : Message
    {
        public string flagName;
    }

    /// <summary>Reads a value of the game's state (the answer is the value; none when it was never set).</summary>
    public class GetValue : Message
    {
        public string valueName;
    }

    /// <summary>Writes a value of the game's state.</summary>
    public class SetValue : Message
    {
        public string valueName;
        public object setValue;
    }

    /// <summary>Tells a UI component to act, with its flags.</summary>
    public class UIMessage : Message
    {
        public string componentName;
        public bool?[] parameters = new bool?[0];
    }

    /// <summary>Opens a UI panel (moving the task on or not, with its option, pausing the game or not).</summary>
    public class UITransitionMessage : Message
    {
        public string panelName;
        public bool progressTask;
        public int option;
        public bool paused;
    }

    /// <summary>Turns the player's control input on or off.</summary>
    public class ControlInputMessage : Message
    {
        public bool controlState;
    }

    /// <summary>Gives a puzzle of a section a new status.</summary>
    public class PuzzleStatusUpdateRename : Message
    {
        public string section;
        public string puzzle;
        public string status;
    }

    /// <summary>Asks how many statuses a puzzle of a section went through.</summary>
    public class PuzzleStatusQuery : Message
    {
        public string section;
        public string puzzle;
    }
}
