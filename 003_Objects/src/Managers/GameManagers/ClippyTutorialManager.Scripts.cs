using System;
using System.Collections.Generic;
using System.Linq;

namespace Managers.GameManagers
{
    public partial class ClippyTutorialManager
    {
        /// <summary>
        /// The scripts by type, with their messages: a tutorial's script holds its tutorial's messages (the message
        /// tables, ClippyTutorialMessages), in their order; a type of no tutorial has none.
        /// </summary>
        public static readonly Dictionary<EClippyTutorialScript, ClippyTutorialScript> Scripts = BuildScripts();

        /// <summary>Starts the script of that type.</summary>
        public void StartScript(EClippyTutorialScript scriptType, ClippyTutorialArrows arrows, bool invokeHideCallback = true)
        {
            if (!Scripts.TryGetValue(scriptType, out ClippyTutorialScript script))
                script = new ClippyTutorialScript(scriptType, new Dictionary<EClippyTutorialMessage, ClippyTutorialMessage>());
            StartScript(script, arrows, invokeHideCallback);
        }

        /// <summary>
        /// The current message's place in its script: a tutorial's messages are numbered from its starting index (the
        /// menu's quick-play step, one past the menu's, is the menu's second message).
        /// </summary>
        private int messageIndex => currentIndex - (int)(currentScript.Script.ToString().Split('_')[0] switch
        {
            "MenuTutorial" => CST_STARTING_MENUTUTORIAL_INDEX,
            "DuckTutorial" => CST_STARTING_DUCKTUTORIAL_INDEX,
            "ClawMachineTutorial" => CST_STARTING_CLAWMACHINETUTORIAL_INDEX,
            _ => CST_STARTING_GOOSETUTORIAL_INDEX
        });

        /// <summary>
        /// Each tutorial's message table (its messages' texts are their keys' translations, a message's key its name),
        /// and each script of a tutorial with that tutorial's messages.
        /// </summary>
        private static Dictionary<EClippyTutorialScript, ClippyTutorialScript> BuildScripts()
        {
            ClippyTutorialMessages.GooseTutorialMessages ??= Table("GOOSETUTORIAL_", EClippyTutorialMessage.GooseTutorial_Outro);
            ClippyTutorialMessages.MenuTutorialMessages ??= Table("MENUTUTORIAL_", EClippyTutorialMessage.MenuTutorial_Outro);
            ClippyTutorialMessages.DuckTutorialMessages ??= Table("DUCKTUTORIAL_", EClippyTutorialMessage.DuckTutorial_Outro);
            ClippyTutorialMessages.ClawMachineTutorialMessages ??= Table("CLAWMACHINETUTORIAL_", EClippyTutorialMessage.ClawMachineTutorial_Outro);
            var tables = new (string prefix, Dictionary<EClippyTutorialMessage, TranslationItem> table)[]
            {
                ("GooseTutorial_", ClippyTutorialMessages.GooseTutorialMessages),
                ("MenuTutorial_", ClippyTutorialMessages.MenuTutorialMessages),
                ("DuckTutorial_", ClippyTutorialMessages.DuckTutorialMessages),
                ("ClawMachineTutorial_", ClippyTutorialMessages.ClawMachineTutorialMessages),
            };
            var scripts = new Dictionary<EClippyTutorialScript, ClippyTutorialScript>();
            foreach (EClippyTutorialScript type in Enum.GetValues(typeof(EClippyTutorialScript)))
                foreach (var (prefix, table) in tables)
                    if (type.ToString().StartsWith(prefix))
                        scripts[type] = new ClippyTutorialScript(type, table.ToDictionary(entry => entry.Key,
                            entry => new ClippyTutorialMessage(entry.Value, ClippyTutorialMessagePosition.Default)));
            return scripts;
        }

        /// <summary>A tutorial's messages: those named with its prefix, then its outro.</summary>
        private static Dictionary<EClippyTutorialMessage, TranslationItem> Table(string prefix, EClippyTutorialMessage outro) =>
            Enum.GetValues(typeof(EClippyTutorialMessage)).Cast<EClippyTutorialMessage>()
                .Where(message => message.ToString().StartsWith(prefix) || message == outro)
                .ToDictionary(message => message, message => new TranslationItem { key = message.ToString() });
    }
}
