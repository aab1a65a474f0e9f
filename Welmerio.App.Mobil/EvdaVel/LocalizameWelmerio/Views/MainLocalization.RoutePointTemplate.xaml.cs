/*
 * Builds in code the list row for one route point. Each row is a grid holding a marker image over
 * a dotted vertical line, a bold name, a wrapping description and two image buttons. Its labels
 * bind to the item's name and description, and data triggers on active and save swap the button
 * icons. Taps on the buttons go to the page's BtnActive_OnClicked and BtnSave_OnClicked handlers.
 * Image scales come from PlatformScale, chosen for the current device each time a row is built.
 */
using Welmerio.App.Mobil.Utils;
using Maui.GoogleMaps;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

[QueryProperty(nameof(SetStyleMap), "style")]
[QueryProperty(nameof(ListRoutesPlannings), "RoutesPlannings")]
public partial class MainLocalization : ContentPage
{
    private DataTemplate CreateRoutePointTemplate()
    {
        // The factory lambda runs for each item the list renders, so every row gets its own
        // controls, triggers and event subscriptions.
        return new DataTemplate(() =>
        {
            // Columns are a 10 margin, 30 for the marker, 100 for the name, a 2 gap, the remaining
            // width for the description, 35 and 35 for the buttons, and a 10 margin. The single
            // row is fixed at 50, so a long wrapped description does not make the row taller.
            var grid = new Grid
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(10)),
                    new ColumnDefinition(new GridLength(30)),
                    new ColumnDefinition(new GridLength(100)),
                    new ColumnDefinition(new GridLength(2)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(35)),
                    new ColumnDefinition(new GridLength(35)),
                    new ColumnDefinition(new GridLength(10))
                },
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(50))
                }
            };

            // The marker shares column 1 with the dotted line, and its ZIndex of 31 keeps it drawn
            // above the line's 30.
            var point = new Image
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                Scale = PlatformScale(0.5, 0.2),
                Source = ImageSource.FromFile("point.png"),
                VerticalOptions = LayoutOptions.Center,
                ZIndex = 31
            };
            Grid.SetRow(point, 0);
            Grid.SetColumn(point, 1);
            grid.Children.Add(point);

            // X1 and X2 of 14.5 put the line near the middle of the 30-wide column. Running from Y
            // 0 to 50 spans the whole row height, so the lines of stacked rows meet as one
            // continuous connector.
            var line = new Line
            {
                Stroke = new SolidColorBrush(Color.FromArgb("#193154")),
                StrokeDashArray = new DoubleCollection { 1, 2.2 },
                StrokeDashOffset = 6,
                StrokeThickness = 2,
                VerticalOptions = LayoutOptions.Center,
                X1 = 14.5,
                X2 = 14.5,
                Y1 = 0,
                Y2 = 50,
                ZIndex = 30
            };
            Grid.SetRow(line, 0);
            Grid.SetColumn(line, 1);
            grid.Children.Add(line);

            var nameLabel = new Label
            {
                Margin = new Thickness(2, 0, 5, 0),
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Bah",
                FontSize = 11.5,
                TextColor = Colors.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The binding path must match a property name on the item bound to the row; if no such
            // property exists, the label stays empty.
            nameLabel.SetBinding(Label.TextProperty, "name");
            Grid.SetColumn(nameLabel, 2);
            grid.Children.Add(nameLabel);

            var descriptionLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontFamily = "Bah",
                FontSize = 11,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Colors.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            descriptionLabel.SetBinding(Label.TextProperty, "description");
            Grid.SetColumn(descriptionLabel, 4);
            grid.Children.Add(descriptionLabel);

            var btnActive = new ImageButton
            {
                StyleId = "btnActive",
                HorizontalOptions = LayoutOptions.Center,
                Scale = PlatformScale(0.65, 0.3),
                Source = ImageSource.FromFile("notification.png"),
                VerticalOptions = LayoutOptions.Center
            };
            btnActive.Clicked += BtnActive_OnClicked;
            // While the item's active value matches "True", the setter shows the active icon. When
            // it stops matching, the Source set above applies again.
            var activeTrigger = new DataTrigger(typeof(ImageButton))
            {
                Binding = new Binding("active"),
                Value = "True"
            };
            activeTrigger.Setters.Add(new Setter
            {
                Property = ImageButton.SourceProperty,
                Value = ImageSource.FromFile("notificationactive.png")
            });
            btnActive.Triggers.Add(activeTrigger);
            Grid.SetRow(btnActive, 0);
            Grid.SetColumn(btnActive, 5);
            grid.Children.Add(btnActive);

            // The negative top margin lifts the favorite icon by 3 units relative to the
            // notification icon beside it.
            var btnSave = new ImageButton
            {
                StyleId = "btnSave",
                Margin = new Thickness(0, -3, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                Scale = PlatformScale(0.67, 0.3),
                Source = ImageSource.FromFile("favorite.png"),
                VerticalOptions = LayoutOptions.Center
            };
            btnSave.Clicked += BtnSave_OnClicked;
            var saveTrigger = new DataTrigger(typeof(ImageButton))
            {
                Binding = new Binding("save"),
                Value = "True"
            };
            saveTrigger.Setters.Add(new Setter
            {
                Property = ImageButton.SourceProperty,
                Value = ImageSource.FromFile("favoriteactive.png")
            });
            btnSave.Triggers.Add(saveTrigger);
            Grid.SetRow(btnSave, 0);
            Grid.SetColumn(btnSave, 6);
            grid.Children.Add(btnSave);

            return grid;
        });
    }

    private static double PlatformScale(double android, double ios)
    {
        // Any platform other than iOS takes the android value. For example, PlatformScale(0.5,
        // 0.2) returns 0.2 on iOS and 0.5 on Android or Windows.
        return DeviceInfo.Platform == DevicePlatform.iOS ? ios : android;
    }
}
