/*
 * Sets up the app root, a NavigationPage that starts at SplashPage, and static SC and FAV lists
 * any page can share for the app's lifetime; the start, sleep and resume hooks do nothing.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

namespace CytaDex
{
    public class App : Application
    {
        public static List<SC> SCitems = new List<SC>();
        public static List<FAV> FAVitems = new List<FAV>();

        public static Object NavigationStack { get; internal set; }

        public App()
        {
            // Wrapping the splash page in a NavigationPage lets later pages be pushed onto it.
            MainPage = new NavigationPage(new SplashPage());
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
