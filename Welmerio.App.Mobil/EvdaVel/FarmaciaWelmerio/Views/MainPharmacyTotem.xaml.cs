#if ANDROID
using AndroidX.Core.Content;
using Android;
#endif
using Acr.UserDialogs;
using Welmerio.App.Mobil.Utils;
using Pharmacy.Artifact.Api;
using Pharmacy.Artifact.Model;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using CommunityToolkit.Maui.Media;

namespace Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views;

public partial class MainPharmacyTotem : ContentPage
{
    private CallApi endPoint => new CallApi();
    private ObservableCollection<Products> productList { get;  set; }
    private Location myLocalitation;
    private bool isLocation;
    private CancellationTokenSource tokenSource = new CancellationTokenSource();
    private ISpeechToText speechToText;
    private CancellationToken cancellationToken;
    private IDispatcherTimer timer_products;
    private IDispatcherTimer timer_section_a;
    private Timer _debounceTimer;
    private IList<short> searchTypeProducts;
    private IList<Products> sourceProducts;
     private int section_A = 1;
    private bool passive_mode;
    private ProductsPage productsPage = new ProductsPage();
    private string name_product;

    public MainPharmacyTotem(ISpeechToText speechToText)
    {
        InitializeComponent();
        BindingContext = this;
        this.speechToText = speechToText;
        Microsoft.Maui.Handlers.EntryHandler.Mapper.AppendToMapping("NoBorder", (Handler, view) =>
        {
#if ANDROID
            if (Handler.PlatformView != null)
                Handler.PlatformView.Background = null;
#endif
        });
        sourceProducts = new List<Products>();
        searchTypeProducts = new List<short>();
        productList = [];
        CollectionViewData.ItemsSource = productList;
        SizeChanged += OnPageSizeChanged; // Suscríbete al evento SizeChanged
        DeviceDisplay.KeepScreenOn = true;
    }
    protected override bool OnBackButtonPressed()
    {
        return true;
    }
    private void OnPageSizeChanged(object sender, EventArgs e)
    {
        if (GridMain .Height>0)
        {
            var alto = GridMain .Height; // Obtén la altura de la página
            var alto_fin = 200; // Ajusta este cálculo según tus necesidades
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        Shell.SetNavBarIsVisible(this, false);
        NavigationPage.SetHasNavigationBar(this, false);
        _ = ExecuteOnAppearingAsync();
    }
    private async Task ExecuteOnAppearingAsync()
    {
        try
        {
            await SearchStoreProducts();
        }
        catch (Exception) { }
        
    }
    public async Task<bool> CheckAndRequestLocationPermission()
    {
        var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

        isLocation = status == PermissionStatus.Granted;
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            if (!isLocation)
            {
                status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                isLocation = status == PermissionStatus.Granted;
            }
        });

        
        return isLocation;
    }
     
    public async Task<Location> GetCurrentLocation()
    {
        try
        {
            if (isLocation)
            {
                Location location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                if (location != null)
                {
                    return location;
                }
            }
            else
            {
                await CheckAndRequestLocationPermission();
                await Task.Delay(2000);
                if (isLocation)
                {
                    Location location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                    if (location != null)
                    {
                        return location;
                    }
                }
            }
        }
        catch (Exception)
        {
            await DisplayAlert("Notificación", "Su ubicación no está activada en su dispositivo.", "Ok"); 
        }
        return null;
    }

    private async Task AnimateProgressBar()
    {
        double startValue = 0.2;
        double endValue = 0.8;
        progressBar.IsVisible = true;

        // Animación de aumento
        var animation = new Animation(
            (d) => MainThread.BeginInvokeOnMainThread(() => progressBar.Progress = d),
            startValue,
            endValue,
            Easing.Linear
        );

        // Animación de disminución
        var reverseAnimation = new Animation(
            (d) => MainThread.BeginInvokeOnMainThread(() => progressBar.Progress = d),
            endValue,
            startValue,
            Easing.Linear
        );

        // Ejecuta las animaciones en secuencia
        animation.Commit(this, "ProgressBarAnimation", length: 600, easing: null, finished: (value, cancelled) =>
        {
            reverseAnimation.Commit(this, "ProgressBarReverseAnimation", length: 600);
        }, repeat: () => true);
    }
    private async Task SearchStoreProducts(string name_product)
    {
        try
        {
            _debounceTimer?.Dispose(); // Detener el temporizador anterior si existe

            _debounceTimer = new Timer(async (obj) =>
            {
                try
                {
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        CollectionViewData.RemainingItemsThresholdReached -= LoadPartialProducts;
                        UserDialogs.Instance.ShowLoading("Cargando..", MaskType.Black);
                    });
                    productsPage = new ProductsPage();
                    productsPage = name_product == "" ? await endPoint.GetAllProducts([.. searchTypeProducts], 1) :
                                                         await endPoint.GetAllProducts(name_product, 1);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        productList.Clear();
                        AddRangeT(productList, productsPage.Products);
                        TotalResult.Text = $"Total Productos Encontrados ({productsPage.RowCount})";
                        UserDialogs.Instance.HideLoading();
                        CollectionViewData.RemainingItemsThreshold = 3;
                        CollectionViewData.RemainingItemsThresholdReached += LoadPartialProducts;
                    });
                }
                catch (Exception)
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        UserDialogs.Instance.HideLoading();
                        await Application.Current.MainPage.DisplayAlert("Problema de Conexión", "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.", "OK");
                    });
                }
            }, null, TimeSpan.FromSeconds(1.5), Timeout.InfiniteTimeSpan); // Ajustar el tiempo de espera según sea necesario
        }
        catch (Exception) {
            await Application.Current.MainPage.DisplayAlert("Problema de Conexión", "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.", "OK");
        }

    }

    private async Task SearchStoreProducts()
    {
        try
        {
            UserDialogs.Instance.ShowLoading("Cargando..", MaskType.Black);
            productsPage = new ProductsPage();
            productsPage = await endPoint.GetAllProducts([.. searchTypeProducts], 1);
            MainThread.BeginInvokeOnMainThread(() =>
            {
                name_product = "";
                CollectionViewData.RemainingItemsThresholdReached -= LoadPartialProducts;
                productList.Clear();
                AddRangeT(productList, productsPage.Products);
                TotalResult.Text = $"Total Productos Seleccionados ({productsPage.RowCount})";
                SearchProducts.Unfocus();
                UserDialogs.Instance.HideLoading();
                CollectionViewData.RemainingItemsThreshold = 3;
                CollectionViewData.RemainingItemsThresholdReached += LoadPartialProducts;
            });
        }
        catch (Exception) {
            await Application.Current.MainPage.DisplayAlert("Problema de Conexión", "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.", "OK");
        }
    }
    public void AddRangeT<T>(ObservableCollection<T> collection, IEnumerable<T> range)
    {
        foreach (var item in range)
        {
            collection.Add(item);
        }
    }

    private async void LoadPartialProducts(object sender, EventArgs e)
    {
        CollectionViewData.RemainingItemsThresholdReached -= LoadPartialProducts;
        if (!productsPage.NextPage && productsPage.PageNumber !=0)
        {
            return;
        }
        var searchPage = productsPage;
        int page_number = productsPage.PageNumber + 1;
        try
        {
            var nextPage = name_product == "" ? await endPoint.GetAllProducts([.. searchTypeProducts], page_number) :
                                                 await endPoint.GetAllProducts(name_product, page_number);
            // A search started while this page loaded has its own list and page state.
            if (searchPage != productsPage)
                return;
            productsPage = nextPage;
            MainThread.BeginInvokeOnMainThread(() =>
            {
                AddRangeT(productList, productsPage.Products);
                CollectionViewData.RemainingItemsThreshold = 3;
                CollectionViewData.RemainingItemsThresholdReached += LoadPartialProducts;
            });
        }
        catch (Exception)
        {
            if (searchPage == productsPage)
                CollectionViewData.RemainingItemsThresholdReached += LoadPartialProducts;
            await DisplayAlert("Problema de Conexión", "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.", "OK");
        }
    }
    private async void SearchProducts_TextChanged(object sender, TextChangedEventArgs e)
    {
        name_product = (e.NewTextValue ?? "").ToUpper();
        await SearchStoreProducts(name_product);
    }

    private async void BtnProducts_Clicked(object sender, EventArgs e)
    {
        try
        {
            timer_products?.Stop();
            timer_section_a?.Stop();
            searchTypeProducts = new List<short> { 0 };
            await SearchStoreProducts();
        }
        catch (Exception) { }
    }

    private async void cosmeticB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(cosmeticB, this.cosmeticB.Scale + 0.15, this.cosmeticB.Scale);
        searchTypeProducts = [4];
        BdrCosmeticB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(cosmeticB, ScrollToPosition.Center, animated: true);
        await SearchStoreProducts();
    }

    private async void medecineB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(medecinessB, this.medecinessB.Scale + 0.15, this.medecinessB.Scale);
        searchTypeProducts = [3, 8];
        BrdMedecinessB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(medecinessB, ScrollToPosition.Center, animated: true);
        await SearchStoreProducts();
    }
    private async void dentalB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(dentalB, this.dentalB.Scale + 0.15, this.dentalB.Scale);
        searchTypeProducts = [5];
        BrdDentalB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(dentalB, ScrollToPosition.Center, animated: true);
        await SearchStoreProducts();
    }

    private async void suplementsB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(suplementsB, this.suplementsB.Scale + 0.15, this.suplementsB.Scale);
        searchTypeProducts = [9];
        BrdSuplementsB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(suplementsB, ScrollToPosition.Center, animated: true);
        await SearchStoreProducts();
    }

    private async void insumosB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(insumosB, this.insumosB.Scale + 0.15, this.insumosB.Scale);
        searchTypeProducts = [2,6,10];
        BrdInsumosB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(insumosB, ScrollToPosition.Center, animated: true);
        await SearchStoreProducts();
    }
    private async void hygieneB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(hygieneB, this.hygieneB.Scale + 0.15, this.hygieneB.Scale);
        searchTypeProducts = [7];
        BrdHygieneB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(hygieneB, ScrollToPosition.Center, animated: true);
        await SearchStoreProducts();
    }

    private async void foodB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(foodB, this.foodB.Scale + 0.15, this.foodB.Scale);
        searchTypeProducts = [1];
        BrdFoodB.BackgroundColor = Color.FromArgb("#D2F0DB");        
        await MenuB.ScrollToAsync(foodB, ScrollToPosition.Center, animated: true);
        await SearchStoreProducts();
    }

   private void ClearButton()
    {
        BdrCosmeticB.BackgroundColor = Color.FromArgb("#FFFFFF");
        BrdMedecinessB.BackgroundColor = Color.FromArgb("#FFFFFF");
        BrdDentalB.BackgroundColor = Color.FromArgb("#FFFFFF");
        BrdSuplementsB.BackgroundColor = Color.FromArgb("#FFFFFF");
        BrdInsumosB.BackgroundColor = Color.FromArgb("#FFFFFF");
        BrdHygieneB.BackgroundColor = Color.FromArgb("#FFFFFF");
        BrdFoodB.BackgroundColor = Color.FromArgb("#FFFFFF");
    }

    private async void BtnSelectItem_Clicked(object sender, EventArgs e)
    {
        if (sender is Button button && button.BindingContext is Products selectedProduct)
        {
            var panelParent = FindParentOfType<StackLayout>(button);
            var imageProduct = FindByNameInParent<Image>(panelParent, "ImgProduct");
            await ExtendedMethod.effect(imageProduct, imageProduct.Scale + 0.2, imageProduct.Scale);
            var parameters = new Dictionary<string, object>
            {
                {"IdProduct",selectedProduct.id_product }
            };
            await Shell.Current.GoToAsync("pageProduct", true, parameters);
        }
    }

    // Función para encontrar el ancestro del tipo especificado
    private T FindParentOfType<T>(Element element) where T : Element
    {
        if (element == null)
            return default(T);

        var current = element.Parent;
        while (current != null)
        {
            if (current is T parent)
                return parent;

            current = current.Parent;
        }

        return default(T);
    }

    // Función para encontrar el elemento por nombre en los hijos del ancestro
    private T FindByNameInParent<T>(Element parent, string name) where T : Element
    {
        if (parent == null)
            return default(T);

        var queue = new Queue<Element>();
        queue.Enqueue(parent);

        while (queue.Count > 0)
        {
            var current = queue.Dequeue();
            var element = current.FindByName(name) as T;
            if (element != null)
                return element;

            foreach (var child in current.LogicalChildren)
            {
                queue.Enqueue(child);
            }
        }

        return default(T);
    }
    public string RecognitionText { get; set; }
    private async void BtnClearTxt_Clicked(object sender, EventArgs e)
    {
        SearchProducts.Text = "";
    }
}
