namespace Objects
{
    public partial class HangingOutInfo
    {
        public HangingOutInfo()
        {
        }

        /// <summary>A hanging out room about the topic (none when null).</summary>
        public HangingOutInfo(string topic) => this.topic = topic;
    }
}
