using Welmerio.App.Mobil.Controllers;
using Welmerio.App.Mobil.Helper;
using Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.ViewModels;
using Welmerio.App.Mobil.ViewModels;
using Welmerio.App.Repository.Api.Common;
using Welmerio.App.Repository.Api.Service;
using Welmerio.App.Repository.Model;
using Localization.Artifact.Model;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

[QueryProperty(nameof(ListRoutesPlannings), "RoutesPlannings")]
[QueryProperty(nameof(SetStyleMap), "style")]
public partial class MainLocalization : ContentPage
{
MainLocalizationViewModel model;

public MainLocalization()
{
    InitializeComponent();
    
    model = new MainLocalizationViewModel();
    BindingContext = model;
    this.ToolbarItems.Add(MenuToolbar);
}

protected override void OnAppearing()
{
  
    // The first appearance stores "Original", so later reads always find a key.
    if (!Preferences.ContainsKey("StyleMap"))
    {
        Preferences.Set("StyleMap","Original");
    }
    // Only the exact, case-sensitive value "Dark" gives the black background; any other stored
    // value gives white.
    if (!Preferences.Get("StyleMap",string.Empty).Equals("Dark"))
    {
        this.BackgroundColor = Microsoft.Maui.Graphics.Colors.White;
     
    }
    else
    {
        this.BackgroundColor = Microsoft.Maui.Graphics.Colors.Black;
        
       
    }
    // Kept in step with the background choice above by using the same "Dark" comparison.
    model.StyleNightMode=Preferences.Get("StyleMap",string.Empty).Equals("Dark");
    // Runs on a thread-pool thread, so OnAppearing returns before the notification service is
    // started or stopped; this repeats on every appearance.
    Task.Run((() => VerifySOS()));
}

bool IsCountChange3Min()
{
    // The "as" cast gives null when ItemsSource is not a RegisterPlannigViewModel array, and that
    // yields false.
    var listPlanningRoute =  model.GetCurrentState.ItemsSource as RegisterPlannigViewModel[];
    return listPlanningRoute != null && listPlanningRoute.Length == MaximumRoute;
}

void WindowBottomSheet_OnUserStateChanged(object? sender, BottomSheetStateChangedEventArgs e)
{
    // Other sheet states leave the list visibility as it was.
    switch (e.NewState)
    {
            case BottomSheetState.Collapsed: ListPlanning.IsVisible = true;
            break;
            case BottomSheetState.FullExpanded: ListPlanning.IsVisible = false;
            break;
            case BottomSheetState.Hidden: ListPlanning.IsVisible = false;
            break;
    }
}
void VerifySOS()
{
    string sosToken=Preferences.Get("SosToken", string.Empty);
    // A missing or empty token stops the service; any non-empty token starts it.
    if (string.IsNullOrEmpty(sosToken)) StopServicesNotification(); else ActiveServicesNotification();
}
     void SetStyleMap( string styleMap)
        {
            // The "style" query value is applied as a JSON map style, and the page is always reset
            // to light colors, whatever the stored StyleMap preference says.
            this.mapsTest.SetStyleByJsonString(styleMap);
            this.BackgroundColor = Colors.White;
            model.StyleNightMode= false;
        }

DataTemplate CreateRepositoryItemTemplate()
{
    return new DataTemplate(() =>
    {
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
        grid.RowDefinitions.Add(new RowDefinition(new GridLength(50)));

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
        btnDeleteRepository.Clicked += BtnDeleteRepository_OnClicked;
        // The bound "save" value is matched against the string "True" to switch to the active
        // delete icon.
        var savedTrigger = new DataTrigger(typeof(ImageButton))
        {
            Binding = new Binding("save"),
            Value = "True"
        };
        savedTrigger.Setters.Add(new Setter { Property = ImageButton.SourceProperty, Value = ImageSource.FromFile("deleteactive.png") });
        btnDeleteRepository.Triggers.Add(savedTrigger);
        Grid.SetRow(btnDeleteRepository, 0);
        Grid.SetColumn(btnDeleteRepository, 5);
        grid.Children.Add(btnDeleteRepository);

        layout.Children.Add(grid);
        return layout;
    });
}

void BtnDeleteRepository_OnClicked(object? sender, EventArgs e)
{
    if (sender is ImageButton imageButton)
    {
        var data=imageButton.BindingContext as ListRouteRepository;
        
        if(model.IsVisible)model.DeleteRepository(data.Id);
        // Further taps are ignored from now on, even when no delete was made.
        imageButton.InputTransparent = true;
    }
 
}
}
