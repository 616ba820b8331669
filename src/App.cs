/*
 * Sets the main page to a NavigationPage rooted at LoadingPage.
 */
using Xamarin.Forms;
using ValroNia.Pages;

namespace ValroNia
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new LoadingPage());
        }
    }
}
