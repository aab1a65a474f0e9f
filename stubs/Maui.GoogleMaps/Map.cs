// Stand-in for Maui.GoogleMaps, a map renderer that needs a phone: it draws nothing and keeps the
// map's state (camera, pins, circles, style, traffic) so the app's code runs and can be shown as text.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace Maui.GoogleMaps
{
    public class Map : View
    {
        public ObservableCollection<Pin> Pins { get; } = new();

        public ObservableCollection<Circle> Circles { get; } = new();

        public Pin? SelectedPin { get; set; }

        public MapStyle? MapStyle { get; set; }

        public bool IsTrafficEnabled { get; set; }

        public UiSettings UiSettings { get; } = new();

        public CameraPosition Camera { get; private set; } = new(new Position(0, 0), 2, 0, 0);

        /// <summary>
        /// Camera of the first frame; XAML gives it as "latitude, longitude, zoom, bearing, tilt".
        /// </summary>
        [TypeConverter(typeof(CameraUpdateConverter))]
        public CameraUpdate? InitialCameraUpdate
        {
            get => null;
            set { if (value is not null) Camera = value.Apply(Camera); }
        }

        /// <summary>
        /// The visible area, for a phone screen of 400 by 800 points.
        /// </summary>
        public MapSpan Region
        {
            get
            {
                var lonSpan = 360 * 400 / 256.0 / Math.Pow(2, Camera.Zoom);
                var latSpan = lonSpan * 2 * Math.Cos(Camera.Target.Latitude * Math.PI / 180);
                return new MapSpan(
                    new Position(Camera.Target.Latitude + latSpan / 2, Camera.Target.Longitude - lonSpan / 2),
                    new Position(Camera.Target.Latitude - latSpan / 2, Camera.Target.Longitude + lonSpan / 2));
            }
        }

        public event EventHandler<CameraIdledEventArgs>? CameraIdled;

        public Task MoveCamera(CameraUpdate update) => AnimateCamera(update, TimeSpan.Zero);

        /// <summary>
        /// The camera is where it goes at once; it then reports itself idle, as the map does when a
        /// move ends.
        /// </summary>
        public Task AnimateCamera(CameraUpdate update, TimeSpan duration)
        {
            Camera = update.Apply(Camera);
            CameraIdled?.Invoke(this, new CameraIdledEventArgs(Camera));
            return Task.CompletedTask;
        }

        /// <summary>
        /// A shown map reports its first camera once, as the renderer does after the first frame.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent is not null)
                Dispatcher?.Dispatch(() => CameraIdled?.Invoke(this, new CameraIdledEventArgs(Camera)));
        }
    }

    public class UiSettings
    {
        public bool ZoomControlsEnabled { get; set; }
        public bool ZoomGesturesEnabled { get; set; }
        public bool CompassEnabled { get; set; }
    }

    public enum MapType
    {
        Street,
        Satellite,
        Hybrid,
        Terrain,
        None
    }

    public readonly record struct Position(double Latitude, double Longitude);

    public record MapSpan(Position FarLeft, Position NearRight);

    public readonly record struct Distance(double Meters)
    {
        public static Distance FromMeters(double meters) => new(meters);
    }

    public record CameraPosition(Position Target, double Zoom, double Bearing, double Tilt);

    public class CameraIdledEventArgs(CameraPosition position) : EventArgs
    {
        public CameraPosition Position { get; } = position;
    }

    /// <summary>
    /// A camera change: where to look, and the zoom, bearing and tilt it sets (null keeps the
    /// current one).
    /// </summary>
    public class CameraUpdate(Position target, double zoom, double? bearing, double? tilt)
    {
        public CameraPosition Apply(CameraPosition current) =>
            new(target, zoom, bearing ?? current.Bearing, tilt ?? current.Tilt);
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition position) =>
            new(position.Target, position.Zoom, position.Bearing, position.Tilt);

        public static CameraUpdate NewPositionZoom(Position position, double zoom) => new(position, zoom, null, null);
    }

    public class CameraUpdateConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            var n = ((string)value).Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new CameraUpdate(new Position(n[0], n[1]), n[2], n[3], n[4]);
        }
    }

    public class Pin
    {
        public Position Position { get; set; }
        public string? Label { get; set; }
        public string? Address { get; set; }
        public BitmapDescriptor? Icon { get; set; }
        public object? Tag { get; set; }
        public int ZIndex { get; set; }
    }

    public class Circle
    {
        public Position Center { get; set; }
        public Distance Radius { get; set; }
        public Color? StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public Color? FillColor { get; set; }
        public object? Tag { get; set; }
    }

    /// <summary>
    /// A pin's icon: an image of the app's bundle, or a view drawn as the icon.
    /// </summary>
    public class BitmapDescriptor
    {
        public string? Bundle { get; init; }
        public View? View { get; init; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new() { Bundle = bundleName };

        /// <summary>
        /// The view is built at once, as the renderer does to draw it.
        /// </summary>
        public static BitmapDescriptor FromView(Func<View> createView, string? id = null) => new() { View = createView() };
    }

    public class MapStyle
    {
        public string JsonStyle { get; private init; } = "[]";

        public static MapStyle FromJson(string json) => new() { JsonStyle = json };
    }
}

namespace Maui.GoogleMaps.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseGoogleMaps(this MauiAppBuilder builder) => builder;
    }
}
