/*
 * Shows a remote image, falling back to a bundled placeholder when the address cannot be fetched.
 * Setting SourceImg stores the address and queues work on the main thread that probes it with an
 * HTTP GET through ImageExists, then picks scale, aspect and source from the outcome.
 */
namespace Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views.Controls;

public partial class viewImg : ContentView
{
    string source;
    public event EventHandler<EventArgs> ClickShare;
    public viewImg()
    {
        InitializeComponent();
    }

    public string SourceImg
    {
        get => source;
        set 
        {
            source = value;
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // The field is read when the queued lambda runs, so several quick sets all probe
                // the latest address.
                if (!await ImageExists(source))
                {
                    ImgMedicament.Scale = 0.5;
                    ImgMedicament.Aspect = Aspect.AspectFit;
                    ImgMedicament.Source = "colinasomostodocolor.png";
                }
                else
                {
                    ImgMedicament.Scale = 0.8;
                    ImgMedicament.Aspect = Aspect.AspectFill;
                    ImgMedicament.Source = source;
                }
            });
        }
    }
    
    private async Task<bool> ImageExists(string uri)
    {
        bool result = false;
        await MainThread.InvokeOnMainThreadAsync(async ()=>{
            try
            {
                using HttpClient client = new HttpClient();
                HttpResponseMessage response = await client.GetAsync(uri);
                // Only a 2xx status counts as existing; any exception, such as an invalid address
                // or no network, yields false and the placeholder is shown.
                result = response.IsSuccessStatusCode;
            }
            catch
            {
                result = false;
            }
        });
        return result;
    }
}
