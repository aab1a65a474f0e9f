/*
 * Builds in code the row template for a list on the main map page. Each row holds a dotted route
 * line under a point marker, the item's name and description, and a delete button. Rows bind to
 * items exposing name, description and save. The delete button calls the page's
 * BtnDeleteRepository_OnClicked, and the row's Selected visual state paints it gold.
 */
using Microsoft.Maui.Devices;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

public partial class MainLocalization : ContentPage
{
DataTemplate CreateRepositoryItemTemplate()
{
    // The factory runs once for every row the list creates, so each row gets its own controls and
    // its own handler subscription.
    return new DataTemplate(() =>
    {
        // iOS gets slightly smaller fonts below: 12 instead of 12.5 for the name and 10 instead of
        // 11 for the description.
        bool isIos = DeviceInfo.Platform == DevicePlatform.iOS;

        var layout = new StackLayout
        {
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            Orientation = StackOrientation.Horizontal
        };

        // Including "Normal" lets the row lose the Gold color when it is no longer selected.
        var selectedState = new VisualState { Name = "Selected" };
        selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Gold });
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });
        commonStates.States.Add(selectedState);
        // The group must be named CommonStates for the list's own selection handling to switch the
        // row into its Selected state.
        VisualStateManager.SetVisualStateGroups(layout, new VisualStateGroupList { commonStates });

        var grid = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill
        };
        // Fixed widths total 377 units; columns 0, 3 and 6 only hold spacing.
        grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(10)));
        grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(30)));
        grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(80)));
        grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(2)));
        grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(190)));
        grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(45)));
        grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(20)));
        // The route line's Y2 must change together with this height, or the dotted line stops
        // short of the row or runs past it.
        grid.RowDefinitions.Add(new RowDefinition(new GridLength(50)));

        // Scale 0.5 halves only the drawn size. The image still takes its full measured space in
        // the 30-wide column.
        var pointImage = new Image
        {
            Margin = new Thickness(0, 0, 0, 0),
            HorizontalOptions = LayoutOptions.Center,
            Scale = 0.5,
            Source = ImageSource.FromFile("point.png"),
            VerticalOptions = LayoutOptions.Center,
            ZIndex = 31
        };
        Grid.SetRow(pointImage, 0);
        Grid.SetColumn(pointImage, 1);
        grid.Children.Add(pointImage);

        // Dash and gap lengths scale with StrokeThickness, so 1 and 2.2 at thickness 2 give a
        // 2-unit dash and a 4.4-unit gap. X 14.5 sits near the middle of the 30-wide column, Y 0
        // to 50 spans the 50-high row, and ZIndex 30 keeps the line under the point image at 31.
        var routeLine = new Microsoft.Maui.Controls.Shapes.Line
        {
            Stroke = new SolidColorBrush(Color.FromRgb(25, 49, 84)),
            StrokeDashArray = new DoubleCollection(new[] { 1, 2.2 }),
            StrokeDashOffset = 6,
            StrokeThickness = 2,
            VerticalOptions = LayoutOptions.Center,
            X1 = 14.5,
            X2 = 14.5,
            Y1 = 0,
            Y2 = 50,
            ZIndex = 30
        };
        Grid.SetRow(routeLine, 0);
        Grid.SetColumn(routeLine, 1);
        grid.Children.Add(routeLine);

        var nameLabel = new Label
        {
            Margin = new Thickness(2, 0, 5, 0),
            FontAttributes = FontAttributes.Bold,
            FontFamily = "MetropolisMedium",
            FontSize = isIos ? 12 : 12.5,
            TextColor = Colors.Black,
            VerticalTextAlignment = TextAlignment.Center
        };
        nameLabel.SetBinding(Label.TextProperty, "name");
        Grid.SetColumn(nameLabel, 2);
        grid.Children.Add(nameLabel);

        // Word wrap lets a long description use several lines within the 190-wide column, while
        // the row stays 50 high.
        var descriptionLabel = new Label
        {
            Margin = new Thickness(0, 0, 0, 0),
            FontFamily = "MetropolisMedium",
            FontSize = isIos ? 10 : 11,
            LineBreakMode = LineBreakMode.WordWrap,
            TextColor = Colors.Black,
            VerticalTextAlignment = TextAlignment.Center
        };
        descriptionLabel.SetBinding(Label.TextProperty, "description");
        Grid.SetColumn(descriptionLabel, 4);
        grid.Children.Add(descriptionLabel);

        var btnDeleteRepository = new ImageButton
        {
            StyleId = "btnDeleteRepository",
            Margin = new Thickness(0, 2, 0, 0),
            HorizontalOptions = LayoutOptions.Center,
            Scale = 0.5,
            Source = ImageSource.FromFile("delete.png"),
            VerticalOptions = LayoutOptions.Center
        };
        // The handler gets the tapped button as sender. Its BindingContext is inherited from the
        // row, so it is that row's item.
        btnDeleteRepository.Clicked += BtnDeleteRepository_OnClicked;
        // The bound "save" value is matched against the string "True" to switch to the active
        // delete icon.
        var savedTrigger = new DataTrigger(typeof(ImageButton))
        {
            Binding = new Binding("save"),
            Value = "True"
        };
        // When save no longer matches, the trigger's setter is undone and the source goes back to
        // delete.png.
        savedTrigger.Setters.Add(new Setter { Property = ImageButton.SourceProperty, Value = ImageSource.FromFile("deleteactive.png") });
        btnDeleteRepository.Triggers.Add(savedTrigger);
        Grid.SetRow(btnDeleteRepository, 0);
        Grid.SetColumn(btnDeleteRepository, 5);
        grid.Children.Add(btnDeleteRepository);

        // The grid is the layout's only child. The visual states sit on the layout, so the gold
        // background covers the whole row.
        layout.Children.Add(grid);
        return layout;
    });
}
}
