// The phone stand-in: starts the app as Android and MAUI's platform layer would, with no screen, and
// lets a person or a test look at the visible page and use it.
using System.Reflection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Extensions.DependencyInjection;

namespace Welmerio.AndroidHost;

public sealed class Phone
{
    private const string AlertKey = "Microsoft.Maui.Controls.DisplayAlert";

    private Phone(UiDispatcher ui) => Ui = ui;

    public UiDispatcher Ui { get; }

    public Window Window { get; private set; } = null!;

    /// <summary>
    /// Alerts on screen, the oldest first; each waits for its answer.
    /// </summary>
    public List<AlertArguments> Alerts { get; } = new();

    /// <summary>
    /// Installs the phone's services, starts the app through its own MauiProgram and opens its window.
    /// </summary>
    public static Phone Start()
    {
        current?.Ui.Stop();
        foreach (var popup in CommunityToolkit.Maui.Views.Popup.Shown) popup.Close();
        Essentials.Install();
        var ui = UiDispatcher.Install();
        var phone = current = new Phone(ui);
        ui.Run(() =>
        {
            var app = Welmerio.App.Mobil.MauiProgram.CreateMauiApp();
            var context = new MauiContext(new HostServices(app.Services, phone));
            var application = app.Services.GetRequiredService<IApplication>();
            ((Application)application).Handler = new HostHandler(context);
            phone.Window = (Window)application.CreateWindow(new ActivationState(context));
            phone.Window.Handler = new HostHandler(context);
            phone.Window.Page!.Handler = new HostHandler(context);
            // Each page and scroll view gets its handler as soon as it joins the window.
            phone.Window.DescendantAdded += (_, e) =>
            {
                if (e.Element is Page { Handler: null } or ScrollView { Handler: null })
                    ((VisualElement)e.Element).Handler = new HostHandler(context);
            };
            return Task.FromResult(true);
        }).Wait();
        _ = phone.PresentLoop();
        return phone;
    }

    /// <summary>
    /// The visible page as text.
    /// </summary>
    public string Show() => Ui.Run(() => Task.FromResult(Screen.Draw(this, []))).Result;

