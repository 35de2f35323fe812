using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Samples.Kinect.SkeletonBasics
{
    public partial class AccessGrantedPage : Page
    {
        public AccessGrantedPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Four seconds after loading, the Granted panel is hidden and the UI panel shown. The tick
        /// handler stops the timer, so this swap happens only once.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Make it stop after some duration
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            // Sets the duration at 4sec
            timer.Interval = TimeSpan.FromSeconds(4);
            // When tick occures, call a subroutine
            timer.Tick += T_Tick;
            // Starts the timer
            timer.Start();
        }

        void T_Tick(object sender, EventArgs e)
        {
            // Stop the timer
            System.Windows.Threading.DispatcherTimer timer = (System.Windows.Threading.DispatcherTimer)sender;
            timer.Stop();

            // Change the state of the grid
            Granted.Visibility = Visibility.Hidden;
            UI.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Swaps the UI panel for the Result panel. No navigation happens here.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            UI.Visibility = Visibility.Hidden;
            Result.Visibility = Visibility.Visible;
        }
    }
}
