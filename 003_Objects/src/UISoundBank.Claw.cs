using UnityEngine;

/// <summary>
/// The claw machines' sounds: each machine's front (its handle), arrow and rails sounds, the music of each
/// machine, and the set playing now.
/// </summary>
public partial class UISoundBank
{
	private static UISoundBank instance;

	/// <summary>The audio manager's bank; a blank one where the audio manager has none.</summary>
	public static UISoundBank Instance
	{
		get
		{
			if (instance == null)
			{
				AudioManager audio = AudioManager.Instance;
				instance = audio != null && audio.uiBank != null ? audio.uiBank : CreateInstance<UISoundBank>();
			}
			return instance;
		}
	}

	/// <summary>The claw machine sounds in use now.</summary>
	public ClawMachineSoundSet msClawMachine = new ClawMachineSoundSet();

	public ClawMachineSoundSet mClawMachine => msClawMachine;

	/// <summary>The claw machines' music, played under the machines' own.</summary>
	public AudioClip mMClawMachine;

	/// <summary>Each machine's music, by machine key.</summary>
	public Utilities.SerializableDictionary<string, AudioClip> clawMachineBGSounds = new Utilities.SerializableDictionary<string, AudioClip>();

	/// <summary>The sounds of the UI's elements, by name.</summary>
	public Utilities.SerializableDictionary<string, AudioClip> uiElementSounds = new Utilities.SerializableDictionary<string, AudioClip>();

	public AudioClip balloonFrontRails;
	public AudioClip balloonsFrontArrow;
	public ClawMachineFront balloonsFrontClawMachineFront;
	public AudioClip beachDazeArrow;
	public ClawMachineFront beachDazeClawMachineFront;
	public AudioClip beachDazeRails;
	public AudioClip bellTowerArrow;
	public ClawMachineFront bellTowerClawMachineFront;
	public AudioClip bellTowerRails;
	public AudioClip blossomArrow;
	public ClawMachineFront blossomClawMachineFront;
	public AudioClip blossomRails;
	public AudioClip candyCopArrow;
	public ClawMachineFront candyCopClawMachineFront;
	public AudioClip candyCopRails;
	public AudioClip cottonTailArrow;
	public ClawMachineFront cottonTailClawMachineFront;
	public AudioClip cottonTailRails;
	public AudioClip eggArrow;
	public ClawMachineFront eggClawMachineFront;
	public AudioClip eggRails;
	public AudioClip epicMiceArrow;
	public ClawMachineFront epicMiceClawMachineFront;
	public AudioClip epicMiceRails;
	public AudioClip fireTruckArrow;
	public ClawMachineFront fireTruckClawMachineFront;
	public AudioClip fireTruckRails;
	public AudioClip houndchillArrow;
	public ClawMachineFront houndchillClawMachineFront;
	public AudioClip houndchillRails;
	public AudioClip presentArrow;
	public ClawMachineFront presentClawMachineFront;
	public AudioClip presentRails;
	public AudioClip pumpkinsArrow;
	public ClawMachineFront pumpkinsClawMachineFront;
	public AudioClip pumpkinsRails;
	public AudioClip queenBeeArrow;
	public ClawMachineFront queenBeeClawMachineFront;
	public AudioClip queenBeeRails;
	public AudioClip releaseFrontArrow;
	public ClawMachineFront releaseFrontClawMachineFront;
	public AudioClip releaseFrontRails;
	public AudioClip salliesKissesArrow;
	public ClawMachineFront salliesKissesClawMachineFront;
	public AudioClip salliesKissesRails;
	public AudioClip sweetHeartArrow;
	public ClawMachineFront sweetHeartClawMachineFront;
	public AudioClip sweetHeartRails;
	public AudioClip tennisArrow;
	public ClawMachineFront tennisClawMachineFront;
	public AudioClip tennisRails;
	public AudioClip waterAcornArrow;
	public ClawMachineFront waterAcornClawMachineFront;
	public AudioClip waterAcornRails;

	/// <summary>The machine's music; the claw machines' own where the machine has none.</summary>
	public AudioClip GetClawMachineBGSound(string machineKey) => clawMachineBGSounds.TryGetValue(machineKey, out AudioClip clip) ? clip : mMClawMachine;

	/// <summary>Plays the named UI element's sound through the audio manager.</summary>
	public void UIElementSoundFeedbackPlay(string element)
	{
		if (uiElementSounds.TryGetValue(element, out AudioClip clip) && clip != null)
		{
			AudioManager.PlaySFX(clip, 1f, 1f);
		}
	}
}
