// Stand-in for Acr.UserDialogs: the phone's loading dialog. It prints what it is asked and keeps the
// text of the dialog while it shows.
namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new();

        /// <summary>
        /// Text of the loading dialog on screen, or null when none shows.
        /// </summary>
        public string? Loading { get; private set; }

        public void ShowLoading(string title, MaskType maskType)
        {
            Loading = title;
            Console.WriteLine($"[cargando] {title}");
        }

        public void HideLoading()
        {
            if (Loading is not null) Console.WriteLine("[cargando] fin");
            Loading = null;
        }
    }
}
