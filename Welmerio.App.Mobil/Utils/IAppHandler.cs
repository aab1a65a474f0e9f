/*
 * Platform abstraction for launching another installed app by package name.
 */
namespace Welmerio.App.Mobil.Utils;

public interface IAppHandler
{
	void OpenApp(string packageName);
}
