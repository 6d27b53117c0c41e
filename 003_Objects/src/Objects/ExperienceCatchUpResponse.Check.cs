namespace Objects
{
    public partial class ExperienceCatchUpResponse
    {
        /// <summary>The experience the catch-up adds to the player's progress.</summary>
        public int Progress => body != null ? body.experienceToAdd : 0;

        /// <summary>Whether the backend answered the catch-up with an amount to add.</summary>
        public bool CheckResponse() => isSuccess && body != null;
    }
}
