/*
 * Holds one process-wide, nullable list of route plannings in a static field.
 */
using System.Collections.Generic;

namespace Localization.Artifact.Model
{
    public static class Constant
    {
        public static IList<RoutesPlanning>? currentList;
    }
}
