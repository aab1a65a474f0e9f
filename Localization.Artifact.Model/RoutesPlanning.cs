/*
 * Denormalized route planning row: a route joined with device, entity, entity type and scheduler
 * names, plus a route code and a color code. Its two MAUI Color members are JsonIgnore, so
 * System.Text.Json neither reads nor writes them. Setting active raises PropertyChanged with the
 * name "active".
 */
using System.Text.Json.Serialization;

namespace Localization.Artifact.Model
{
    public class RoutesPlanning
    {
        /// <summary>
        /// Backing field for active, so the setter can raise the change event.
        /// </summary>
        private bool _active;

        public short id_route { get; set; }
        public short id_device { get; set; }
        public short id_entity { get; set; }
        public string? name { get; set; }
        public string? description { get; set; }
        public string? name_device { get; set; }
        public string? patent { get; set; }
        public string? name_entity { get; set; }
        public short type_entity { get; set; }
        public string? origin { get; set; }
        public string? destination { get; set; }
        public string? scheduler { get; set; }
        public string? scheduler_type { get; set; }
        public short id_scheduler { get; set; }
        public string? description_scheduler { get; set; }
        public string? name_entity_type { get; set; }
        public string? code_route { get; set; }
        public string? code_color { get; set; }
        [JsonIgnore]
        public Microsoft.Maui.Graphics.Color color_code => Microsoft.Maui.Graphics.Color.FromArgb(code_color);
        [JsonIgnore]
        public Microsoft.Maui.Graphics.Color? color_frame { get; set; }
        public bool enabled_schedule { get; set; }
        public bool active
        {
            get => _active;
            set
            {
                _active = value;
                // Raised on every set, even when the value is unchanged; CallerMemberName supplies
                // "active" as the property name.
                OnPropertyChanged();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
