namespace Objects
{
    /// <summary>
    /// Keys of the room's custom properties.
    /// </summary>
    public static class RoomInfoKeys
    {
        public const string SELECTED_MAP = "SelectedMap";
        public const string SPECTATORS_DISABLED = "SpectatorsDisabled";
        public const string CHAT_TRANSLATIONS_ENABLED = "ChatTranslationsEnabled";
        public const string SPEECH_TO_TEXT_ENABLED = "SpeechToTextEnabled";
    }
}
