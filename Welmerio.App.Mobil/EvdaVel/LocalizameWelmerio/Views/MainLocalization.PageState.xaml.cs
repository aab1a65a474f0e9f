/*
 * Declares a sealed class nested in the MainLocalization content page, with an empty public
 * parameterless constructor.
 */
using Microsoft.Maui.Controls;

namespace Welmerio.App.Mobil.EvdaVel.LocalizameWelmerio.Views;

public partial class MainLocalization : ContentPage 
{
    private sealed partial class PageState
    {
        public PageState()
        {
        }
    }
}
