// Stand-in for the Kinect for Windows SDK and its sensor: one connected sensor whose skeleton
// frames replay a saved move named by KINECT_REPLAY, or hold no tracked skeleton.
namespace Microsoft.Kinect
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    public enum KinectStatus
    {
        Disconnected,
        Connected
    }

    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(KinectSensor sensor, KinectStatus status)
        {
            this.Sensor = sensor;
            this.Status = status;
        }

        public KinectSensor Sensor { get; private set; }

        public KinectStatus Status { get; private set; }
    }

    public class KinectSensorCollection : IEnumerable<KinectSensor>
    {
        /// <summary>
        /// This collection always holds this one sensor, its Status stays Connected, and
        /// StatusChanged is never raised, whereas the SDK lists the sensors actually attached and
        /// raises StatusChanged as they are plugged in or removed.
        /// </summary>
        private readonly List<KinectSensor> sensors = new List<KinectSensor> { new KinectSensor() };

        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        public IEnumerator<KinectSensor> GetEnumerator()
        {
            return this.sensors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class SkeletonStream
    {
        internal bool IsEnabled { get; private set; }

        public void Enable()
        {
            this.IsEnabled = true;
        }
    }

    public class KinectSensor
    {
        private const int FrameMilliseconds = 33;

        private const int SkeletonCount = 6;

        private Timer timer;

        private SynchronizationContext context;

        private Dictionary<JointType, SkeletonPoint[]> replay;

        private int frameNumber;

        public static KinectSensorCollection KinectSensors { get; } = new KinectSensorCollection();

        public KinectStatus Status { get; private set; } = KinectStatus.Connected;

        public SkeletonStream SkeletonStream { get; } = new SkeletonStream();

        public CoordinateMapper CoordinateMapper { get; } = new CoordinateMapper();

        public event EventHandler<SkeletonFrameReadyEventArgs> SkeletonFrameReady;

        /// <summary>
        /// Raises SkeletonFrameReady about 30 times a second on the caller's synchronization
        /// context, or on the timer's thread where the caller has none.
        /// </summary>
        public void Start()
        {
            this.LoadReplay(Environment.GetEnvironmentVariable("KINECT_REPLAY"));
            this.context = SynchronizationContext.Current;
            this.frameNumber = 0;
            this.timer = new Timer(this.OnTimer, null, FrameMilliseconds, FrameMilliseconds);
        }

        public void Stop()
        {
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
        }

        /// <summary>
        /// Reads a saved move: one file per joint, named after the joint, one "X Y Z " line per sample.
        /// </summary>
        private void LoadReplay(string folder)
        {
            this.replay = new Dictionary<JointType, SkeletonPoint[]>();
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(folder, "*.txt"))
            {
                JointType jointType;
                string[] lines = File.ReadAllLines(file);
                if (Enum.TryParse(Path.GetFileNameWithoutExtension(file), out jointType) && lines.Length > 0)
                {
                    this.replay[jointType] = Array.ConvertAll(lines, ParsePoint);
                }
            }
        }

        private static SkeletonPoint ParsePoint(string line)
        {
            string[] split = line.Split(' ');
            return new SkeletonPoint { X = float.Parse(split[0]), Y = float.Parse(split[1]), Z = float.Parse(split[2]) };
        }

        private void OnTimer(object state)
        {
            var args = new SkeletonFrameReadyEventArgs(new SkeletonFrame(this.NextSkeletons()));
            if (this.context != null)
            {
                this.context.Post(_ => this.Raise(args), null);
            }
            else
            {
                this.Raise(args);
            }
        }

        private void Raise(SkeletonFrameReadyEventArgs args)
        {
            var handler = this.SkeletonFrameReady;
            if (this.timer != null && this.SkeletonStream.IsEnabled && handler != null)
            {
                handler(this, args);
            }
        }

        private Skeleton[] NextSkeletons()
        {
            var skeletons = new Skeleton[SkeletonCount];
            for (int i = 0; i < SkeletonCount; i++)
            {
                skeletons[i] = new Skeleton();
            }

            if (this.replay.Count > 0)
            {
                Skeleton replayed = skeletons[0];
                replayed.TrackingState = SkeletonTrackingState.Tracked;
                foreach (KeyValuePair<JointType, SkeletonPoint[]> joint in this.replay)
                {
                    SkeletonPoint[] positions = joint.Value;
                    replayed.Joints.Set(joint.Key, positions[this.frameNumber % positions.Length], JointTrackingState.Tracked);
                }

                replayed.Position = replayed.Joints[JointType.HipCenter].Position;
            }

            this.frameNumber++;
            return skeletons;
        }
    }
}
