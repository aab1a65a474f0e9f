/*
 * Popup that asks the server for the stops of one route planning and shows the route's name and
 * its stop list. Loading starts from the constructor without being awaited. A failure replaces the
 * title with a connection message.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Views;
using Localization.Artifact.Api;
using Localization.Artifact.Model;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

/// <summary>
/// The stops of one planned route, asked of the server.
/// </summary>
public partial class pagePopupWhereAbouts : Popup
{
    private CallApi ApiRest => new CallApi();

    public pagePopupWhereAbouts(short id_route, short id_entity, short id_device)
    {
        InitializeComponent();
        LoadWhereabouts(new RoutesPlanning { id_route = id_route, id_entity = id_entity, id_device = id_device });
    }

    private async void LoadWhereabouts(RoutesPlanning planning)
    {
        try
        {
            // The multi-route call is sent a single request, so only the first answer is read. An
            // empty answer leaves both the title and the list null.
            var routes = await ApiRest.GetAllWhereAboutsRouteMulti(new ObservableCollection<RoutesWhereabouts> { new() { RoutesPlanning = planning } });
            LbRoute.Text = routes.FirstOrDefault()?.RoutesPlanning.name;
            CollectionViewWhereabouts.ItemsSource = routes.FirstOrDefault()?.Whereabouts;
        }
        catch (Exception)
        {
            LbRoute.Text = "Problema de Conexión";
        }
    }

    private void BtnClose_Clicked(object sender, EventArgs e)
    {
        Close();
    }
}
