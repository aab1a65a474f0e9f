using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views.Controls;
using Welmerio.App.Mobil.Utils;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Media;
using Pharmacy.Artifact.Api;
using Pharmacy.Artifact.Model;
using IDispatcherTimer = Microsoft.Maui.Dispatching.IDispatcherTimer;
using Location = Microsoft.Maui.Devices.Sensors.Location;
using Color = Microsoft.Maui.Graphics.Color;
using Element = Microsoft.Maui.Controls.Element;
using Page = Microsoft.Maui.Controls.Page;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Media;
using Microsoft.Maui.Platform;

namespace Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views;

public partial class MainPharmacy : ContentPage
{
    private CallApi endPoint => new CallApi();
    private ObservableCollection<Products> productList { get; set; }
    private Location myLocalitation;
    private bool isLocation;
    private ISpeechToText speechToText;
    private CancellationToken cancellationToken = new CancellationToken();
    private CancellationTokenSource tokenSource = new CancellationTokenSource();
    private IDispatcherTimer? timer_products, timer_section_a;
    private Timer? _debounceTimer;
    private IList<short> searchTypeProducts;
    private IList<Products> sourceProducts;
    private int section_A = 1;

    //variables
    private bool passive_mode;
    private ProductsPage productsPage=new ProductsPage();
    private string? name_product;

    public MainPharmacy(ISpeechToText speechToText)
    {
        InitializeComponent();
        BindingContext = this;
        this.speechToText = speechToText;
        Bd1.IsVisible = true;
        Bd2.IsVisible = false;
        Bd3.IsVisible = false;
        EntryHandler.Mapper.AppendToMapping("NoBorder", (handler, view) =>
        {
            #if __ANDROID__
                if (handler.PlatformView != null)
                    handler.PlatformView.Background = null;
            #endif
        });
        sourceProducts = new List<Products>();
        searchTypeProducts = new List<short>();
        productList = new ObservableCollection<Products>();
        CollectionViewData.ItemsSource = productList;
        SizeChanged += OnPageSizeChanged;
    }

   protected override bool OnBackButtonPressed()
   {
       return true;
   }

   private void OnPageSizeChanged(object sender, EventArgs e)
   {
       if (GridMain.Height > 0)
       {
           var sheetHeight = GridMain.Height - 200;
           
           SheeListProducts.SheetHeight =  sheetHeight-20;
           SheePharmacy.SheetHeight = sheetHeight;
       }
   }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        Shell.SetNavBarIsVisible(this, false);
        NavigationPage.SetHasNavigationBar(this,false);