    /// <summary>
    /// Runs one command of the phone's user, lets the app answer it, and gives the screen then.
    /// </summary>
    public async Task<string> Do(string command)
    {
        var words = command.Trim().Split(' ', command.Trim().StartsWith("tap ") ? 2 : 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                await Task.Delay(TimeSpan.FromSeconds(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)));
                break;
            case "gps":
                Essentials.Geolocation.Fix = words[1] == "off" ? null
                    : new Location(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), double.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "answer":
                lock (Alerts)
                {
                    Alerts[0].SetResult(words[1] is "yes" or "sí" or "si");
                    Alerts.RemoveAt(0);
                }
                break;
            case "route":
                await Ui.Run(async () => { await Shell.Current.GoToAsync(words[1]); return true; });
                break;
            case "show" or null:
                break;
            default:
                await Ui.Run(() => { Act(words); return Task.FromResult(true); });
                break;
        }
        await Settle();
        return Show();
    }

    /// <summary>
    /// Taps a view, a list's item, types into an Entry, or scrolls a list to its end, on the UI thread.
    /// </summary>
    private void Act(string[] words)
    {
        var drawn = new List<Element>();
        Screen.Draw(this, drawn);
        var target = words[1].Split('@');
        var matches = drawn.Where(e => e.StyleId == target[0] || (e as Button)?.Text == target[0] || SemanticProperties.GetDescription(e) == target[0]).ToList();
        var element = matches.Count >= (target.Length > 1 ? int.Parse(target[1]) : 1)
            ? matches[(target.Length > 1 ? int.Parse(target[1]) : 1) - 1]
            : throw new ArgumentException($"No se ve {words[1]}");
        switch (words[0], element)
        {
            case ("tap", IButtonController button):
                button.SendClicked();
                break;
            case ("tap", Switch toggle):
                toggle.IsToggled = !toggle.IsToggled;
                break;
            case ("tap", View view):
                Tap(view);
                break;
            case ("type", Entry entry):
                entry.Text = words.Length > 2 ? words[2] : "";
                break;
            case ("end", ItemsView list):
                list.SendRemainingItemsThresholdReached();
                break;
            case ("item", ItemsView list):
                var item = Screen.Items(list)[int.Parse(words[2]) - 1];
                switch (list)
                {
                    case SelectableItemsView { SelectionMode: SelectionMode.Multiple } many:
                        if (!many.SelectedItems.Remove(item.BindingContext)) many.SelectedItems.Add(item.BindingContext);
                        break;
                    case SelectableItemsView { SelectionMode: SelectionMode.Single } one:
                        one.SelectedItem = item.BindingContext;
                        break;
                    default:
                        Tap(item);
                        break;
                }
                break;
            default:
                throw new ArgumentException($"No se puede {words[0]} en {element.GetType().Name}");
        }
    }

    private static void Tap(View view)
    {
        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            Internal(tap, "SendTapped", view, null);
    }

    /// <summary>
    /// Waits until the app has done what it was doing: its UI thread stays idle for half a second,
    /// or three seconds have passed.
    /// </summary>
    public async Task Settle()
    {
        var until = DateTime.Now.AddSeconds(3);
        for (var quiet = 0; quiet < 10 && DateTime.Now < until;)
        {
            await Task.Delay(50);
            quiet = Ui.IsIdle ? quiet + 1 : 0;
        }
    }

    /// <summary>
    /// Waits until the screen shows the text (or, with present false, no longer shows it), at most
    /// the given seconds; gives the screen then.
    /// </summary>
    public async Task<string> WaitFor(string text, double seconds = 10, bool present = true)
    {
        var until = DateTime.Now.AddSeconds(seconds);
        string screen;
        while ((screen = Show()).Contains(text) != present && DateTime.Now < until)
            await Task.Delay(100);
        return screen;
    }

    private static Phone? current;

    private Page? shellPage;

    /// <summary>
    /// What the platform does each frame: it builds the Shell's current page when it is first
    /// shown, and tells a page that it appears and that it was navigated to or from. A popup shown
    /// over a page is no navigation.
    /// </summary>
    private async Task PresentLoop()
    {
        while (current == this)
        {
            await Ui.Run(() =>
            {
                if (Shell.Current?.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content && Shell.Current.CurrentPage is null)
                    content.GetOrCreateContent();
                var current = Shell.Current?.CurrentPage;
                if (current is not null && current != shellPage)
                {
                    if (shellPage is not null && HasNavigatedTo(shellPage))
                        Internal(shellPage, "SendNavigatedFrom", Create<NavigatedFromEventArgs>(current, NavigationType.Push), false);
                    if (!HasNavigatedTo(current))
                        Internal(current, "SendNavigatedTo", Create<NavigatedToEventArgs>(shellPage!, NavigationType.Push));
                    shellPage = current;
                }
                Shell.Current?.CurrentPage?.SendAppearing();
                return Task.FromResult(true);
            });
            await Task.Delay(50);
        }
    }

    private static bool HasNavigatedTo(Page page) =>
        (bool)typeof(Page).GetProperty("HasNavigatedTo", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(page)!;

    private static T Create<T>(params object?[] args) =>
        (T)typeof(T).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0].Invoke(args);

    private static void Internal(object target, string method, params object?[] args) =>
        target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(target, args);

    /// <summary>
    /// What is on top: the newest popup, else the Shell's current page.
    /// </summary>
    public Element? Visible => (Element?)CommunityToolkit.Maui.Views.Popup.Shown.LastOrDefault() ?? Shell.Current?.CurrentPage;

    private Task<bool> ShowAlert(Page page, AlertArguments alert)
    {
        lock (Alerts) Alerts.Add(alert);
        Console.WriteLine($"[alerta] {alert.Title}: {alert.Message}");
        return alert.Result.Task;
    }

    /// <summary>
    /// The app's services, and the platform's answer to its alerts.
    /// </summary>
    private sealed class HostServices(IServiceProvider services, Phone phone) : IServiceProvider, IKeyedServiceProvider
    {
        public object? GetService(Type serviceType) => services.GetService(serviceType);

        public object? GetKeyedService(Type serviceType, object? serviceKey) =>
            AlertKey.Equals(serviceKey)
                ? (Func<Page, AlertArguments, Task<bool>>)phone.ShowAlert
                : ((IKeyedServiceProvider)services).GetKeyedService(serviceType, serviceKey);

        public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType}");
    }

    /// <summary>
    /// Handler of the application, the window and its page: it only carries the MAUI context.
    /// </summary>
    private sealed class HostHandler(IMauiContext context) : IViewHandler
    {
        public bool HasContainer { get; set; }
        public object? ContainerView => null;
        IView? IViewHandler.VirtualView => VirtualView as IView;
        public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
        public void PlatformArrange(Rect frame) { }
        public object? PlatformView => null;
        public IElement? VirtualView { get; private set; }
        public IMauiContext? MauiContext { get; private set; } = context;
        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) { }
        /// <summary>
        /// A scroll view's request to scroll is done at once.
        /// </summary>
        public void Invoke(string command, object? args = null)
        {
            if (VirtualView is ScrollView scroll && args is ScrollToRequest request)
            {
                scroll.SetScrolledPosition(request.HorizontalOffset, request.VerticalOffset);
                ((IScrollView)scroll).ScrollFinished();
            }
        }
        public void DisconnectHandler() { }
    }
}
