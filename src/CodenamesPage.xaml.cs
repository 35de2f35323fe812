/*
 * Checks two clue boxes, blue and red, each against its own expected word, ignoring case. A
 * correct entry shows its success text and locks its box. A wrong entry shows an error text that a
 * three-second timer collapses again. Whichever box is solved second finds the other's success
 * text already visible and starts another three-second timer that navigates to the voice page. The
 * visibility of the two success texts is the only state the two checks share.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace Microsoft.Samples.Kinect.SkeletonBasics
{
    public partial class CodenamesPage : Page
    {
        public CodenamesPage()
        {
            InitializeComponent();
        }

        private void GiveBlueClue_Click(object sender, RoutedEventArgs e)
        {
            SubmitBlue();
        }
        void SubmitBlue()
        {
            if (BlueClue.Text.ToLowerInvariant() == "red")
            {
                // Collapsing the error here hides any message left from an earlier wrong try whose
                // timer has not fired yet.
                BlueClueWrongText.Visibility = Visibility.Collapsed;
                BlueClueCorrectText.Visibility = Visibility.Visible;
                BlueClue.IsReadOnly = true;
                // Reading the red success text is how this check learns that the red clue is
                // already solved.
                if(RedClueCorrectText.Visibility == Visibility.Visible)
                {
                    BothCorrect();
                }
            }
            else
            {
                BlueClueWrongText.Visibility = Visibility.Visible;

                // Make it stop after some duration
                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                // Sets the duration at 3sec
                timer.Interval = TimeSpan.FromSeconds(3);
                // When tick occures, call a subroutine
                timer.Tick += Timer_Tick;
                // Starts the timer
                timer.Start();
            }
        }

        /// <summary>
        /// Fires once per wrong blue entry, and stopping the timer keeps it from firing again every
        /// three seconds.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e)
        {
            BlueClueWrongText.Visibility = Visibility.Collapsed;

            // Stop the timer
            System.Windows.Threading.DispatcherTimer timer = (System.Windows.Threading.DispatcherTimer)sender;
            timer.Stop();
        }

        private void GiveRedClue_Click(object sender, RoutedEventArgs e)
        {
            SubmitRed();
        }

        void SubmitRed()
        {
            if (RedClue.Text.ToLowerInvariant() == "stone")
            {
                RedClueWrongText.Visibility = Visibility.Collapsed;
                RedClueCorrectText.Visibility = Visibility.Visible;
                RedClue.IsReadOnly = true;
                // Mirrors the blue check, so solving red after blue also moves on to the next
                // page.
                if (BlueClueCorrectText.Visibility == Visibility.Visible)
                {
                    BothCorrect();
                }
            }
            else
            {
                RedClueWrongText.Visibility = Visibility.Visible;

                // Make it stop after some duration
                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                // Sets the duration at 3sec
                timer.Interval = TimeSpan.FromSeconds(3);
                // When tick occures, call a subroutine
                timer.Tick += Timer_Tick2;
                // Starts the timer
                timer.Start();
            }
        }

        /// <summary>
        /// Same one-shot cleanup as the blue timer, for the red error text.
        /// </summary>
        void Timer_Tick2(object sender, EventArgs e)
        {
            RedClueWrongText.Visibility = Visibility.Collapsed;

            // Stop the timer
            System.Windows.Threading.DispatcherTimer timer = (System.Windows.Threading.DispatcherTimer)sender;
            timer.Stop();
        }

        /// <summary>
        /// Delays navigation by three seconds, and both success texts remain visible during that
        /// time.
        /// </summary>
        void BothCorrect()
        {
            // Make it stop after some duration
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            // Sets the duration at 3sec
            timer.Interval = TimeSpan.FromSeconds(3);
            // When tick occures, call a subroutine
            timer.Tick += Timer_Tick1;
            // Starts the timer
            timer.Start();
        }
        void Timer_Tick1(object sender, EventArgs e)
        {
            // Stop the timer
            System.Windows.Threading.DispatcherTimer timer = (System.Windows.Threading.DispatcherTimer)sender;
            timer.Stop();

            // Navigate to next page
            NavigationService ns = NavigationService.GetNavigationService(this);
            // The navigation service is fetched at tick time because this page keeps no stored
            // copy.
            ns.Navigate(new Uri("VoicePage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Return in either box runs the same check as that box's button.
        /// </summary>
        private void BlueClue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SubmitBlue();
            }
        }
        private void RedClue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SubmitRed();
            }
        }
    }
}
