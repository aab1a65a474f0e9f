/*
 * Compact product card with the same behaviour as viewProducts. The name and price setters write
 * straight to their labels, and a null photo shows the placeholder at half scale. An image tap
 * plays a scale effect and then raises ClickImg. The share handler captures gridProducSmall as an
 * image.
 */
using Welmerio.App.Mobil.Utils;


namespace Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views.Controls;
public partial class viewProductsSmall : ContentView
{
	bool share_show;
    string code_product, name_product, uri_photo;
    double price_product;
    public event EventHandler<EventArgs> ClickImg;
    public viewProductsSmall()
    {
        InitializeComponent();
    }
    public bool ShareShow
    {
        set => share_show = value;
    }
    public string CodeProduct
    {
        get => code_product;
        set => code_product = value;
    }
    public string NameProduct
    {
        get => name_product;
        set 
        { 
            name_product = value; 
            LabelProduct.Text = name_product;
        }
    }
    public double PriceProduct
    {
        get => price_product;
        set 
        { 
            price_product = value;
            // Rounds to whole units and turns comma group separators into dots; for example,
            // 1000000 becomes "$1.000.000".
            LabelPrice.Text = "$"+price_product.ToString("N0").Replace(',','.');
        }
    }
    public string UriPhoto
    {
        set 
        {
            // A null value keeps the previous uri_photo. Scale and aspect change only on this path
            // and are not reset by a later non-null photo.
            if (value == null)
            {
                
                ImgProduct.Scale = 0.5;
                ImgProduct.Aspect = Aspect.AspectFit;
                ImgProduct.Source = "colinasomostodocolor.png";
            }
            else 
            {
                uri_photo = value;
                ImgProduct.Source = uri_photo;
            }
        }
    }

    public async void BtnShare_OnClicked(object sender, EventArgs e)
    {
        try
        {
            // Any error raised while sharing is ignored.
            await ExtendedMethod.ShareImage(gridProducSmall);
        }
        catch { }
    }

    private async void ImgProduct_OnClicked(object sender, EventArgs e)
    {
        // ClickImg is raised only after the scale effect has finished.
        await ExtendedMethod.effect(ImgProduct, ImgProduct.Scale + 0.2, ImgProduct.Scale);
        ClickImg?.Invoke(sender, e);
    }
}
