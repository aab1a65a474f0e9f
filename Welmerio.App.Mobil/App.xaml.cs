/*
 * Holds application-wide state. The constructor receives the route and whereabouts repositories
 * and the speech-to-text service through dependency injection. It publishes the repositories as
 * static properties and keeps the speech service for GetSpeechToTextService, which MainApp calls
 * before opening the pharmacy page. It also forces the light theme and installs AppShell as the
 * root page.
 */
using CommunityToolkit.Maui.Media;
using Welmerio.App.Mobil.Utils;
using Localization.Artifact.Repository;

namespace Welmerio.App.Mobil;

/// <summary>
/// Represents the main application class for the mobile app.
/// This class is responsible for initializing the application and its main page.
/// </summary>
public partial class App : Application
{
    /// <summary>
    /// Null until App's constructor runs; each construction overwrites both static properties.
    /// </summary>
    public static dbRepository<RoutesPlanningRepository>? RouteRepository { get; private set; }

    public static dbRepository<WhereaboutsRepository>? WhereRepository { get; private set; }

    private ISpeechToText speechToTextService;

    public App(dbRepository<RoutesPlanningRepository>? routeRepository, dbRepository<WhereaboutsRepository>? whereRepository, ISpeechToText speechToText)
    {
        InitializeComponent();

        Application.Current.UserAppTheme = AppTheme.Light;

        speechToTextService = speechToText;

        RouteRepository = routeRepository;

        WhereRepository = whereRepository;

        MainPage = new AppShell();
    }

    public ISpeechToText GetSpeechToTextService() => speechToTextService;

    protected override Window CreateWindow(IActivationState? activationState)
    {
        var window = base.CreateWindow(activationState);
        window.Destroying += Window_Destroying;
        return window;
    }

    private void Window_Destroying(object sender, EventArgs e)
    {
        Task.Run(async () =>
        {
        });
    }
}
