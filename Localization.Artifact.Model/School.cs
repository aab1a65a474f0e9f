/*
 * Name and description pair for a school, both nullable.
 */
namespace Localization.Artifact.Model
{
    public class School
    {
        public string? schoolName { get; set; }
        public string? schoolDescription { get; set; }
    }
}
