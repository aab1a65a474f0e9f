/*
 * Outcome holder with a Success flag and messages collected in a StringBuilder. Message turns them
 * back into a single string on each read.
 */
using System.Text;

namespace Localization.Artifact.Model
{
    public class Result
    {
        public Result()
        {
            this.Messages = new StringBuilder();
        }

        public string Message { get => Messages.ToString(); }
        public StringBuilder Messages { get; set; }
        public bool Success { get; set; }
    }
}
