// Stand-in for FMOD for Unity (FMODUnity): a reference to an FMOD event, by its path.
namespace FMODUnity
{
    [System.Serializable]
    public struct EventReference
    {
        public string Path;

        public bool IsNull => string.IsNullOrEmpty(Path);

        public static EventReference Find(string path) => new EventReference { Path = path };
    }
}
