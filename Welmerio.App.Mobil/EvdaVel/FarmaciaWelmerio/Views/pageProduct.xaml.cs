/*
 * Shows one pharmacy product, fetched by the id that Shell navigation passes in, and lists the
 * other products of the same type below it. Setting IdProduct starts the load. Tapping a related
 * product reloads this same page with that product instead of opening a new one. Any failure while
 * loading shows a connection alert.
 */
using Pharmacy.Artifact.Api;
using Pharmacy.Artifact.Model;
using Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views.Controls;
using Welmerio.App.Mobil.Utils;

namespace Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views;

/// <summary>
/// One product, by the IdProduct it is opened with, and the other products of its type.
/// </summary>
[QueryProperty(nameof(IdProduct), "IdProduct")]
public partial class pageProduct : ContentPage
{
    #region "Variables"

    private CallApi endPoint => new CallApi();

    #endregion

    #region "Constructor"

    public pageProduct()
    {
        InitializeComponent();
    }

    #endregion

    /// <summary>
    /// Write-only: the query value is never stored. It is handed straight to LoadProduct, which
    /// runs without being awaited.
    /// </summary>
    public string IdProduct
    {
        set => LoadProduct(value);
    }

    #region "Evento"

    protected override void OnAppearing()
    {
        base.OnAppearing();
        Shell.SetNavBarIsVisible(this, false);
        NavigationPage.SetHasNavigationBar(this, false);
    }

    private async void LoadProduct(string id_product)
    {
        try
        {
            var product = await endPoint.GetProduct(id_product);
            LabelName.Text = product.name;
            // N0 groups thousands with the current culture's separator, and swapping commas for
            // dots turns 12500 into "$12.500" under a culture that groups with commas.
            LabelPrice.Text = "$" + product.price.ToString("N0").Replace(',', '.');
            LabelStock.Text = $"Stock disponible: {product.stock:N0}";
            ImgProduct.SourceImg = product.uri_photo;
            // Only the first page of this type is fetched, and the open product is filtered out
            // afterwards, so the list can hold one fewer than a full page.
            var related = await endPoint.GetAllProducts(new[] { product.id_type }, 1);
            BindableLayout.SetItemsSource(ListRelational, related.Products.Where(p => p.id_product != product.id_product).ToList());
        }
        catch (Exception)
        {
            await DisplayAlert("Problema de Conexión", "Parece que no estás conectado a internet. Por favor, verifica tu conexión y vuelve a intentarlo.", "OK");
        }
    }

    #endregion

    #region "Boton"

    private async void ProductRelational_Tapped(object sender, TappedEventArgs e)
    {
        var product = (viewProductsRelational)sender;
        await product.EffectImg();
        LoadProduct(product.CodeProduct);
    }

    private async void BtnShare_Clicked(object sender, EventArgs e)
    {
        try
        {
            await ExtendedMethod.ShareImage(GridProduct);
        }
        catch { }
    }

    private async void BtnBack_Clicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(BtnBack);
        await Shell.Current.GoToAsync("..");
    }

    #endregion
}
