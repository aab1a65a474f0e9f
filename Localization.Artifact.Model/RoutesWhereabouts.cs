/*
 * Groups one route planning with an observable collection of whereabouts tagged by code_route, and
 * edits those entries in place. Entries are found by code_route plus id_whereabouts, and only the
 * first match is changed or removed. Entries raise PropertyChanged when active or save change, so
 * bound views see flag edits. The collection raises its own notification when an entry is removed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Localization.Artifact.Model
{
    public class RoutesWhereabouts
    {
        /// <summary>
        /// Both members start non-null, as an empty planning and an empty collection, so callers
        /// can add entries right away.
        /// </summary>
        public RoutesWhereabouts()
        {
            this.RoutesPlanning = new RoutesPlanning();
            this.Whereabouts = new System.Collections.ObjectModel.ObservableCollection<WhereaboutsWhitCodeRoute>();
        }

        /// <summary>
        /// Amarre de Rutas
        /// </summary>
        public RoutesPlanning RoutesPlanning { get; set; }

        /// <summary>
        /// Amarre de Ubicaciones por cada Ruta
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<WhereaboutsWhitCodeRoute> Whereabouts { get; set; }

        public void UpdateWhereAboutsSave(string codeRoute, short idWhereabouts, bool save)
        {
            // Only the first entry with this code_route and id pair is updated; any later
            // duplicates keep their old save value.
            var wh = Whereabouts.FirstOrDefault(wh => wh.code_route == codeRoute && wh.id_whereabouts == idWhereabouts);
            wh.save = save;
        }

        public void UpdateWhereAboutsActive(string codeRoute, short idWhereabouts, bool active)
        {
            // Same first-match lookup as the save update, applied to the active flag.
            var wh = Whereabouts.FirstOrDefault(wh => wh.code_route == codeRoute && wh.id_whereabouts == idWhereabouts);
            wh.active = active;
        }

        /// <summary>
        /// Changes every entry whose code_route matches, whatever its id; entries on other routes
        /// are left untouched.
        /// </summary>
        public void UpdateAllWhereAboutsActive(string code_route, bool active)
        {
            foreach (var item in Whereabouts)
            {
                if (item.code_route == code_route)
                {
                    item.active = active;
                }
            }
        }

        public bool DeleteWhereAbouts(string code_route, short id_whereabouts)
        {
            // Returns false when nothing matches, because FirstOrDefault yields null and Remove
            // finds no null item to remove.
            return Whereabouts.Remove(Whereabouts.FirstOrDefault(x => x.code_route == code_route && x.id_whereabouts == id_whereabouts));
        }
    }
}
