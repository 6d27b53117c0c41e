namespace Objects
{
    /// <summary>A text answer made from its text.</summary>
    public partial class StringResponse
    {
        public StringResponse()
        {
        }

        public StringResponse(string text) => body = text;

        public string str => body;
    }
}
