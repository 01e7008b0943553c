/*
 * Declares an empty internal class whose instances hold no state.
 */
namespace kontirdotnetplugin
{
    class Hibalistaelem
    {
        /// <summary>
        /// Does nothing beyond creating the instance.
        /// </summary>
        public Hibalistaelem()
        {
        }
    }
}
