/*
 * Whereabouts entry tagged with a route code and color, and bindable through
 * INotifyPropertyChanged. The active and save setters raise PropertyChanged only when the value
 * actually changes, so repeated assignments send no extra updates. location builds a new
 * Xamarin.Essentials Location from the current coordinates on each read.
 */
using System;
using System.ComponentModel;

namespace Localization.Artifact.Model
{
    public class WhereaboutsWhitCodeRoute : INotifyPropertyChanged
    {
        /// <summary>
        /// New entries start active, while save starts false; the assignment goes through the
        /// setter before anyone can subscribe.
        /// </summary>
        public WhereaboutsWhitCodeRoute()
        {
            this.active = true;
        }

        private bool _active;
        private bool _save;

        public short id_whereabouts { get; set; }
        public string? name { get; set; }
        public string? description { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public Xamarin.Essentials.Location location => new Xamarin.Essentials.Location(latitude, longitude);
        public string? code_route { get; set; }
        public string? code_color { get; set; }
        public bool active
        {
            get => _active;
            set
            {
                // Skips the event when the value is unchanged. For example, setting active to true
                // on a fresh entry fires nothing.
                if (_active != value)
                {
                    _active = value;
                    OnPropertyChanged("active");
                }
            }
        }

        public bool save
        {
            get => _save;
            set
            {
                // The same change guard as active, so only real transitions of save notify
                // listeners.
                if (_save != value)
                {
                    _save = value;
                    OnPropertyChanged("save");
                }
            }
        }

        public double distance { get; set; }
        public TimeSpan time { get; set; }
        public object? pin { get; set; }
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Receives explicit property names from the setters, not CallerMemberName.
        /// </summary>
        protected virtual void OnPropertyChanged(string? propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
