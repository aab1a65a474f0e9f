// Stand-in for the phone's UI thread: one thread that runs what is dispatched to it, in order, and
// real timers that tick on it.
using System.Collections.Concurrent;
using System.Reflection;

namespace Welmerio.AndroidHost;

public sealed class UiDispatcher : IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<Action> queue = new();
    private readonly Thread thread;
    private int busy;

    public UiDispatcher()
    {
        thread = new Thread(Run) { IsBackground = true, Name = "UI" };
        thread.Start();
    }

    /// <summary>
    /// Makes a new UI thread the app's: MAUI's dispatchers and Essentials' MainThread run on it.
    /// </summary>
    public static UiDispatcher Install()
    {
        var ui = new UiDispatcher();
        DispatcherProvider.SetCurrent(ui);
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, [(Func<bool>)(() => !ui.IsDispatchRequired), (Action<Action>)(action => ui.Dispatch(action))]);
        return ui;
    }

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    /// <summary>
    /// Whether nothing waits to run on the UI thread and nothing runs there now.
    /// </summary>
    public bool IsIdle => queue.Count == 0 && busy == 0;

    /// <summary>
    /// Whether it takes the action: a phone switched off runs nothing more.
    /// </summary>
    public bool Dispatch(Action action)
    {
        try { return queue.TryAdd(action); }
        catch (InvalidOperationException) { return false; }
    }

    /// <summary>
    /// Switches the UI thread off, as when the phone stand-in stops.
    /// </summary>
    public void Stop() => queue.CompleteAdding();

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new UiTimer(this);

    public IDispatcher GetForCurrentThread() => this;

    /// <summary>
    /// Runs the function on the UI thread and hands back its result.
    /// </summary>
    public Task<T> Run<T>(Func<Task<T>> function)
    {
        var done = new TaskCompletionSource<T>();
        Dispatch(async () =>
        {
            try { done.SetResult(await function()); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task;
    }

    private void Run()
    {
        SynchronizationContext.SetSynchronizationContext(new UiContext(this));
        foreach (var action in queue.GetConsumingEnumerable())
        {
            busy = 1;
            try { action(); }
            catch (Exception e) { Console.WriteLine($"[error] {e.GetType().Name}: {e.Message}"); }
            busy = 0;
        }
    }

    private sealed class UiContext(UiDispatcher dispatcher) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state) => dispatcher.Dispatch(() => d(state));

        public override SynchronizationContext CreateCopy() => this;
    }

    private sealed class UiTimer(UiDispatcher dispatcher) : IDispatcherTimer
    {
        private Timer? timer;
        private int generation;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer is not null;
        public event EventHandler? Tick;

        public void Start()
        {
            Stop();
            var mine = generation;
            timer = new Timer(_ => dispatcher.Dispatch(() =>
            {
                if (mine != generation) return;
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            generation++;
            timer?.Dispose();
            timer = null;
        }
    }
}
