/*
 * Shows a fixed list of two informational entries, each with a title, description and image, in a
 * list view, and hides the Shell and navigation bars whenever the page appears. A switch on the
 * page writes its state to app preferences each time it is toggled. The skip button only awaits an
 * effect on itself.
 */
using Localization.Artifact.Model;
using Welmerio.App.Mobil.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace Welmerio.App.Mobil
{
    public partial class pageInfo : ContentPage
    {
        #region "Variables"

        /// <summary>
        /// Filled once in the constructor. The view is given a separate copy made by ToList, so
        /// later changes to this list do not reach the view.
        /// </summary>
        private IList<Info> infoList;

        #endregion

        #region "Constructor"

        public pageInfo()
        {
            InitializeComponent();
            // Each toggle writes the switch's new boolean value under the "exitInfo" preference
            // key, so the latest state persists in app storage. Nothing in this page reads it
            // back.
            switchIsClickable.Toggled += (s, e) =>
            {
                Preferences.Default.Set("exitInfo", e.Value);
            };
            infoList = new List<Info>();
            infoList.Add(new Info
            {
                Title = "Apoyando a los Estudiantes en el traslado hacia el Establecimiento Educativo y su Hogar.",
                Description = "Infórmese en tiempo real del traslado de los diferentes Buses que la Municipalidad de Welmerio ofrece " +
                    "para trasladar a los estudiantes de los diversos Establecimientos Educativos.\n\nReciba notificaciones en su telófono móvil cercano a un punto de Frecuencia.",
                Image = "infoone.png"
            });
            infoList.Add(new Info
            {
                Title = "Conectando a la comunidad con redes de Transporte Público Municipal.",
                Description = "Trasládese en los Buses que la Municipalidad de Welmerio ofrece a la Comunidad diariamente, los cuales permiten llegar a los terminales de buses más cercanos a Santiago.\n\nEn tiempo real, visualice la ubicación del Bus en el que tiene Interés.",
                Image = "infotree.png"
            });
            lisData.ItemsSource = infoList.ToList();
        }

        #endregion

        #region "Evento"

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both calls are made so the bar stays hidden whether the page is hosted by Shell or
            // by a NavigationPage. They run on every appearance, not just the first.
            Shell.SetNavBarIsVisible(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        #endregion

        #region "Boton"

        /// <summary>
        /// The handler awaits the effect extension on the skip button and nothing else; no
        /// navigation happens here.
        /// </summary>
        private async void Btnskip_OnClicked(object sender, EventArgs e)
        {
            await btnskip.effect();
        }

        #endregion
    }
}
