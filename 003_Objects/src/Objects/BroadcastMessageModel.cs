using System.Collections;
using UnityEngine;

namespace Objects
{
    /// <summary>
    /// A message broadcast to every player at start-up, as the backend's broadcast settings give it.
    /// The last message shown is kept across runs, so a message is shown once.
    /// </summary>
    public class BroadcastMessageModel
    {
        private const string LastDisplayedKey = "LastDisplayedBroadcastMessage";

        public bool isEnabled;
        public string message;
        public EHideBackButton hide_back_button;
        public EHideVersionText hide_version_text;
        public bool remove_timer_on_countdown_finish;
        public int seconds;
        public Vector4 position;
        public Vector2 scale;
        public EMessageLocation message_location;
        public EMessageTransition message_transition;

        public BroadcastMessageModel(bool isEnabled, string message, EHideBackButton hide_back_button, EHideVersionText hide_version_text,
            bool remove_timer_on_countdown_finish, int seconds, Vector4 position, Vector2 scale, EMessageLocation message_location,
            EMessageTransition message_transition)
        {
            this.isEnabled = isEnabled;
            this.message = message;
            this.hide_back_button = hide_back_button;
            this.hide_version_text = hide_version_text;
            this.remove_timer_on_countdown_finish = remove_timer_on_countdown_finish;
            this.seconds = seconds;
            this.position = position;
            this.scale = scale;
            this.message_location = message_location;
            this.message_transition = message_transition;
        }

        public string lastDisplayedMessage => PlayerPrefs.GetString(LastDisplayedKey, null);

        /// <summary>
        /// Setting it marks this message as the last one shown.
        /// </summary>
        public bool justDisplayed
        {
            get => lastDisplayedMessage == message;
            set { if (value) PlayerPrefs.SetString(LastDisplayedKey, message); }
        }

        /// <summary>
        /// The message the table describes, or null for no table or one without its enabled flag.
        /// </summary>
        public static BroadcastMessageModel FromHashtable(Hashtable table)
        {
            if (table == null || table["Enabled"] is not bool enabled) return null;
            return new BroadcastMessageModel(enabled, table["Message"] as string, default, default, false, 0, default, Vector2.one, EMessageLocation.Menu, default);
        }
    }
}
