using UnityEngine;

public abstract partial class MapManager
{
	/// <summary>The rooms that have vents, as the sound handler names them.</summary>
	public enum ERoomId : byte
	{
		Habitation,
		EvidenceRoom,
		Aqueduct,
		Library,
		Defense,
		Kitchen,
		Observatory,
		Focusroom,
		Sanctuary,
		Greenhouse,
		Gallery
	}

	/// <summary>The source of the map's special foley (lights out and the like).</summary>
	public AudioSource specialFoleySFX;

	public RavenSpawnManager RavenSpawnManager;

	/// <summary>The post-processing volumes of the Bloodhaven maps: the monument's and the others'.</summary>
	[SerializeField] private UnityEngine.Rendering.Volume monumentVolume;
	[SerializeField] private UnityEngine.Rendering.Volume bhVolume;

	public UnityEngine.Rendering.Volume GetMonumentVolume => monumentVolume;
	public UnityEngine.Rendering.Volume GetBHVolume => bhVolume;
}
