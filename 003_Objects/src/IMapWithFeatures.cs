using Managers.GameManagers;

public interface IMapWithFeatures
{
	MapFeature[] GetMapFeatures();

	void FeatureEnable(EMapFeature _feature);

	void FeatureDisable(EMapFeature _feature);

	/// <summary>
	/// Applies a replicated enabled state, unlike FeatureEnable and FeatureDisable.
	/// </summary>
	void FeatureReplication(EMapFeature _feature, bool _isEnabled);
}
