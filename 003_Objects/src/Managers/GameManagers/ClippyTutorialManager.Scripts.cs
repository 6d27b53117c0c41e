using System.Collections.Generic;

namespace Managers.GameManagers
{
    public partial class ClippyTutorialManager
    {
        /// <summary>The scripts by type, with their messages; a type with none has no messages.</summary>
        public static readonly Dictionary<EClippyTutorialScript, ClippyTutorialScript> Scripts = new Dictionary<EClippyTutorialScript, ClippyTutorialScript>();

        /// <summary>Starts the script of that type.</summary>
        public void StartScript(EClippyTutorialScript scriptType, ClippyTutorialArrows arrows, bool invokeHideCallback = true)
        {
            if (!Scripts.TryGetValue(scriptType, out ClippyTutorialScript script))
                script = new ClippyTutorialScript(scriptType, new Dictionary<EClippyTutorialMessage, ClippyTutorialMessage>());
            StartScript(script, arrows, invokeHideCallback);
        }
    }
}
