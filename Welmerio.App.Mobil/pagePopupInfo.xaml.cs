/*
 * Fetches a list of image URLs from the API and cycles them in an image view, fading each change
 * out and back in. The constructor starts two fetches that are not awaited. One shows the first
 * URL at once and advances currentIndex. The other stores the list in photoUrls and starts an
 * 8-second dispatcher timer. On each tick the timer shows photoUrls[currentIndex] and then wraps
 * the index. Both paths share currentIndex. Stop halts the timer, and the close button closes the
 * popup.
 */
using CommunityToolkit.Maui.Views;
using Pharmacy.Artifact.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace Welmerio.App.Mobil
{
    public partial class pagePopupInfo : Popup
    {
        #region "Variable"

        private IDispatcherTimer timer_photos;
        private int currentIndex = 0;
        /// <summary>
        /// The property is expression-bodied, so every access constructs a new CallApi.
        /// </summary>
        private CallApi endPoint => new CallApi();
        /// <summary>
        /// Starts empty and is replaced as a whole by LoadPhotos. Ticks read it by index.
        /// </summary>
        private IList<string> photoUrls = new List<string>();

        #endregion

        #region "Constructor"

        public pagePopupInfo()
        {
            InitializeComponent();
            // Both methods are async void, so the constructor returns before any photo is fetched,
            // and the two fetches run independently.
            ShowInitialPhoto();
            LoadPhotos();
        }

        private async void ShowInitialPhoto()
        {
            var photos = await endPoint.GetInfo();
            // With an empty result nothing is shown and currentIndex stays 0.
            if (photos.Any())
            {
                string firstImageUrl = photos.First();
                // The increment comes after the fade-in. With URLs [a, b, c], a is shown and the
                // index becomes 1, so the next tick shows b.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    ImgInfo.Source = null;
                    await ImgInfo.FadeTo(0, 250);
                    ImgInfo.Source = new UriImageSource
                    {
                        Uri = new Uri(firstImageUrl),
                        CachingEnabled = false
                    };
                    await ImgInfo.FadeTo(1, 250);
                    currentIndex++;
                });
            }
        }

        private async void LoadPhotos()
        {
            photoUrls = await endPoint.GetInfo();
            StartPhotoDisplayTimer();
        }

        private void StartPhotoDisplayTimer()
        {
            // Stops any earlier timer before a new one is created in its place.
            timer_photos?.Stop();
            timer_photos = Application.Current.Dispatcher.CreateTimer();
            timer_photos.Interval = TimeSpan.FromSeconds(8);
            timer_photos.Tick += TimerPhotos_Tick;
            timer_photos.Start();
        }

        private async void TimerPhotos_Tick(object sender, EventArgs e)
        {
            // Resets an index that is past the end. For example, with a one-element list the
            // initial photo leaves the index at 1, and this sets it back to 0.
            if (currentIndex >= photoUrls.Count) currentIndex = 0;
            if (photoUrls.Any())
            {
                await DisplayPhoto(photoUrls[currentIndex]);
                currentIndex++;
                // Wraps after the increment. With 3 URLs, showing index 2 sets the index back to
                // 0, so the cycle runs a, b, c, a.
                if (currentIndex >= photoUrls.Count) currentIndex = 0;
            }
            else
            {
                // An empty list stops the timer, and only another call to StartPhotoDisplayTimer
                // would start it again.
                timer_photos?.Stop();
            }
        }

        private async Task DisplayPhoto(string url)
        {
            // Each fade takes 250 ms, so a change uses at least half a second of the 8-second
            // interval. Caching is off, so every display fetches the URL again.
            await ImgInfo.FadeTo(0, 250);
            ImgInfo.Source = null;
            ImgInfo.Source = new UriImageSource
            {
                Uri = new Uri(url),
                CachingEnabled = false
            };
            await ImgInfo.FadeTo(1, 250);
        }

        private async Task process_get_info()
        {
            await Task.Run(async () =>
            {
                var sourceInfo = await endPoint.GetInfo();
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    foreach (var url in sourceInfo)
                    {
                        await ImgInfo.FadeTo(0, 250);
                        ImgInfo.Source = url;
                        await ImgInfo.FadeTo(1, 250);
                        await Task.Delay(5000);
                    }
                });
            });
        }

        #endregion

        /// <summary>
        /// Public so the code that owns the popup can halt the cycling. The close button does not
        /// call it.
        /// </summary>
        public void Stop()
        {
            timer_photos?.Stop();
        }

        #region "Boton"

        private void BtnClose_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
