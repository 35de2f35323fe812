// Stand-in for the Windows screen-capture sample's helper library (Composition.WindowsRuntimeHelpers):
// the few helpers the program calls, each a direct call into Windows.
namespace Composition.WindowsRuntimeHelpers
{
    using System;
    using System.Runtime.InteropServices;
    using Windows.Graphics.Capture;
    using Windows.System;
    using Windows.UI.Composition;
    using Windows.UI.Composition.Desktop;
    using WinRT;

    public static class CoreMessagingHelper
    {
        private const int DispatcherQueueThreadCurrent = 2;

        private const int DispatcherQueueComNone = 0;

        [StructLayout(LayoutKind.Sequential)]
        private struct DispatcherQueueOptions
        {
            public int Size;
            public int ThreadType;
            public int ApartmentType;
        }

        [DllImport("CoreMessaging.dll")]
        private static extern int CreateDispatcherQueueController(DispatcherQueueOptions options, out IntPtr dispatcherQueueController);

        /// <summary>
        /// Gives the calling thread the DispatcherQueue that a Compositor needs.
        /// </summary>
        public static DispatcherQueueController CreateDispatcherQueueControllerForCurrentThread()
        {
            var options = new DispatcherQueueOptions
            {
                Size = Marshal.SizeOf<DispatcherQueueOptions>(),
                ThreadType = DispatcherQueueThreadCurrent,
                ApartmentType = DispatcherQueueComNone
            };
            Marshal.ThrowExceptionForHR(CreateDispatcherQueueController(options, out IntPtr controller));
            return DispatcherQueueController.FromAbi(controller);
        }
    }

    public static class CompositorExtensions
    {
        [ComImport]
        [Guid("29E691FA-4567-4DCA-B319-D0F207EB6807")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ICompositorDesktopInterop
        {
            IntPtr CreateDesktopWindowTarget(IntPtr hwndTarget, [MarshalAs(UnmanagedType.Bool)] bool isTopmost);
        }

        /// <summary>
        /// A composition target drawn over the window's own content, or under it.
        /// </summary>
        public static DesktopWindowTarget CreateDesktopWindowTarget(this Compositor compositor, IntPtr hwnd, bool isTopmost)
        {
            IntPtr target = compositor.As<ICompositorDesktopInterop>().CreateDesktopWindowTarget(hwnd, isTopmost);
            try
            {
                return DesktopWindowTarget.FromAbi(target);
            }
            finally
            {
                Marshal.Release(target);
            }
        }
    }

    public static class WindowEnumerationHelper
    {
        private const uint AncestorRoot = 2;

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWindowVisible(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetAncestor(IntPtr hwnd, uint flags);

        /// <summary>
        /// True for a visible top-level window.
        /// </summary>
        public static bool IsWindowValidForCapture(IntPtr hwnd)
        {
            // This stub checks only that the window is visible and is its own root window, whereas
            // the capture sample's helper also turns away the shell window, disabled windows and
            // cloaked windows.
            return IsWindowVisible(hwnd) && GetAncestor(hwnd, AncestorRoot) == hwnd;
        }
    }

    public static class CaptureHelper
    {
        private static Guid graphicsCaptureItemId = new Guid("79C3F95B-31F7-4EC2-A464-632EF5D30760");

        [ComImport]
        [Guid("3628E81B-3CAC-4C60-B7F4-23CE0E0C3356")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IGraphicsCaptureItemInterop
        {
            IntPtr CreateForWindow(IntPtr window, ref Guid iid);
        }

        public static GraphicsCaptureItem CreateItemForWindow(IntPtr hwnd)
        {
            IntPtr item = GraphicsCaptureItem.As<IGraphicsCaptureItemInterop>().CreateForWindow(hwnd, ref graphicsCaptureItemId);
            try
            {
                return GraphicsCaptureItem.FromAbi(item);
            }
            finally
            {
                Marshal.Release(item);
            }
        }
    }
}
