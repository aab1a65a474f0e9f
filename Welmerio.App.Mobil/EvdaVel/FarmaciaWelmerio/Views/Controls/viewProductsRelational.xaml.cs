/*
 * Bindable version of the product card for data-bound lists. Each value is a BindableProperty
 * whose change callback passes the new value to an instance method that updates the label or
 * image. As a result, XAML bindings and direct property sets both refresh the UI. CodeProduct has
 * no callback and is only stored. The placeholder is chosen by comparing the URI with the
 * placeholder file name rather than by a null check. EffectImg lets a parent play the tap
 * animation, since this card raises no event of its own.
 */
using Welmerio.App.Mobil.Utils;

namespace Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views.Controls;

public partial class viewProductsRelational : ContentView
{
    public static readonly BindableProperty CodeProductProperty = BindableProperty.Create(nameof(CodeProduct), typeof(string), typeof(viewProductsRelational));
    public static readonly BindableProperty NameProductProperty = BindableProperty.Create(nameof(NameProduct), typeof(string), typeof(viewProductsRelational), propertyChanged: OnNameChanged);
    /// <summary>
    /// The 0.0 default keeps the double cast in the getter from meeting null. The callback does not
    /// run for the default, so LabelPrice keeps its XAML text until a value is assigned.
    /// </summary>
    public static readonly BindableProperty PriceProductProperty = BindableProperty.Create(nameof(PriceProduct), typeof(double), typeof(viewProductsRelational), 0.0, propertyChanged: OnPriceProductChanged);
    public static readonly BindableProperty UriPhotoProperty = BindableProperty.Create(nameof(UriPhoto), typeof(string), typeof(viewProductsRelational), propertyChanged: OnUriPhotoChanged);
    public viewProductsRelational()
    {
        InitializeComponent();
    }
    public string CodeProduct
    {
        get => (string)GetValue(CodeProductProperty);
        set => SetValue(CodeProductProperty, value);
    }
    public string NameProduct
    {
        get => (string)GetValue(NameProductProperty);
        set => SetValue(NameProductProperty, value);
    }
    static void OnNameChanged(BindableObject bindable, object oldValue, object newValue) 
    {
        // The type test guards the static callback, which receives the owner as a plain
        // BindableObject.
        if (bindable is viewProductsRelational productos)
            productos.UpdateNameProduct(newValue as string);
    }
    public void UpdateNameProduct(string value) => LabelProduct.Text = value;
    
    public double PriceProduct
    {
        get => (double)GetValue(PriceProductProperty);
        set => SetValue(PriceProductProperty, value);
    }
    static void OnPriceProductChanged(BindableObject bindable, object oldValue, object newValue) 
    {
        if (bindable is viewProductsRelational productos)
            productos.UpdatePrice((double)newValue);
    }
    /// <summary>
    /// Same format as the other cards: 1500 becomes "1,500" and is shown as "$1.500" under a
    /// culture with comma groups.
    /// </summary>
    public void UpdatePrice(double value) => LabelPrice.Text = "$" + value.ToString("N0").Replace(',', '.');

    public string UriPhoto
    {
        get => (string)GetValue(UriPhotoProperty);
        set => SetValue(UriPhotoProperty, value);
    }
    static void OnUriPhotoChanged(BindableObject bindable, object oldValue, object newValue) 
    {
        if (bindable is viewProductsRelational productos)
            productos.UpdateImageSource(newValue as string);
    }

    private void UpdateImageSource(string uri)
    {
        // Only the exact placeholder name gets the smaller scale and AspectFit. Any other value is
        // assigned as it is and leaves scale and aspect unchanged, so those settings persist after
        // the placeholder has been used once.
        if (uri == "colinasomostodocolor.png")
        {
            ImgProduct.Scale = 0.55;
            ImgProduct.Aspect = Aspect.AspectFit;
            ImgProduct.Source = "colinasomostodocolor.png";
        }
        else
        {
            ImgProduct.Source = uri;
        }
    }

    /// <summary>
    /// The image grows by 0.2 and is passed its current scale, as in the card tap handlers.
    /// </summary>
    public async Task EffectImg()
    {
        await ExtendedMethod.effect(ImgProduct, ImgProduct.Scale + 0.2, ImgProduct.Scale);
    }
}
