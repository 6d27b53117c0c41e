/*
 * Holds the state and actions of a debug options panel: a few numeric and true/false settings kept
 * in backing fields, and parameterless methods that each fire a UniRx ReactiveCommand. None of
 * these methods acts on the game directly. After the first scene loads, OnStartup subscribes every
 * command so that each execution publishes a freshly built message on the default MessageBroker
 * for whichever subscribers listen. One shared instance is reached through Current, created on
 * first read, and the start-up hookup is guarded so it runs once per instance. Change notices go
 * out through OnPropertyChanged, which raises both a string-based event and the standard
 * INotifyPropertyChanged event.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UnityEngine.Scripting;
using UnityEngine;

/// <summary>
/// Signature of the public PropertyChanged event below: the options object and the changed
/// property's name, which is null when every property should be read again.
/// </summary>
public delegate void SROptionsPropertyChanged(object sender, string propertyName);

[Preserve]
public partial class SROptions : INotifyPropertyChanged
{
	/// <summary>
	/// Nested so that [DisplayName] written inside this class resolves to this type; it only
	/// forwards the name to the System.ComponentModel base and limits use to methods and
	/// properties.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	public sealed class DisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
	{
		public DisplayNameAttribute(string displayName) : base(displayName) { }
    }

	/// <summary>
	/// Category names as text; the attributes below spell the same strings out directly, so
	/// renaming a category means changing both places.
	/// </summary>
	private const string CLAWMACHINES = "Claw Machines";

	private const string DISCONNECTION = "Disconnection";

	private const string ADMIN_ONLY_UTILITY = "Admin Only Utility";

	private const string SABOTAGE = "Sabotage";

	private const string TUTORIAL = "Tutorial";

	private int _clawMachineSkipCount = 0;

	private bool _clawMachineIsTesting = false;

	/// <summary>
	/// Each command below is fired by its matching panel method. Only once OnStartup has run does
	/// an execution turn into a published message; before that, this class gives the command no
	/// subscriber.
	/// </summary>
	public readonly UniRx.ReactiveCommand SetClawMachineConfigCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand SimulateDisconnectCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand SimulateDisconnectFromVoiceServiceCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand SetTutorialStateCommand_GooseTutorial = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand SetTutorialStateCommand_MenuTutorial = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand SetTutorialStateCommand_DuckTutorial = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand SetTutorialStateCommand_ClawMachineTutorial = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand SetTutorialStateCommand_CompleteTutorial = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand ClearTutorialPopupPrefCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand ClearMovementPopupPrefCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand TeleportPlayersToMeCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand ForcefullyEndGameCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand ForcefullyKillOthersCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand ForcefullyKickOthersCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand ForcefullyTakeHostCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand ForcefullyCallMeetingCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand TriggerHuntsCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand RevealAllRolesCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand ShowSuperSpeakerCommand = new UniRx.ReactiveCommand(null);

	public readonly UniRx.ReactiveCommand ShowSuperListenerCommand = new UniRx.ReactiveCommand(null);

	/// <summary>
	/// Sabotage setting edited in the panel; it starts at 0, and like the claw machine values its
	/// setter raises no change event.
	/// </summary>
	private int _debugSabotageConfig = 0;

	public readonly UniRx.ReactiveCommand ApplySabotageConfigCommand = new UniRx.ReactiveCommand(null);

	/// <summary>
	/// Backing store for Current; being static, it lasts the whole run and is untouched by scene
	/// loads.
	/// </summary>
	private static SROptions _current;

	/// <summary>
	/// Plain get/set over the backing field: setting it from code raises no OnPropertyChanged, so
	/// listeners hear of the change only if the caller raises it.
	/// </summary>
	[CategoryAttribute("Claw Machines")]
	public int ClawMachineSkipCount
	{
		get { return _clawMachineSkipCount; }
		set { _clawMachineSkipCount = value; }
	}

	[CategoryAttribute("Claw Machines")]
	public bool ClawMachineIsTesting
	{
		get { return _clawMachineIsTesting; }
		set { _clawMachineIsTesting = value; }
	}

	/// <summary>
	/// Sends only the command. The message built in OnStartup gets no values set there, so a
	/// handler needing the skip count or testing flag would have to read them from the options
	/// object.
	/// </summary>
	[CategoryAttribute("Claw Machines")]
	public void SetClawMachineConfig() => SetClawMachineConfigCommand.Execute();

	[CategoryAttribute("Disconnection")]
	public void SimulateDisconnect() => SimulateDisconnectCommand.Execute();

	[CategoryAttribute("Disconnection")]
	public void SimulateDisconnectFromVoiceService() => SimulateDisconnectFromVoiceServiceCommand.Execute();

	/// <summary>
	/// The five tutorial methods differ only in the EClippyTutorialState their message carries,
	/// fixed in OnStartup; the Complete variant maps to Finished.
	/// </summary>
	[CategoryAttribute("Tutorial")]
	public void SetTutorialState_GooseTutorial() => SetTutorialStateCommand_GooseTutorial.Execute();

	[CategoryAttribute("Tutorial")]
	public void SetTutorialState_MenuTutorial() => SetTutorialStateCommand_MenuTutorial.Execute();

	[CategoryAttribute("Tutorial")]
	public void SetTutorialState_DuckTutorial() => SetTutorialStateCommand_DuckTutorial.Execute();

	[CategoryAttribute("Tutorial")]
	public void SetTutorialState_ClawMachineTutorial() => SetTutorialStateCommand_ClawMachineTutorial.Execute();

	[CategoryAttribute("Tutorial")]
	public void SetTutorialState_CompleteTutorial() => SetTutorialStateCommand_CompleteTutorial.Execute();

	[CategoryAttribute("Tutorial")]
	public void ClearTutorialPopupPref() => ClearTutorialPopupPrefCommand.Execute();

	[CategoryAttribute("Tutorial")]
	public void ClearMovementPopupPref() => ClearMovementPopupPrefCommand.Execute();

	[CategoryAttribute("Admin Only Utility")]
	public void TeleportPlayersToMe() => TeleportPlayersToMeCommand.Execute();

	[CategoryAttribute("Admin Only Utility")]
	public void ForcefullyEndGame() => ForcefullyEndGameCommand.Execute();

	[CategoryAttribute("Admin Only Utility")]
	public void ForcefullyKillOthers() => ForcefullyKillOthersCommand.Execute();

	[CategoryAttribute("Admin Only Utility")]
	public void ForcefullyKickOthers() => ForcefullyKickOthersCommand.Execute();

	[CategoryAttribute("Admin Only Utility")]
	public void ForcefullyTakeHost() => ForcefullyTakeHostCommand.Execute();

	[CategoryAttribute("Admin Only Utility")]
	public void ForcefullyCallMeeting() => ForcefullyCallMeetingCommand.Execute();

	[CategoryAttribute("Admin Only Utility")]
	public void TriggerHunts() => TriggerHuntsCommand.Execute();

	[CategoryAttribute("Admin Only Utility")]
	public void RevealAllRoles() => RevealAllRolesCommand.Execute();

	/// <summary>
	/// Despite the toggle name, this fires ShowSuperSpeakerCommand. No on/off state is kept here,
	/// so any toggling happens in whatever handles the message; the same holds for
	/// ToggleSuperListener.
	/// </summary>
	[CategoryAttribute("Admin Only Utility")]
	public void ToggleSuperSpeaker() => ShowSuperSpeakerCommand.Execute();

	[CategoryAttribute("Admin Only Utility")]
	public void ToggleSuperListener() => ShowSuperListenerCommand.Execute();
	
	[CategoryAttribute("Sabotage")]
	public int DebugSabotageConfig
	{
		get { return _debugSabotageConfig; }
		set { _debugSabotageConfig = value; }
	}

	[CategoryAttribute("Sabotage")]
	public void ApplySabotageConfig() => ApplySabotageConfigCommand.Execute();

	[CategoryAttribute("Sabotage")]
	public void UnApplySabotageConfig()
	{
		// Every sabotage's chance and the bonus back to none, then applied to the room.
		DebugV2Percentage = DebugBurnAliveChance = DebugFreezeAliveChance = DebugMakeThemBlindChance = DebugOxygenDepletedChance = 0f;
		DebugPowerOutageChance = DebugReactorMeltDownChance = DebugShockAliveChance = DebugFakeVisorChance = 0f;
		// Executed after the zeroing, so the apply message is published once every chance already
		// reads 0. In the chained assignments each property receives the constant 0f, because a
		// chained assignment yields the assigned value rather than re-reading the previous
		// property.
		ApplySabotageConfigCommand.Execute();
	}

	public static SROptions Current
	{
		get
		{
			// ??= builds the instance on the first read and returns that same one afterwards;
			// within this class nothing else assigns _current.
			return _current ??= new SROptions();
		}
	}

	/// <summary>
	/// Unity calls this after the first scene loads; reading Current here creates the instance if
	/// nothing has read it yet.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	public static void OnStartup()
	{
		// Each command of the panel goes out as its message, which SROptionsHookup carries out (for admins).
		SROptions options = Current;
		// Without this guard a second call would add a second subscription to every command, so
		// each click would publish its message twice.
		if (options._commandsPublished)
			return;
		options._commandsPublished = true;
		// Each call links a command to a factory. The factory runs at execution time, so every
		// execution publishes a new message object rather than reusing one instance.
		Publish(options.SetClawMachineConfigCommand, () => new SharedContent.OnSetClawMachineConfigCommand());
		Publish(options.SimulateDisconnectCommand, () => new SharedContent.OnSimulateDisconnectCommand());
		Publish(options.SimulateDisconnectFromVoiceServiceCommand, () => new SharedContent.OnSimulateDisconnectFromVoiceServiceCommand());
		// Example: executing SetTutorialStateCommand_DuckTutorial publishes an
		// OnSetTutorialStateCommand whose state is DuckTutorial; one message type serves all five
		// tutorial commands.
		Publish(options.SetTutorialStateCommand_GooseTutorial, () => new SharedContent.OnSetTutorialStateCommand { state = EClippyTutorialState.GooseTutorial });
		Publish(options.SetTutorialStateCommand_MenuTutorial, () => new SharedContent.OnSetTutorialStateCommand { state = EClippyTutorialState.MenuTutorial });
		Publish(options.SetTutorialStateCommand_DuckTutorial, () => new SharedContent.OnSetTutorialStateCommand { state = EClippyTutorialState.DuckTutorial });
		Publish(options.SetTutorialStateCommand_ClawMachineTutorial, () => new SharedContent.OnSetTutorialStateCommand { state = EClippyTutorialState.ClawMachineTutorial });
		Publish(options.SetTutorialStateCommand_CompleteTutorial, () => new SharedContent.OnSetTutorialStateCommand { state = EClippyTutorialState.Finished });
		Publish(options.ClearTutorialPopupPrefCommand, () => new SharedContent.OnClearTutorialPopupPrefCommand());
		Publish(options.ClearMovementPopupPrefCommand, () => new SharedContent.OnClearMovementPopupPrefCommand());
		Publish(options.TeleportPlayersToMeCommand, () => new SharedContent.OnTeleportPlayersToMeCommand());
		Publish(options.ForcefullyEndGameCommand, () => new SharedContent.OnForcefullyEndGameCommand());
		Publish(options.ForcefullyKillOthersCommand, () => new SharedContent.OnForcefullyKillOthersCommand());
		Publish(options.ForcefullyKickOthersCommand, () => new SharedContent.OnForcefullyKickOthersCommand());
		Publish(options.ForcefullyTakeHostCommand, () => new SharedContent.OnForcefullyTakeHostCommand());
		Publish(options.ForcefullyCallMeetingCommand, () => new SharedContent.OnForcefullyCallMeetingCommand());
		Publish(options.TriggerHuntsCommand, () => new SharedContent.OnTriggerHuntsCommand());
		Publish(options.RevealAllRolesCommand, () => new SharedContent.OnRevealAllRolesCommand());
		Publish(options.ShowSuperSpeakerCommand, () => new SharedContent.OnShowSuperSpeakerCommand());
		Publish(options.ShowSuperListenerCommand, () => new SharedContent.OnShowSuperListenerCommand());
		Publish(options.ApplySabotageConfigCommand, () => new SharedContent.OnApplySabotageConfigCommand());
	}

	/// <summary>Whenever the command is executed, its message goes to the message broker.</summary>
	private static void Publish<T>(UniRx.ReactiveCommand command, Func<T> message) =>
		command.Subscribe(_ => UniRx.MessageBroker.Default.Publish(message()));

	/// <summary>Set once the commands publish their messages, so a second start-up (the program's start run again) does not publish twice.</summary>
	private bool _commandsPublished;

	/// <summary>
	/// Like DisplayName, these nested attributes only pass their arguments to the SRDebugger bases
	/// so the short names resolve inside this class. They are limited to properties, except Sort,
	/// which also allows methods.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class IncrementAttribute : SRDebugger.IncrementAttribute
	{
		public IncrementAttribute(double increment) : base(increment) { }
    }

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NumberRangeAttribute : SRDebugger.NumberRangeAttribute
	{
		public NumberRangeAttribute(double min, double max) : base(min, max) { }
    }

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	public sealed class SortAttribute : SRDebugger.SortAttribute
	{
		public SortAttribute(int priority) : base(priority) { }
    }

	public event SROptionsPropertyChanged PropertyChanged;

	public void OnPropertyChanged(string propertyName)
	{
		// The custom event gets the raw name, and the interface event gets the same name wrapped
		// in PropertyChangedEventArgs, so both kinds of listener see each change. The
		// null-conditional calls make either a no-op when nobody is subscribed.
		PropertyChanged?.Invoke(this, propertyName);
		InterfacePropertyChangedEventHandler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	/// <summary>
	/// Tells the panel that every option may have changed (no name), so it reads them all again.
	/// </summary>
	public void ReInitializeCommands() => OnPropertyChanged(null);

	/// <summary>
	/// Private backing event for the INotifyPropertyChanged member. It is needed because the public
	/// PropertyChanged uses the custom delegate and so cannot also satisfy the interface.
	/// </summary>
	private event PropertyChangedEventHandler InterfacePropertyChangedEventHandler;

	/// <summary>
	/// Explicit implementation: code holding the object as INotifyPropertyChanged subscribes here
	/// and is routed to the private event, while code using SROptions directly sees the
	/// string-based event.
	/// </summary>
	event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
	{
		add
		{
			InterfacePropertyChangedEventHandler += value;
		}
		remove
		{
			InterfacePropertyChangedEventHandler -= value;
		}
	}
}
