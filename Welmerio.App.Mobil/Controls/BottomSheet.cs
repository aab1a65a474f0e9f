namespace Welmerio.App.Controls;

/// <summary>
/// Panel that slides up from the bottom of the page over what is under it.
/// </summary>
[ContentProperty(nameof(BottomSheetContent))]
public class BottomSheet : ContentView
{
    private readonly VerticalStackLayout body = new();

    public BottomSheet()
    {
        Content = body;
        IsVisible = false;
        VerticalOptions = LayoutOptions.End;
    }

    public IList<IView> BottomSheetContent => body.Children;

    /// <summary>
    /// Whether the sheet is open.
    /// </summary>
    public bool ShowPanel { get; private set; }

    public double SheetHeight
    {
        get => HeightRequest;
        set => HeightRequest = value;
    }

    /// <summary>
    /// Opening or closing first stops a slide still under way.
    /// </summary>
    public async Task OpenBottomSheetNotVisible()
    {
        this.CancelAnimations();
        ShowPanel = true;
        TranslationY = Math.Max(SheetHeight, 0);
        IsVisible = true;
        await this.TranslateTo(0, 0, 250);
    }

    public async Task CloseBottomSheet()
    {
        this.CancelAnimations();
        ShowPanel = false;
        await this.TranslateTo(0, Math.Max(SheetHeight, 0), 250);
        IsVisible = false;
    }
}
