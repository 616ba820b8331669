/*
 * A full-screen white page with no navigation bar that shows a 250 by 250 logo centred and
 * animates its scale when it appears.
 */
using ValroNia;
using System;
using Xamarin.Forms;

namespace ValroNia.Modules.BRILELINControls
{
    class BrilelinSplashPage : ContentPage
    {
		Image p_image;

		public BrilelinSplashPage()
		{

			NavigationPage.SetHasNavigationBar(this, false);

			AbsoluteLayout p_absoluteLayout = new AbsoluteLayout();
			p_image = new Image
			{
				Source = "dordetologoblack800.png",
				WidthRequest = 250,
				HeightRequest = 250
			};

			AbsoluteLayout.SetLayoutFlags(p_image,
				AbsoluteLayoutFlags.PositionProportional);
			// The proportional position .5,.5 puts the image's centre at the page's centre, at the
			// image's requested size.
			AbsoluteLayout.SetLayoutBounds(p_image, new Rectangle(.5, .5,
				AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			p_absoluteLayout.Children.Add(p_image);
			this.BackgroundColor = Color.White; 
			Content = p_absoluteLayout;
		}


		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await p_image.ScaleTo(1, 2000);
		}




	}
}
