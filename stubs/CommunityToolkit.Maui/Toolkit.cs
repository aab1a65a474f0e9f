// Stand-in for CommunityToolkit.Maui: only what the app calls, written from its callers. A popup is
// shown over its page as a modal dialog; the status bar, which the phone draws, only keeps its colour and style.
using System.Reflection;
using System.Windows.Input;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Core
{
    public enum StatusBarStyle
    {
        Default,
        LightContent,
        DarkContent
    }
}

namespace CommunityToolkit.Maui.Views
{
    /// <summary>
    /// A view shown over the page until it closes itself, with or without a result.
    /// </summary>
    public class Popup : ContentView
    {
        private static readonly List<Popup> shown = new();

        internal TaskCompletionSource<object?> Closed { get; } = new();

        /// <summary>
        /// Popups on screen, the newest last: the phone shows the newest over its page.
        /// </summary>
        public static IReadOnlyList<Popup> Shown
        {
            get { lock (shown) return shown.ToList(); }
        }

        public void Close() => Close(null);

        public void Close(object? result)
        {
            lock (shown) shown.Remove(this);
            Closed.TrySetResult(result);
        }

        internal async Task<object?> Show(Element page)
        {
            Parent = page;
            lock (shown) shown.Add(this);
            return await Closed.Task;
        }
    }

    public static class PopupExtensions
    {
        /// <summary>
        /// Shows the popup over the page, as a modal dialog, and finishes when it closes.
        /// </summary>
        public static Task<object?> ShowPopupAsync(this Page page, Popup popup) => popup.Show(page);

        public static async Task<T?> ShowPopupAsync<T>(this INavigation navigation, Popup popup) =>
            await popup.Show(navigation.NavigationStack.LastOrDefault() ?? Application.Current!.Windows[0].Page!) is T result ? result : default;
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    using CommunityToolkit.Maui.Core;

    public class StatusBarBehavior : Behavior<Page>
    {
        public static readonly BindableProperty StatusBarColorProperty =
            BindableProperty.Create(nameof(StatusBarColor), typeof(Color), typeof(StatusBarBehavior), Colors.Black);

        public static readonly BindableProperty StatusBarStyleProperty =
            BindableProperty.Create(nameof(StatusBarStyle), typeof(StatusBarStyle), typeof(StatusBarBehavior), StatusBarStyle.Default);

        public Color StatusBarColor
        {
            get => (Color)GetValue(StatusBarColorProperty);
            set => SetValue(StatusBarColorProperty, value);
        }

        public StatusBarStyle StatusBarStyle
        {
            get => (StatusBarStyle)GetValue(StatusBarStyleProperty);
            set => SetValue(StatusBarStyleProperty, value);
        }
    }

    /// <summary>
    /// Runs Command whenever the named event of the view it is attached to fires.
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private EventInfo? eventInfo;
        private Delegate? handler;

        public string? EventName
        {
            get => (string?)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand? Command
        {
            get => (ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            eventInfo = bindable.GetType().GetEvent(EventName!)!;
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType!, this,
                GetType().GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance)!);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            bindable.BindingContextChanged -= OnBindingContextChanged;
            eventInfo?.RemoveEventHandler(bindable, handler);
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object? sender, EventArgs e) => BindingContext = ((BindableObject)sender!).BindingContext;

        private void OnEvent(object? sender, EventArgs e)
        {
            if (Command?.CanExecute(e) == true)
                Command.Execute(e);
        }
    }
}

namespace CommunityToolkit.Maui.Media
{
    /// <summary>
    /// Speech recognition of the phone; the app only has it injected.
    /// </summary>
    public interface ISpeechToText
    {
    }

    public class SpeechToTextImplementation : ISpeechToText
    {
    }
}
