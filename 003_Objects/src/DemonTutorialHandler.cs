using UnityEngine;

/// <summary>The demon of the tutorial: how it looks by day and by night.</summary>
public class DemonTutorialHandler : MonoBehaviour
{
	public static DemonTutorialHandler Instance => StaticInstanceHandler<DemonTutorialHandler>.Instance;

	[SerializeField]
	private SpriteRenderer demon;

	[SerializeField]
	private Sprite daySprite;

	[SerializeField]
	private Sprite nightSprite;

	public bool IsNightAppearance { get; private set; }

	public void ChangeDemonAppearance(bool night)
	{
		IsNightAppearance = night;
		if (demon != null)
			demon.sprite = night ? nightSprite : daySprite;
	}
}
