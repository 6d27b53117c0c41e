namespace Data
{
    public partial class DataManager
    {
        /// <summary>Whether an emergency (a called meeting) is running.</summary>
        public bool isEmergency;

        /// <summary>The audio manager the task panels play their sounds through.</summary>
        public AudioManager audioManager => AudioManager.Instance;
    }
}
