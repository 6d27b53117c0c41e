using System;
using UnityEngine;

/// <summary>
/// Data to show the player a role's ability
/// </summary>
[Serializable]
public class TutorialBoxRole
{
	[Header("Role to Show")]
	[SearchableEnum]
	public RoleType role;

	/// <summary>
	/// Lets an entry keep its data while the role itself stays hidden.
	/// </summary>
	public bool dontShowRole = false;

	/// <summary>
	/// Add visuals/ color for a role
	/// </summary>
	[Header("Color")]
	public bool hasColorOverride;

	public Color roleColorOverride;

	[Header("Ability")]
	public bool showAbility;

	[Tooltip("Sprite recommendation 380x120")]
	public Sprite ability;

	[Header("Visual")]
	public bool showVisual;

	public TutorialVisual tutorialVisual;

	[Serializable]
	public struct TutorialVisual
	{
		/// <summary>
		/// If multiple renders must be shown
		/// make sure no ability is shown!
		/// </summary>
		public Sprite visual;

		/// <summary>
		/// With two boxes, visualOneAbility and visualTwoAbility are shown. Per the note above, the
		/// ability should not be shown in that case.
		/// </summary>
		public bool visualHasTwoBoxes;
		public Sprite visualOneAbility;
		public Sprite visualTwoAbility;

		public TranslationItem[] translationItems;
	}
}
