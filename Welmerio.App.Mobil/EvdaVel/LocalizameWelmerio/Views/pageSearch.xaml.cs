/*
 * Page listing every route planning from the server for multiple selection. Follow stores the
 * picked plannings and goes back with RoutesPlannings set to true, while Back goes back with
 * false. The list reloads, and its selection clears, each time the page appears.
 */
using Localization.Artifact.Api;
using Localization.Artifact.Model;
using Welmerio.App.Mobil.Utils;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

/// <summary>
/// Lists the server's route plannings; the ones picked go back to the map in Constant.currentList.
/// </summary>
public partial class pageSearch : ContentPage
{
    #region "Variables"

    private CallApi ApiRest => new CallApi();

    #endregion

    #region "Constructor"

    public pageSearch()
    {
        InitializeComponent();
    }

    #endregion

    #region "Evento"

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        Shell.SetNavBarIsVisible(this, false);
        NavigationPage.SetHasNavigationBar(this, false);
        try
        {
            // The selection is cleared before the await, so a failed load leaves the old items
            // shown with none selected.
            CollectionViewPlannings.SelectedItems.Clear();
            CollectionViewPlannings.ItemsSource = await ApiRest.GetAllRoutesPlanning();
        }
        catch (Exception)
        {
            await DisplayAlert("Problema de Conexión", "No se pudieron cargar las rutas. Por favor, intente nuevamente.", "OK");
        }
    }

    #endregion

    #region "Boton"

    private async void BtnFollow_OnClicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(btnFollow);
        // The cast assumes every selected item is a RoutesPlanning, which is what the loaded list
        // holds.
        var selected = CollectionViewPlannings.SelectedItems.Cast<RoutesPlanning>().ToList();
        if (selected.Count == 0)
        {
            await DisplayAlert("Rutas", "Seleccione al menos una ruta.", "OK");
            return;
        }
        // The shared list is replaced rather than added to, so earlier picks are dropped.
        Constant.currentList = selected;
        await Shell.Current.GoToAsync("..", new Dictionary<string, object> { { "RoutesPlannings", true } });
    }

    private async void BtnBack_OnClicked(object sender, EventArgs e)
    {
        await ExtendedMethod.effect(btnBack);
        await Shell.Current.GoToAsync("..", new Dictionary<string, object> { { "RoutesPlannings", false } });
    }

    #endregion
}
