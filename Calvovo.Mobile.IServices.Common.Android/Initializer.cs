using Android.Runtime;

namespace Calvovo.Mobile.IServices.Common.Android
{
    public sealed class Initializer
    {
        /// <summary>
        /// Empty method to force AppDomain load the assembly for service registration
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// Private constructor keeps the class from being instantiated; only the static Init call
        /// is used.
        /// </summary>
        private Initializer()
        {
        }
    }
}
