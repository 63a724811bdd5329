namespace GAppClient.Common
{
    public class Constants
    {
        #region Public Fields
        /// <summary>
        /// The login status shown before the first connection attempt.
        /// </summary>
        public const string Default_ConnectionMessage = "Not Connected";
        #endregion Public Fields
    }
}
