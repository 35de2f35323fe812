// Stand-in for the Windows screen-capture sample's renderer (CaptureSampleCore): a sprite visual
// sized to the captured window. It draws no captured pixels.
namespace CaptureSampleCore
{
    using System.Numerics;
    using Windows.Graphics.Capture;
    using Windows.UI.Composition;

    public class BasicSampleApplication
    {
        private readonly SpriteVisual content;

        public BasicSampleApplication(Compositor compositor)
        {
            this.content = compositor.CreateSpriteVisual();
        }

        public Visual Visual
        {
            get { return this.content; }
        }

        public void StartCaptureFromItem(GraphicsCaptureItem item)
        {
            this.content.Size = new Vector2(item.Size.Width, item.Size.Height);
        }

        public void StopCapture()
        {
            this.content.Size = Vector2.Zero;
        }
    }
}
