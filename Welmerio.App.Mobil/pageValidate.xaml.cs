/*
 * Startup gate page: it loops a progress bar, checks the network state and then a real HTTP probe,
 * then asks the server whether this app version may run. A yes navigates to the MainApp route; a
 * no hides the bar and brings the version grid forward. Connection failures raise alerts that
 * offer a retry, which restarts the bar and the whole check, or closing the app. The bar's
 * cancellation source is shared state: the checks cancel it once they reach a result, and its
 * 10-second watchdog reports lost connectivity.
 */
using Welmerio.App.Mobil.Utils;
using Localization.Artifact.Api;

namespace Welmerio.App.Mobil
{
    public partial class pageValidate : ContentPage
    {
        /// <summary>
        /// Version string sent to the server with the EvdaVel; the server's answer decides whether
        /// this build may proceed or must show the update prompt.
        /// </summary>
        const string app_version = "9";
        /// <summary>
        /// Each access builds a new CallApi instance.
        /// </summary>
        CallApi ApiRest => new CallApi();
        private readonly IConnectivity _connectivity;
        /// <summary>
        /// Created per page and used only by the connectivity probe.
        /// </summary>
        private readonly HttpClient _httpClient;

        public pageValidate(IConnectivity connectivity)
        {
            InitializeComponent();
            _connectivity = connectivity;
            _httpClient = new HttpClient();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Both bars are hidden so the page fills the screen whether Shell or a NavigationPage
            // hosts it.
            Shell.SetNavBarIsVisible(this, false);

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnNavigatedTo(NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);


            // Not awaited, so the bar runs alongside the checks. It must start first because it
            // creates _animationCts, which InitializeApp cancels and would otherwise find null.
            AnimateProgressBar();
            await InitializeApp();
        }


        /// <summary>
        /// Each AnimateProgressBar call replaces this. The loop reads the field on every pass, so a
        /// retry that replaces it also moves an older loop onto the new token.
        /// </summary>
        private CancellationTokenSource _animationCts;

        /// <summary>
        /// Loops the bar between 0.2 and 0.8 and doubles as a watchdog: after more than 10 seconds
        /// it stops and checks connectivity. Each pass waits 1200 ms, so about nine passes fit
        /// before the check. The start cancels it once it navigates, shows the update prompt or
        /// asks to retry.
        /// </summary>
        private async Task AnimateProgressBar()
        {
            double minProgress = 0.2;
            double maxProgress = 0.8;

            _animationCts = new CancellationTokenSource();

            try
            {
                await Task.Run(async () =>
                {
                    // Both animations post each step to the main thread, because the loop runs on
                    // a pool thread.
                    var animation = new Animation(
                        d => MainThread.BeginInvokeOnMainThread(() => progressBar.Progress = d),
                        minProgress,
                        maxProgress,
                        Easing.Linear
                    );

                    var reverseAnimation = new Animation(
                        d => MainThread.BeginInvokeOnMainThread(() => progressBar.Progress = d),
                        maxProgress,
                        minProgress,
                        Easing.Linear
                    );

                    var startTime = DateTime.Now;
                    bool isAnimating = true;

                    while (isAnimating && !_animationCts.Token.IsCancellationRequested)
                    {
                        // Each pass commits the 0.2 to 0.8 sweep over 600 ms; unless it is
                        // cancelled, its finish callback starts the 600 ms sweep back down.
                        animation.Commit(this, "ProgressBarAnimation", length: 600, rate: 16, finished: (v, c) =>
                        {
                            if (!c)
                            {
                                reverseAnimation.Commit(this, "ProgressBarReverseAnimation", length: 600, rate: 16);
                            }
                        }, repeat: () => isAnimating && !_animationCts.Token.IsCancellationRequested);

                        // Cancellation throws TaskCanceledException here, and the empty catch
                        // below swallows it to end the loop quietly.
                        await Task.Delay(1200, _animationCts.Token);

                        var elapsedTime = DateTime.Now - startTime;
                        if (elapsedTime.TotalSeconds > 10)
                        {
                            isAnimating = false;

                            await MainThread.InvokeOnMainThreadAsync(async () =>
                            {
                                await HandlePossibleConnectionIssue();
                            });
                        }
                    }
                }, _animationCts.Token);
            }
            catch (TaskCanceledException)
            {

            }
        }

        private async Task HandlePossibleConnectionIssue()
        {
            // Both names are aborted because either half of the back-and-forth may be running.
            this.AbortAnimation("ProgressBarAnimation");
            this.AbortAnimation("ProgressBarReverseAnimation");

            progressBar.Progress = 0;

            // Only a lost connection gets an alert; if internet is present, the bar stays at 0 and
            // the pending checks carry on.
            if (_connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Problema de conexión", "Parece que hay problemas con la conexión a Internet. Por favor, verifica tu conexión e intenta nuevamente.", "OK");
                await RetryConnection();
            }
        }

        private async Task RetryConnection()
        {
            bool retry = await DisplayAlert("Reintentar conexión", "¿Deseas intentar conectarte nuevamente?", "Sí", "No");
            if (retry)
            {
                // A retry starts a new bar and runs the full startup again from the connectivity
                // check.
                AnimateProgressBar();
                await InitializeApp();
            }
            else
            {
                await _HandleNoReconnection();
            }
        }

