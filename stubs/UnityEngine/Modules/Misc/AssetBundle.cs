// Stand-in for the Unity engine: an asset bundle handle; no bundle is ever loaded here.
namespace UnityEngine
{
    public class AssetBundle : Object { }
}
