/*
 * Watches the password box as the user types. Once its text matches the expected word, ignoring
 * case, it locks the box, shows a success text and, after four seconds, navigates to the Lego page
 * through the service cached at load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Samples.Kinect.SkeletonBasics
{
    public partial class KappaPage : Page
    {
        NavigationService ns;

        public KappaPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ns = NavigationService.GetNavigationService(this);
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Checked on every text change, so no submit key is needed; ToUpper makes "password"
            // and "Password" match too.
            if (Password.Text.ToUpper() == "PASSWORD")
            {
                // Make it stop after some duration
                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                // Sets the duration at 4sec
                timer.Interval = TimeSpan.FromSeconds(4);
                // When tick occures, call a subroutine
                timer.Tick += Timer_Tick;
                // Starts the timer
                timer.Start();

                Password.IsReadOnly = true;
                SuccessText.Visibility = Visibility.Visible;
            }
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // Navigates first, then stops the timer so it cannot fire again.
            ns.Navigate(new Uri("LegoPage.xaml", UriKind.Relative));

            // Stop the timer
            System.Windows.Threading.DispatcherTimer timer = (System.Windows.Threading.DispatcherTimer)sender;
            timer.Stop();
        }
    }
}
