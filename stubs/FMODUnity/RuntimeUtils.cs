// Stand-in for FMOD for Unity: no FMOD Studio banks are loaded on this machine, so a labelled
// parameter's label is never found.
namespace FMODUnity
{
    public static class RuntimeUtils
    {
        public static int GetLabelIndex(string parameterName, string label) => -1;
    }
}
