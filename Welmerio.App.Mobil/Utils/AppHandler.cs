/*
 * Supplies IAppHandler on Android; OpenApp takes a package name and performs no action.
 */
using Welmerio.App.Mobil.Utils;

namespace Welmerio.App.Mobil.Utils
{
    public class AppHandler : IAppHandler
    {
        public void OpenApp(string packageName)
        {
        }

    }
}
