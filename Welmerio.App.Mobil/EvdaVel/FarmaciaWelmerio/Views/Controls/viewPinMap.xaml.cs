/*
 * Content of a map pin icon: fills the name and address labels and sets the pin image's source and
 * scale.
 */
namespace Welmerio.App.Mobil.EvdaVel.FarmaciaWelmerio.Views.Controls;

public partial class viewPinMap : Grid
{
	public viewPinMap(string name, string adress, string img, double scale)
	{
		InitializeComponent();
		LbName.Text = name;
		LbAdress.Text = adress;
		ImgPin.Source = img;
		ImgPin.Scale = scale;
	}
}