        private async Task _HandleNoReconnection()
        {
            bool closeApp = await DisplayAlert("Sin conexión", "La aplicación necesita conexión a Internet para funcionar. ¿Deseas cerrar la aplicación?", "Sí", "No");
            if (closeApp)
            {
                // This path closes through Application.Quit, while HandleNoReconnection kills the
                // process.
                Application.Current.Quit();
            }
            else
            {
                await DisplayAlert("Modo Offline", "La aplicación funcionará en modo limitado sin conexión.", "OK");
            }
        }

        private async void Button_OnClicked(object sender, EventArgs e)
        {
            // Opens the app's store listing through the market URI scheme.
            await Launcher.Default.OpenAsync($"market://details?id=cl.welmerio.somos.todos.runtime");
        }

        private async void Continue_OnClicked(object sender, EventArgs e)
        {
            await Continue.effect();
        }

        private async Task InitializeApp()
        {
            // On failure, the checker has already alerted and handled any retry, so nothing more
            // is done here.
            if (!await CheckAndHandleConnectivity())
            {
                return;
            }

            await ProcessAppActivation();
        }

        private async Task ProcessAppActivation()
        {

            // Stays false when the call fails. Each failure path returns before the cancel below,
            // so the bar keeps looping and the watchdog still fires after 10 seconds.
            bool AppActive = false;

            if (_connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Sin conexión", "Por favor, verifica tu conexión a Internet e intenta nuevamente.", "OK");
                return;
            }

            // Catch order matters: HttpRequestException and TaskCanceledException, the usual
            // timeout signal from HttpClient, must be matched before the general fallback.
            try
            {
                string evdavel = "android";
                AppActive = await ApiRest.GetInfoAppSomosTodos(app_version, evdavel);
            }
            catch (HttpRequestException)
            {
                await DisplayAlert("Error de red", "No se pudo conectar al servidor. Por favor, verifica tu conexión e intenta nuevamente.", "OK");
                return;
            }
            catch (TaskCanceledException)
            {
                await DisplayAlert("Tiempo de espera agotado", "La conexión al servidor tardó demasiado. Por favor, intenta nuevamente.", "OK");
                return;
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Ocurrió un error inesperado. Por favor, intenta nuevamente.", "OK");
                return;
            }

            // Runs on the main thread and cancels first, so the loop and its watchdog stop before
            // either outcome is shown.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                _animationCts.Cancel();
                if (!AppActive)
                {
                    progressBar.IsVisible = false;  
                    GridCapa.ZIndex = 0; 
                    GridLocation.ZIndex = 0;
                    // A higher ZIndex puts GridVersion in front of GridCapa and GridLocation.
                    GridVersion.ZIndex = 1; 

                    return;
                }


                await Shell.Current.GoToAsync("MainApp");
                this.AbortAnimation("ProgressBarAnimation"); 
                progressBar.IsVisible = false; 
            });
        }

        

        /// <summary>
        /// Two stages: the OS network state, then a real request that catches networks which report
        /// internet but cannot reach the probe. Either failure cancels the bar, alerts, and offers
        /// a retry before returning false. A retry calls InitializeApp from inside this method, so
        /// an accepted retry nests the new attempt, and false comes back only after that attempt
        /// ends.
        /// </summary>
        private async Task<bool> CheckAndHandleConnectivity()
        {
            //Conexión Offline or Redes 
            if (_connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                _animationCts.Cancel();
                await DisplayAlert("Sin conexión", "No hay conexión a Internet. Por favor, verifica tu conexión e intenta de nuevo.", "OK");
                await TryReconnect();
                return false;
            }

            //Conexión Real
            if (!await CheckActualConnectivity())
            {
                _animationCts.Cancel();
                await DisplayAlert("Conexión limitada", "La conexión a Internet parece estar limitada. Por favor, verifica tu conexión e intenta de nuevo.", "OK");
                await TryReconnect();
                return false;
            }

            return true;
        }
        private async Task<bool> CheckActualConnectivity()
        {
            try
            {
                // The probe URL comes from the CONNECTIVITY_PROBE_URL environment variable, with a
                // fixed fallback. Any 2xx status counts as connected, so 204 passes and 503 fails.
                var response = await _httpClient.GetAsync(Environment.GetEnvironmentVariable("CONNECTIVITY_PROBE_URL") ?? "https://www.google.com");
                return response.IsSuccessStatusCode;
            }
            catch
            {
                // Any exception, such as a DNS failure, a timeout or a bad URL, counts as no
                // connectivity.
                return false;
            }
        }

        private async Task TryReconnect()
        {
            bool retry = await DisplayAlert("Reintentar", "¿Quieres intentar conectarte de nuevo?", "Sí", "No");
            if (retry)
            {
                AnimateProgressBar();
                await InitializeApp();
            }
            else
            {
                await HandleNoReconnection();
            }
        }

        private async Task HandleNoReconnection()
        {
            bool closeApp = await DisplayAlert("Sin conexión", "La aplicación necesita conexión a Internet para funcionar. ¿Deseas cerrar la aplicación?", "Sí", "No");
            if (closeApp)
            {
                // Kills the process outright instead of asking the app to quit.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            else
            {
                // Declining only shows a notice; the page stays as it is and no further checks
                // run.
                await DisplayAlert("Modo Offline", "La aplicación funcionará en modo limitado sin conexión.", "OK");
            }
        }
    }
}
