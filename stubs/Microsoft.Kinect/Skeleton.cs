// Stand-in for the Kinect for Windows SDK and its sensor: the skeleton frames, skeletons, joints and points it hands out.
namespace Microsoft.Kinect
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public enum JointType
    {
        HipCenter,
        Spine,
        ShoulderCenter,
        Head,
        ShoulderLeft,
        ElbowLeft,
        WristLeft,
        HandLeft,
        ShoulderRight,
        ElbowRight,
        WristRight,
        HandRight,
        HipLeft,
        KneeLeft,
        AnkleLeft,
        FootLeft,
        HipRight,
        KneeRight,
        AnkleRight,
        FootRight
    }

    public enum JointTrackingState
    {
        NotTracked,
        Inferred,
        Tracked
    }

    public enum SkeletonTrackingState
    {
        NotTracked,
        PositionOnly,
        Tracked
    }

    [Flags]
    public enum FrameEdges
    {
        None = 0,
        Right = 1,
        Left = 2,
        Top = 4,
        Bottom = 8
    }

    /// <summary>
    /// A position in skeleton space, in metres from the sensor.
    /// </summary>
    public struct SkeletonPoint
    {
        public float X { get; set; }

        public float Y { get; set; }

        public float Z { get; set; }
    }

    public struct Joint
    {
        public JointType JointType { get; internal set; }

        public SkeletonPoint Position { get; set; }

        public JointTrackingState TrackingState { get; internal set; }
    }

    public class JointCollection : IEnumerable<Joint>
    {
        private readonly Joint[] joints = new Joint[Enum.GetValues<JointType>().Length];

        internal JointCollection()
        {
            for (int i = 0; i < this.joints.Length; i++)
            {
                this.joints[i].JointType = (JointType)i;
            }
        }

        public Joint this[JointType jointType]
        {
            get { return this.joints[(int)jointType]; }
        }

        internal void Set(JointType jointType, SkeletonPoint position, JointTrackingState trackingState)
        {
            this.joints[(int)jointType].Position = position;
            this.joints[(int)jointType].TrackingState = trackingState;
        }

        public IEnumerator<Joint> GetEnumerator()
        {
            return ((IEnumerable<Joint>)this.joints).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class Skeleton
    {
        public SkeletonTrackingState TrackingState { get; internal set; }

        public JointCollection Joints { get; } = new JointCollection();

        public FrameEdges ClippedEdges { get; internal set; }

        public SkeletonPoint Position { get; internal set; }
    }

    public class SkeletonFrame : IDisposable
    {
        private readonly Skeleton[] skeletons;

        internal SkeletonFrame(Skeleton[] skeletons)
        {
            this.skeletons = skeletons;
        }

        public int SkeletonArrayLength
        {
            get { return this.skeletons.Length; }
        }

        public void CopySkeletonDataTo(Skeleton[] skeletonData)
        {
            Array.Copy(this.skeletons, skeletonData, this.skeletons.Length);
        }

        public void Dispose()
        {
        }
    }

    public class SkeletonFrameReadyEventArgs : EventArgs
    {
        private readonly SkeletonFrame frame;

        internal SkeletonFrameReadyEventArgs(SkeletonFrame frame)
        {
            this.frame = frame;
        }

        public SkeletonFrame OpenSkeletonFrame()
        {
            // This stub always gives back the same frame and never null, while the SDK's
            // OpenSkeletonFrame returns null once the frame is no longer available.
            return this.frame;
        }
    }

    public struct DepthImagePoint
    {
        public int X { get; set; }

        public int Y { get; set; }
    }

    public enum DepthImageFormat
    {
        Resolution640x480Fps30
    }

    /// <summary>
    /// Projects skeleton space onto the 640x480 depth image as the depth camera sees it.
    /// </summary>
    public class CoordinateMapper
    {
        private const double FocalLengthPixels = 571.4;

        public DepthImagePoint MapSkeletonPointToDepthPoint(SkeletonPoint skeletonPoint, DepthImageFormat depthImageFormat)
        {
            // The depth format argument is ignored, and a fixed pinhole projection centred on
            // pixel 320,240 is used, whereas the SDK maps through the sensor's own calibration for
            // the format given.
            return new DepthImagePoint
            {
                X = (int)Math.Round(320 + (skeletonPoint.X * FocalLengthPixels / skeletonPoint.Z)),
                Y = (int)Math.Round(240 - (skeletonPoint.Y * FocalLengthPixels / skeletonPoint.Z))
            };
        }
    }
}
