namespace CyveVel.CustomControls
{
    /// <summary>
    /// Interface to clear cookies
    /// </summary>
    public interface IClearCookies
    {
        /// <summary>
        /// Implemented per platform to clear cookies; CheckAppInfo returns a platform-defined flag.
        /// </summary>
        void Clear();
        bool CheckAppInfo();
    }
}
