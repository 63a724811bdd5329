/*
 * Root control of the client; once it is loaded, it hands itself to the application facade's
 * Startup so that startup work runs on a live page.
 */
using System.Windows;
using System.Windows.Controls;
using BrateTo.Main;

namespace GAppClient
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(MainPage_Loaded);
        }

        void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            ApplicationFacade.Instance.Startup(this);
        }
    }
}
