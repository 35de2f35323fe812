/*
 * Captures another application's window and shows it inside this page through Windows composition.
 * On load it creates a dispatcher queue for the UI thread, a compositor, and a topmost
 * desktop-window target over this page's window. The target's scaled root visual holds the capture
 * sample's visual. It then searches running processes for a capturable window whose title matches
 * the saved setting and starts capturing it. Unloading stops the capture and tears down the target
 * and queue, and submitting goes to the codenames page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Navigation;
using Windows.System;
using Windows.UI.Composition;
using Composition.WindowsRuntimeHelpers;
using CaptureSampleCore;
using System.Numerics;

namespace Microsoft.Samples.Kinect.SkeletonBasics
{
    public partial class GreenScreenPage : Page
    {
        /// <summary>
        /// Must exist before the Compositor is created, since a compositor needs a dispatcher queue
        /// on its thread.
        /// </summary>
        private DispatcherQueueController _controller;
        private IntPtr hwnd;
        private Compositor compositor;
        private CompositionTarget target;
        private ContainerVisual root;
        private BasicSampleApplication sample;
        private ObservableCollection<Process> processes;

        public GreenScreenPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            InitComposition();
        }

        private void InitComposition()
        {
            WindowInteropHelper helper = new WindowInteropHelper(Window.GetWindow(this));
            hwnd = helper.Handle;

            _controller = CoreMessagingHelper.CreateDispatcherQueueControllerForCurrentThread();

            // Create our Compositor and our root Visual, as well as a CompositionTarget
            // for our root visual:
            compositor = new Compositor();
            // Passing true makes the target topmost, so the captured content draws above this
            // page's WPF content.
            target = compositor.CreateDesktopWindowTarget(hwnd, true);
            root = compositor.CreateContainerVisual();
            // Sizes the root relative to the target and shifts it 100 units to the right; for
            // example, a 1000 by 800 window gives an 880 by 704 area.
            root.RelativeSizeAdjustment = new Vector2(0.88f, 0.88f);
            root.Offset = new Vector3(100, 0, 0);
            target.Root = root;

            sample = new BasicSampleApplication(compositor);
            root.Children.InsertAtTop(sample.Visual);

            // Only processes with a non-blank main window title whose window the helper accepts
            // for capture are candidates.
            var processesWithWindows = Process.GetProcesses().Where(p => !string.IsNullOrWhiteSpace(p.MainWindowTitle) && WindowEnumerationHelper.IsWindowValidForCapture(p.MainWindowHandle)).ToList();
            processes = new ObservableCollection<Process>(processesWithWindows);
            string app = (string)Properties.Settings.Default["GreenScreenCaptureWindow"];
            foreach (Process p in processesWithWindows)
            {
                // The title comparison is exact and case-sensitive against the saved setting.
                if (p.MainWindowTitle != app) continue;
                if (p != null)
                {
                    // Stops any running capture before trying, so a later matching window replaces
                    // an earlier one.
                    StopCapture();
                    IntPtr hwnd = p.MainWindowHandle;
                    try
                    {
                        StartHwndCapture(hwnd);
                        // Saves the title back to the setting only after capture started without
                        // throwing.
                        Properties.Settings.Default["GreenScreenCaptureWindow"] = p.MainWindowTitle;
                        Properties.Settings.Default.Save();
                    }
                    catch (Exception)
                    {
                        Debug.WriteLine($"Hwnd 0x{hwnd.ToInt32():X8} is not valid for capture!");
                        // A window that fails is dropped from the candidate list.
                        processes.Remove(p);
                    }
                }
            }
        }

        private void StartHwndCapture(IntPtr hwnd)
        {
            // If no capture item comes back, nothing starts and no error is raised.
            var item = CaptureHelper.CreateItemForWindow(hwnd);
            if (item != null)
            {
                sample.StartCaptureFromItem(item);
            }
        }

        void StopCapture()
        {
            if (sample != null)
            {
                sample.StopCapture();
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            sample.StopCapture();
            // The topmost target would stay drawn over later pages. Page_Loaded builds the target
            // and the queue again when the page comes back.
            target.Dispose();
            _ = _controller.ShutdownQueueAsync();
        }

        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            DoSubmit();
        }

        void DoSubmit()
        {
            NavigationService ns = NavigationService.GetNavigationService(this);
            ns.Navigate(new Uri("CodenamesPage.xaml", UriKind.Relative));
        }

        private void Password_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DoSubmit();
            }
        }
    }
}
