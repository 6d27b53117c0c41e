namespace Handlers
{
    public partial class DataHandler
    {
        /// <summary>The store's data the menus read; empty until the backend fills it.</summary>
        public static ExternalData externalData = new ExternalData();
    }
}
