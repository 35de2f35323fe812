/*
 * Runs a two-step check: pressing the not-robot button shows a message and, two seconds later,
 * reveals the captcha panel. Submitting the password box by button or Return then either navigates
 * to the codenames page or shows a wrong-answer message for three seconds. Navigation goes through
 * the service cached when the page loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace Microsoft.Samples.Kinect.SkeletonBasics
{
    public partial class CaptchaPage : Page
    {
        NavigationService ns;

        public CaptchaPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Cached here for Submit to navigate with, so Submit relies on the page having loaded
            // first.
            ns = NavigationService.GetNavigationService(this);
        }

        private void NotRobotButton_Click(object sender, RoutedEventArgs e)
        {
            AhaText.Visibility = Visibility.Visible;

            // Make it stop after some duration
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            // Sets the duration at 2sec
            timer.Interval = TimeSpan.FromSeconds(2);
            // When tick occures, call a subroutine
            timer.Tick += Timer_Tick;
            // Starts the timer
            timer.Start();

        }

        /// <summary>
        /// Stopping the timer makes the reveal happen once per click, and each click starts its own
        /// timer.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e)
        {
            CaptchaPanel.Visibility = Visibility.Visible;
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
        }

        private void SubmitButton_Click(object sender, RoutedEventArgs e)
        {
            Submit();
        }
        void Submit()
        {
            // Lowercasing the input makes the match ignore case, so "Ghost" or "GHOST" passes, but
            // surrounding spaces do not.
            if (Password.Text.ToLowerInvariant() == "ghost")
            {
                ns.Navigate(new Uri("CodenamesPage.xaml", UriKind.Relative));
            }
            else
            {
                WrongText.Visibility = Visibility.Visible;

                // Make it stop after some duration
                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                // Sets the duration at 3sec
                timer.Interval = TimeSpan.FromSeconds(3);
                // When tick occures, call a subroutine
                timer.Tick += Timer_Tick1;
                // Starts the timer
                timer.Start();
            }
        }

        void Timer_Tick1(object sender, EventArgs e)
        {
            WrongText.Visibility = Visibility.Hidden;

            // Stop the timer
            System.Windows.Threading.DispatcherTimer timer = (System.Windows.Threading.DispatcherTimer)sender;
            timer.Stop();
        }

        /// <summary>
        /// Lets Return submit the same way as the button.
        /// </summary>
        private void Password_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Submit();
            }
        }
    }
}
