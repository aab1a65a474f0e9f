/*
 * Application metadata: an integer version, a name, a description and whether the app is active.
 */
namespace Localization.Artifact.Model
{
    public class InfoApp
    {
        public int AppVersion { get; set; }
        public string AppName { get; set; }
        public string AppDescription { get; set; }
        public bool AppActive { get; set; }
    }
}