        ExecuteOnAppearingAsync();

        
    }
    private async Task ExecuteOnAppearingAsync()
    {
        try
        {
            if (!passive_mode)
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos de Farmacias.", MaskType.Clear);
                await SheeListProducts.CloseBottomSheet();
                await SheePharmacy.CloseBottomSheet();
                await Task.Run(async () =>
                {
                    var sourceProducts = await endPoint.GetAllProductsOfffers();
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        LoadOffers(sourceProducts);
                        if (isLocation)
                        {
                            await GetNearbyPharmacy();
                        }
                        else
                        {
                            HelloNearbyPharmacy.Text = "Visita nuestra Farmacia";
                            NameNearbyPharmacy.Text = "Comunal Welmerio";
                        }

                        UserDialogs.Instance.HideLoading();
                        timer_products?.Stop();
                        timer_products = Application.Current.Dispatcher.CreateTimer();                      
                        timer_products.Interval = TimeSpan.FromSeconds(30);
                        timer_products.Tick += async (_, _) =>
                        {
                            await process_get_products();
                        };
                        timer_products.Start();

                        timer_section_a?.Stop();
                        timer_section_a = Application.Current.Dispatcher.CreateTimer();
                        timer_section_a.Interval = TimeSpan.FromSeconds(10);
                        timer_section_a.Tick += async (_, _) =>
                        {
                            await process_get_section_a();
                        };
                        timer_section_a.Start();
                    });
                });
            }
        }
        catch 
        {
            UserDialogs.Instance.HideLoading();
            await DisplayAlert("Problema de Conexión",
                "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.",
                "OK");
            return;
        }

        passive_mode = true;
    }

    private async Task process_get_products()
    {
        var sourceProducts = await endPoint.GetAllProductsOfffers();
        MainThread.BeginInvokeOnMainThread(() =>
        {
            LoadOffers(sourceProducts);
        });
    }

    private void LoadOffers(IList<Products> sourceProducts)
    {
        ProducMain.NameProduct = sourceProducts[0].name;
        ProducMain.CodeProduct = sourceProducts[0].id_product;
        ProducMain.PriceProduct = sourceProducts[0].price;
        ProducMain.UriPhoto = sourceProducts[0].uri_photo;

        ProducMainZero.NameProduct = sourceProducts[6].name;
        ProducMainZero.CodeProduct = sourceProducts[6].id_product;
        ProducMainZero.PriceProduct = sourceProducts[6].price;
        ProducMainZero.UriPhoto = sourceProducts[6].uri_photo;

        ProducOne.NameProduct = sourceProducts[1].name;
        ProducOne.CodeProduct = sourceProducts[1].id_product;
        ProducOne.PriceProduct = sourceProducts[1].price;
        ProducOne.UriPhoto = sourceProducts[1].uri_photo;

        ProducTwo.NameProduct = sourceProducts[2].name;
        ProducTwo.CodeProduct = sourceProducts[2].id_product;
        ProducTwo.PriceProduct = sourceProducts[2].price;
        ProducTwo.UriPhoto = sourceProducts[2].uri_photo;

        ProducMainTwo.NameProduct = sourceProducts[3].name;
        ProducMainTwo.CodeProduct = sourceProducts[3].id_product;
        ProducMainTwo.PriceProduct = sourceProducts[3].price;
        ProducMainTwo.UriPhoto = sourceProducts[3].uri_photo;

        ProducThree.NameProduct = sourceProducts[4].name;
        ProducThree.CodeProduct = sourceProducts[4].id_product;
        ProducThree.PriceProduct = sourceProducts[4].price;
        ProducThree.UriPhoto = sourceProducts[4].uri_photo;

        ProducFour.NameProduct = sourceProducts[5].name;
        ProducFour.CodeProduct = sourceProducts[5].id_product;
        ProducFour.PriceProduct = sourceProducts[5].price;
        ProducFour.UriPhoto = sourceProducts[5].uri_photo;

    }

    private async Task process_get_section_a()
    {
        await Task.Run(async () =>
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await ImgSectionA.FadeTo(0,250);
                if (section_A == 1)
                {
                    section_A = 2;
                    ImgSectionA.Source = new UriImageSource {Uri = new Uri("https://pharmacy-photos.example/appfarma/storephotos/sectionA/info1.jpg"), CachingEnabled = false};
                }
                else if(section_A == 2)
                {
                    section_A = 3;
                    ImgSectionA.Source = new UriImageSource {Uri = new Uri("https://pharmacy-photos.example/appfarma/storephotos/sectionA/info2.jpg"), CachingEnabled = false};
                }
               
                else if(section_A == 3)
                {
                    section_A = 4;
                    ImgSectionA.Source = new UriImageSource {Uri = new Uri("https://pharmacy-photos.example/appfarma/storephotos/sectionA/info3.jpg"), CachingEnabled = false};
                }

                 else if(section_A == 4)
                {
                    section_A = 1;
                    ImgSectionA.Source = new UriImageSource {Uri = new Uri("https://pharmacy-photos.example/appfarma/storephotos/sectionA/info4.jpg"), CachingEnabled = false};
                }
                await ImgSectionA.FadeTo(1,250);
            });
           
        });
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

    public async Task<Location?> GetCurrentLocation()
    {
        try
        { 
            if (isLocation)
            {
                var location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {DesiredAccuracy = GeolocationAccuracy.Medium});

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
                    var location = await Geolocation.GetLocationAsync(new GeolocationRequest
                        {DesiredAccuracy = GeolocationAccuracy.Medium});

                    if (location != null) return location;
                }
            }
        }
        catch
        {
            await DisplayAlert("Notificación", "Su ubicación no está activada en su dispositivo.", "Ok");
        }

        return null;
    }

    private async void ImgPlace_Clicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(ImgPlace,ImgPlace.Scale + 0.2, ImgPlace.Scale);
        isLocation = await CheckAndRequestLocationPermission();
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            if (isLocation)
            {
                await GetNearbyPharmacy();
            }
        });
    }

    private async Task GetNearbyPharmacy()
    {
        var myLocalitation = await GetCurrentLocation();
        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (myLocalitation != null)
            {
                var l = new Location(myLocalitation.Latitude, myLocalitation.Longitude);
                var farmacia_Welmerio = new Location(latitude: -33.184056339644705, longitude: -70.65358501167545);
                var farmacia_Esmeralda = new Location(latitude: -33.206071866894234, longitude: -70.67042519413775);
                var distance_welmerio = Math.Round(l.CalculateDistance(farmacia_Welmerio, DistanceUnits.Kilometers) ,2);
                var distance_esmeralda = Math.Round(l.CalculateDistance(farmacia_Esmeralda, DistanceUnits.Kilometers), 2);
                NameNearbyPharmacy.Text = distance_welmerio < distance_esmeralda ? "Comunal Welmerio" : "Comunal Esmeralda";
            }
            else
            {
                HelloNearbyPharmacy.Text = "Vecino, visite nuestra Farmacia";
                NameNearbyPharmacy.Text = "Farmacia Comunal Welmerio";
            }
        });
    }

    private async Task AnimateProgressBar()
    {
        double start = 0.2;
        double middle = 0.8;
        progressBar.IsVisible = true;
        
        // Crear la animación
        var animation = new Animation(d =>
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                progressBar.Progress = d;
            });
        }, start, middle, Easing.Linear);

        // Crear la animación inversa
        var reverseAnimation = new Animation(d =>
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                progressBar.Progress = d;
            });
        }, middle, start, Easing.Linear);

        // Comenzar la animación
        animation.Commit(this, "ProgressBarAnimation", length: 600, rate: 16, finished: (l, c) =>
        {
            reverseAnimation.Commit(this, "ProgressBarReverseAnimation", length: 600, rate: 16);
        }, repeat: () => true);
    }
    
    private async void SearchProducts_TextChanged(object sender, TextChangedEventArgs e)
    {
        name_product = (e.NewTextValue ?? "").ToUpper();
        if (!SheeListProducts.ShowPanel)
        {
            await SheeListProducts.OpenBottomSheetNotVisible();
        }
        await SearchStoreProducts(name_product);
    }
    
    private async Task SearchStoreProducts(string name_product)
    {
        try
        {
            _debounceTimer?.Dispose();
            _debounceTimer = new Timer(async obj =>
            {
                try
                {
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        CollectionViewData.RemainingItemsThresholdReached -= LoadPartialProducts;
                        UserDialogs.Instance.ShowLoading("Cargando..", MaskType.Gradient);
                    });
                    productsPage = new ProductsPage();
                    productsPage = name_product == ""
                        ? await endPoint.GetAllProducts(searchTypeProducts.ToArray(), 1)
                        : await endPoint.GetAllProducts(name_product, 1);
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
                        await Application.Current.MainPage.DisplayAlert("Problema de Conexión",
                            "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.",
                            "OK");
                    });
                }
            }, null, TimeSpan.FromSeconds(1.5), Timeout.InfiniteTimeSpan);
        }
        catch (Exception)
        {
            await Application.Current.MainPage.DisplayAlert("Problema de Conexión",
                "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.",
                "OK");
        }
    }
    private async Task SearchStoreProducts()
    {
        try
        {
            UserDialogs.Instance.ShowLoading("Cargando..", MaskType.Gradient);
            productsPage = new ProductsPage();
            productsPage =
                await endPoint.GetAllProducts(searchTypeProducts.ToArray(), 1);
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
        catch (Exception)
        {
            await Application.Current.MainPage.DisplayAlert("Problema de Conexión",
                "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.",
                "OK");
        }
    }

    public void AddRangeT<T>(ObservableCollection<T> collection, IEnumerable<T> range)
    {
        foreach (T item in range)
            collection.Add(item);
    }

    private async void LoadPartialProducts(object sender, EventArgs e)
    {
        CollectionViewData.RemainingItemsThresholdReached -= LoadPartialProducts;
        if (!productsPage.NextPage && productsPage.PageNumber != 0)
            return;
        var searchPage = productsPage;
        var numPag = productsPage.PageNumber + 1;
        try
        {
            var nextPage = name_product == ""
                ? await endPoint.GetAllProducts(searchTypeProducts.ToArray(), numPag)
                : await endPoint.GetAllProducts(name_product, numPag);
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
            await DisplayAlert("Problema de Conexión",
                "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.",
                "OK");
        }
    }

    private async void BtnHome_Clicked(object sender, EventArgs e)
    {
        try
        {
            Bd1.IsVisible = true;
            Bd2.IsVisible = false;
            Bd3.IsVisible = false;
            productList.Clear();
            SheePharmacy.BottomSheetContent.Clear();
            if (timer_products is { IsRunning: false })
            {
                timer_products.Start();
            }
            if (timer_section_a is { IsRunning: false })
            {
                timer_section_a.Start();
            }
            await ExtendedMethod.effect(BtnHome, BtnHome.Scale + 0.15, BtnHome.Scale);
            await SheePharmacy.CloseBottomSheet();
            await SheeListProducts.CloseBottomSheet();
            await ScroMain.ScrollToAsync(TitleNotification, ScrollToPosition.Start, true);
            
        }
        catch 
        {
            
        }
    }

    private async void Pharmacy_OnClicked(object sender, EventArgs e)
    {
        try
        {
            Bd1.IsVisible = false;
            Bd2.IsVisible = true;
            Bd3.IsVisible = false;
            productList.Clear();
            timer_products?.Stop();
            timer_section_a?.Stop();
            await ExtendedMethod.effect(Pharmacy, Pharmacy.Scale + 0.15, Pharmacy.Scale);
            await SheeListProducts.CloseBottomSheet();
            if (!SheePharmacy.ShowPanel)
            {
                SheePharmacy.BottomSheetContent.Add(new viewPharmacy());
                await Task.Delay(500);
                await SheePharmacy.OpenBottomSheetNotVisible();
            }
            else
            {
                SheePharmacy.CloseBottomSheet();
                SheePharmacy.BottomSheetContent.Clear();
            }
        }
        catch 
        {
           
        }
    }

    private async void BtnProducts_Clicked(object sender, EventArgs e)
    {
        try
        {
            ClearButton();
            Bd1.IsVisible = false;
            Bd2.IsVisible = false;
            Bd3.IsVisible = true;
            timer_products?.Stop();
            timer_section_a?.Stop();
            searchTypeProducts = new List<short> {0};
            await ExtendedMethod.effect(BtnProducts, BtnProducts.Scale + 0.15, BtnProducts.Scale);
            await SheePharmacy.CloseBottomSheet();
            await Task.Delay(200);
            if (SheeListProducts.ShowPanel)
            {
                await SearchStoreProducts();
            }
            else
            {
                await SheeListProducts.OpenBottomSheetNotVisible();
                await SearchStoreProducts();
            }
        }
        catch
        {
        }
    }

    private async void SearchProducts_Focused(object sender, FocusEventArgs e)
    {
        if (SheePharmacy.ShowPanel)
            await SheePharmacy.CloseBottomSheet();
        if (!SheeListProducts.ShowPanel)
        {
            await SheeListProducts.OpenBottomSheetNotVisible();
        }
    }

    private async void BtnCerrarTab_Clicked(object sender, EventArgs e)
    {
        
        await SheeListProducts.CloseBottomSheet();
        await SheePharmacy.CloseBottomSheet();
#if ANDROID
        if (Platform.CurrentActivity.CurrentFocus != null)
            Platform.CurrentActivity.HideKeyboard(Platform.CurrentActivity.CurrentFocus);
#endif
    }

    private async void BtnCosmetic_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        SetButtonProduct();
        searchTypeProducts = new List<short> {4};
        BdrCosmeticB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await ExtendedMethod.effect(BtnCosmetic, BtnCosmetic.Scale + 0.15, BtnCosmetic.Scale);
        await SheeListProducts.OpenBottomSheetNotVisible();
        await MenuB.ScrollToAsync(cosmeticB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void cosmeticB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(cosmeticB, cosmeticB.Scale + 0.15, cosmeticB.Scale);
        searchTypeProducts = new List<short> {4};
        BdrCosmeticB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(cosmeticB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void BtnMedicines_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        SetButtonProduct();
        searchTypeProducts = new List<short> {3, 8};
        BrdMedecinessB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await ExtendedMethod.effect(BtnMedicines, BtnMedicines.Scale + 0.15, BtnMedicines.Scale);
        await SheeListProducts.OpenBottomSheetNotVisible();
        await MenuB.ScrollToAsync(medecinessB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void medecineB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(medecinessB, medecinessB.Scale + 0.15, medecinessB.Scale);
        searchTypeProducts = new List<short> {3, 8};
        BrdMedecinessB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(medecinessB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void BtnDental_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        SetButtonProduct();
        searchTypeProducts = new List<short> {5};
        BrdDentalB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await ExtendedMethod.effect(BtnDental, BtnDental.Scale + 0.15, BtnDental.Scale);
        await SheeListProducts.OpenBottomSheetNotVisible();
        await MenuB.ScrollToAsync(dentalB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void dentalB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(dentalB, dentalB.Scale + 0.15, dentalB.Scale);
        searchTypeProducts = new List<short> {5};
        BrdDentalB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(dentalB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void BtnSupplements_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        SetButtonProduct();
        searchTypeProducts = new List<short> {9};
        BrdSuplementsB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await ExtendedMethod.effect(BtnSupplements, BtnSupplements.Scale + 0.15, BtnSupplements.Scale);
        await SheeListProducts.OpenBottomSheetNotVisible();
        await MenuB.ScrollToAsync(suplementsB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void suplementsB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(suplementsB, suplementsB.Scale + 0.15, suplementsB.Scale);
        searchTypeProducts = new List<short> {9};
        BrdSuplementsB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(suplementsB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void BtnSupplies_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        SetButtonProduct();
        searchTypeProducts = new List<short> {2, 6, 10};
        BrdInsumosB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await ExtendedMethod.effect(BtnSupplies, BtnSupplies.Scale + 0.15, BtnSupplies.Scale);
        await SheeListProducts.OpenBottomSheetNotVisible();
        await MenuB.ScrollToAsync(insumosB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void insumosB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(insumosB, insumosB.Scale + 0.15, insumosB.Scale);
        searchTypeProducts = new List<short> {2, 6, 10};
        BrdInsumosB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(insumosB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void BtnHygiene_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        SetButtonProduct();
        searchTypeProducts = new List<short> {7};
        BrdHygieneB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await ExtendedMethod.effect(BtnHygiene, BtnHygiene.Scale + 0.15, BtnHygiene.Scale);
        await SheeListProducts.OpenBottomSheetNotVisible();
        await MenuB.ScrollToAsync(hygieneB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void hygieneB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(hygieneB, hygieneB.Scale + 0.15, hygieneB.Scale);
        searchTypeProducts = new List<short> {7};
        BrdHygieneB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(hygieneB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void BtnFood_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        SetButtonProduct();
        searchTypeProducts = new List<short> {1};
        BrdFoodB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await ExtendedMethod.effect(BtnFood, BtnFood.Scale + 0.15, BtnFood.Scale);
        await SheeListProducts.OpenBottomSheetNotVisible();
        await MenuB.ScrollToAsync(foodB, ScrollToPosition.Center, true);
        await SearchStoreProducts();
    }

    private async void foodB_Clicked(object sender, EventArgs e)
    {
        ClearButton();
        await ExtendedMethod.effect(foodB, foodB.Scale + 0.15, foodB.Scale);
        searchTypeProducts = new List<short> {1};
        BrdFoodB.BackgroundColor = Color.FromArgb("#D2F0DB");
        await MenuB.ScrollToAsync(foodB, ScrollToPosition.Center, true);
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

    private void SetButtonProduct()
    {
        Bd1.IsVisible = false;
        Bd2.IsVisible = false;
        Bd3.IsVisible = true;
        return;
    }

    private async void BtnSelectItem_Clicked(object sender, EventArgs e)
    {
        var button = sender as Button;
        if (button != null)
        {
            if (button.BindingContext is Products product)
            {
                var Img = FindByNameInParent<Image>(FindParentOfType<StackLayout>(button), "ImgProduct");
                await ExtendedMethod.effect(Img, Img.Scale + 0.2, Img.Scale);
                Dictionary<string, object> data = new Dictionary<string, object>()
                {
                    { "IdProduct", product.id_product }
                };
                await Shell.Current.GoToAsync("pageProduct", true, data);
            }
        }
    }


    private T FindParentOfType<T>(Element element) where T : Element
    {
        if (element == null)
            return default(T);

        var parent = element.Parent;
        while (parent != null)
        {
            if (parent is T typedParent)
                return typedParent;
            parent = parent.Parent;
        }

        return default(T);
    }
    private T FindByNameInParent<T>(Element parent, string name) where T : Element
    {
        if (parent == null)
            return default(T);

        var queue = new Queue<Element>();
        queue.Enqueue(parent);

        while (queue.Count > 0)
        {
            var element = queue.Dequeue();
            var result = element.FindByName(name) as T;
            if (result != null)
                return result;

            foreach (var child in element.LogicalChildren)
            {
                queue.Enqueue(child);
            }
        }
        return default(T);
    }

    public string RecognitionText { get; set; }

    private async void ProducMain_OnClickImg(object sender, EventArgs e)
    {
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "IdProduct", ProducMain.CodeProduct }
        };
        await Shell.Current.GoToAsync("pageProduct", true, data);
    }

    private async void ProducOne_OnClickImg(object sender, EventArgs e)
    {
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "IdProduct", ProducOne.CodeProduct }
        };
        await Shell.Current.GoToAsync("pageProduct", true, data);
    }

    private async void ProducTwo_OnClickImg(object sender, EventArgs e)
    {
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "IdProduct", ProducTwo.CodeProduct }
        };
        await Shell.Current.GoToAsync("pageProduct", true, data);
    }

    private async void ProducMainTwo_OnClickImg(object sender, EventArgs e)
    {
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "IdProduct", ProducMainTwo.CodeProduct }
        };
        await Shell.Current.GoToAsync("pageProduct", true, data);
    }

    private async void ProducThree_OnClickImg(object sender, EventArgs e)
    {
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "IdProduct", ProducThree.CodeProduct }
        };
        await Shell.Current.GoToAsync("pageProduct", true, data);
    }

    private async void ProducFour_OnClickImg(object sender, EventArgs e)
    {
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "IdProduct", ProducFour.CodeProduct }
        };
        await Shell.Current.GoToAsync("pageProduct", true, data);
    }

    private async void ProducMainZero_OnClickImg(object sender, EventArgs e)
    {
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "IdProduct", ProducMainZero.CodeProduct }
        };
        await Shell.Current.GoToAsync("pageProduct", true, data);
    }

    private async void BtnMain_Clicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(alertew, alertew.Scale + 0.2,alertew.Scale);
        var result = await DisplayAlert("Inicio", $"¿Deseas Salir de Farmacia Welmerio?",
            "Aceptar", "Cancelar");
        if (result)
        {
            timer_products?.Stop();
            timer_section_a?.Stop();
            await Shell.Current.Navigation.PopToRootAsync();
        }
    }

    private async void BtnClearTxt_Clicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(BtnCancel,BtnCancel.Scale + 0.25, BtnCancel.Scale);
        SearchProducts.Text = "";
    }
}
