/*
 * Scheduler record extended with start and end TimeSpan values.
 */
using System;

namespace Localization.Artifact.Model
{
    public class SchedulerCustom
    {
        public short id_scheduler { get; set; }
        public string? scheduler { get; set; }
        public TimeSpan start { get; set; }
        public TimeSpan end { get; set; }
        public string? description_scheduler { get; set; }
    }
}
