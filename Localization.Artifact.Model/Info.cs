/*
 * Display item carrying a title, description, image reference and a numeric scale.
 */
namespace Localization.Artifact.Model
{
    public class Info
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public double Scale { get; set; }
    }
}
