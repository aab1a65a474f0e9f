/*
 * Scheduler record: numeric id, nullable scheduler text and a description.
 */
namespace Localization.Artifact.Model
{
    public class Scheduler
    {
        public short id_scheduler { get; set; }
        public string? scheduler { get; set; }
        public string? description_scheduler { get; set; }
    }
}
