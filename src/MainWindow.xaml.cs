/*
 * Runs a Kinect skeleton window with four modes, each switched on by button handlers that set
 * shared flags. In freestyle mode it draws live bodies. In move-making mode it watches five joints
 * until they hold a fixed pose. Holding the pose for 60 frames starts sampling 13 joints, and
 * holding it again saves the samples as a numbered folder of 13 text files under SavedMoves.
 * Routine and partner modes load three saved moves chosen at random and replay them from 10 ms
 * DispatcherTimers, partner mode as a shifted figure and its mirror image. Each skeleton frame
 * opens the shared DrawingGroup and replaces its contents. The timers append to that group, so a
 * replayed skeleton stays on screen only until the next live frame is drawn. Sample lists,
 * playback indices and timers are static fields that more than one handler reads and resets.
 */
namespace Microsoft.Samples.Kinect.SkeletonBasics
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Microsoft.Kinect;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Width of output drawing
        /// </summary>
        private const float RenderWidth = 640.0f;

        /// <summary>
        /// Height of our output drawing
        /// </summary>
        private const float RenderHeight = 480.0f;

        /// <summary>
        /// Thickness of drawn joint lines
        /// </summary>
        private const double JointThickness = 5;

        /// <summary>
        /// Thickness of body center ellipse
        /// </summary>
        private const double BodyCenterThickness = 15;

        /// <summary>
        /// Thickness of clip edge rectangles
        /// </summary>
        private const double ClipBoundsThickness = 10;

        /// <summary>
        /// Active Kinect sensor
        /// </summary>
        private KinectSensor sensor;

        /// <summary>
        /// Drawing group for skeleton rendering output
        /// </summary>
        private DrawingGroup drawingGroup;

        /// <summary>
        /// Drawing image that we will display
        /// </summary>
        private DrawingImage imageSource;

        /// <summary>
        /// Brush used for drawing joints that are currently tracked
        /// </summary>
        private readonly Brush trackedJointBrush = new SolidColorBrush(Color.FromArgb(255, 68, 192, 68));

        /// <summary>
        /// Brush used for drawing joints that are currently inferred
        /// </summary>        
        private readonly Brush inferredJointBrush = Brushes.Yellow;

        /// <summary>
        /// Brush used for drawing the center point of the skeleton
        /// </summary>
        private readonly Brush centerPointBrush = Brushes.Blue;

        /// <summary>
        /// Pen used for drawing bones that are currently tracked
        /// </summary>
        private readonly Pen trackedBonePen = new Pen(Brushes.Purple, 6);

        /// <summary>
        /// Pen used for drawing bones that are currently inferred
        /// </summary>        
        private readonly Pen inferredBonePen = new Pen(Brushes.Gray, 1);

        /// <summary>
        /// Pen used for drawing bones when they move
        /// </summary>
        private readonly Pen movePen = new Pen(MainWindow.moveBrush, 6);
        /// <summary>
        /// Static fields are set up before any instance is built, so movePen above already gets
        /// this brush even though it is declared after it. The same holds for freestylePen,
        /// routinePen and partnerUpPen with the brushes that follow them.
        /// </summary>
        private static Brush moveBrush = new SolidColorBrush(Color.FromArgb(255, 189, 44, 231));

        /// <summary>
        /// Pen used for drawing bones before all joints are locked in place
        /// </summary>
        private readonly Pen allInPen = new Pen(Brushes.Orange, 6);

        /// <summary>
        /// Pen used for drawing bones when in free style mode
        /// </summary>
        private readonly Pen freestylePen = new Pen(MainWindow.freestyleBrush, 6);
        private static Brush freestyleBrush = new SolidColorBrush(Color.FromArgb(255, 232, 43, 43));

        /// <summary>
        /// Pen used for drawing bones when moves from file are imported
        /// </summary>
        private readonly Pen routinePen = new Pen(MainWindow.routineBrush, 6);
        /// <summary>
        /// Bone colour of the single replayed skeleton in routine playback, used through routinePen
        /// in dtClockTime_Tick.
        /// </summary>
        private static Brush routineBrush = new SolidColorBrush(Color.FromArgb(255, 98, 215, 14));
        /// <summary>
        /// Pen for both skeletons in partner playback. Its brush also recolours the End button when
        /// a partner playback finishes.
        /// </summary>
        private readonly Pen partnerUpPen = new Pen(MainWindow.partnerUpBrush, 6);
        private static Brush partnerUpBrush = new SolidColorBrush(Color.FromArgb(255, 15, 190, 255));
        
        /// <summary>
        /// Flags to determine whether screen is in free style mode
        /// </summary>
        private bool inFreestyle = false;

        /// <summary>
        /// Flag to determine whether screen is in bust a move mode
        /// </summary>
        private bool inMove = false;

        /// <summary>
        /// Flag to determine whether screen is in home screen mode
        /// </summary>
        private bool inHomeScreen = false;

        /// <summary>
        /// Flag to determine whether screen is in routine mode
        /// </summary>
        private bool inRoutines = false;
        /// <summary>
        /// PartnerBtnClick sets this flag, and Back or End clears it. dtClockTime_TickPartner draws
        /// only while it is true and inHomeScreen is false.
        /// </summary>
        private bool inPartnerUp = false;

        /// <summary>
        /// Folder the running program was started from. Saved moves live in a SavedMoves folder two
        /// levels above it.
        /// </summary>
        private static string filePathLong = System.AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Combining with ..\..\ and normalising climbs two folders, so a base of X\bin\Debug\
        /// yields X\. Every read and write of SavedMoves starts from this path.
        /// </summary>
        private static string filePathShort = Path.GetFullPath(Path.Combine(filePathLong, @"..\..\"));
        
        private Brush drawBrushTest = Brushes.Goldenrod;

        /// <summary>
        /// Flags to determine whether certain joints are to be excluded from rendering as bones
        /// </summary>
        private List<JointType> excludedJoints = new List<JointType>();

        private int testCount = 0;
        private SkeletonPoint[] testList = new SkeletonPoint[100];

        private List<SkeletonPoint> skelList = new List<SkeletonPoint>();
        private int listCount = 0;
        /// <summary>
        /// Folder number the next recording is written to. WritingJointsToFile works it out again
        /// on each save.
        /// </summary>
        private int MoveCount;

        /// <summary>
        /// Checks to unlock game play based on joints locked in position
        /// </summary>
        private bool allIn = false;
        /// <summary>
        /// Results of LockedInPlace for the left wrist, right wrist, left ankle, right ankle and
        /// head, refreshed every move-mode frame. All five must be true on the same frame for the
        /// start or stop pose to count.
        /// </summary>
        private bool leftWIn = false;
        private bool rightWIn = false;
        private bool leftFIn = false;
        private bool rightFIn = false;
        private bool headIn = false;

        private int jointCount = 0;

        /// <summary>
        /// Sample index and tick divider for routine playback. RoutineOnClick sets both to zero,
        /// and dtClockTime_Tick moves the index on once every six ticks.
        /// </summary>
        private static int totalArrayCount = 0;
        private static int intervalCount = 0;

        /// <summary>
        /// The same pair for partner playback, reset by PartnerBtnClick and advanced by
        /// dtClockTime_TickPartner, so the two playbacks keep separate positions.
        /// </summary>
        private static int arrayIndex = 0;
        private static int intervalArrayIndex = 0;

        //Counter to ensure proper movement before calling Regular check
        private static int activatedCount = 0;

        //Split time between frames checked
        private static int frameCount = 0;

        /// <summary>
        /// Joint position list to be written to file, saving moves
        /// </summary>
        private static List<SkeletonPoint>[] allPoints = new List<SkeletonPoint>[13];  //Joint position list for each specific joints to be rendered
        /// <summary>
        /// One list of sampled positions per recorded joint. The lists grow across frames while
        /// allIn is true and are gathered into allPoints in a fixed order when recording stops.
        /// WritingJointsToFile then empties them through the references held in allPoints.
        /// </summary>
        private static List<SkeletonPoint> leftWristPoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> rightWristPoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> hipCenterPoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> headPoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> leftAnklePoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> rightAnklePoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> leftElbowPoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> rightElbowPoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> leftShoulderPoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> rightShoulderPoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> shoulderCenterPoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> leftKneePoints = new List<SkeletonPoint>();
        private static List<SkeletonPoint> rightKneePoints = new List<SkeletonPoint>();

        /// <summary>
        /// To count number of frames recorded
        /// </summary>
        private int frames = 0;

        private bool isOn = false;


        /// <summary>
        /// Samples of the three chosen moves, indexed [joint slot 0–12, sample]. The slot follows
        /// the fileNames order used when loading, so slot 0 is HipCenter, slot 2 Head and slot 12
        /// AnkleRight.
        /// </summary>
        private static SkeletonPoint[,] routine1;
        private static SkeletonPoint[,] routine2;
        private static SkeletonPoint[,] routine3;
        /// <summary>
        /// Folder numbers of the three moves picked by RoutineOnClick or PartnerBtnClick. Both
        /// modes overwrite the same fields.
        /// </summary>
        private static int move1, move2, move3;
        /// <summary>
        /// Sample count of each chosen move, read from its Head.txt. The counts size the playback
        /// arrays and decide where each move's playback ends.
        /// </summary>
        private static int lineCount1, lineCount2, lineCount3;
        /// <summary>
        /// Timer that drives routine playback. Each Routines click creates a new one, which stops
        /// itself at the end of the third move or is stopped by Back.
        /// </summary>
        private static DispatcherTimer dtClockTime;
        /// <summary>
        /// Which of the three moves is playing. Routine and partner playback both use these flags,
        /// and while a playback runs exactly one of them is set.
        /// </summary>
        private static bool inMove1 = false;
        private static bool inMove2 = false;
        private static bool inMove3 = false;

        /// <summary>
        /// Partner data. Arrays 1–3 hold each move shifted 0.5 toward negative X. Arrays A–C hold
        /// the same move mirrored and shifted 0.5 toward positive X. Both use the same [slot,
        /// sample] layout as routine1.
        /// </summary>
        private static SkeletonPoint[,] partnerUp1;
        private static SkeletonPoint[,] partnerUp2;
        private static SkeletonPoint[,] partnerUp3;
        private static SkeletonPoint[,] partnerUpA;
        private static SkeletonPoint[,] partnerUpB;
        private static SkeletonPoint[,] partnerUpC;
        /// <summary>
        /// Partner playback has its own timer, separate from dtClockTime, so each mode keeps its
        /// own Tick handler.
        /// </summary>
        private static DispatcherTimer dtClockTimePartner;

        /// <summary>
        /// Initializes a new instance of the MainWindow class.
        /// </summary>
        public MainWindow()
        {
            // Builds the controls declared in MainWindow.xaml. The drawing group and the sensor
            // are created later, in WindowLoaded.
            this.InitializeComponent();
        }

        /// <summary>
        /// Draws indicators to show which edges are clipping skeleton data
        /// </summary>
        /// <param name="skeleton">skeleton to draw clipping information for</param>
        /// <param name="drawingContext">drawing context to draw to</param>
        private static void RenderClippedEdges(Skeleton skeleton, DrawingContext drawingContext)
        {
            // Each edge flag is tested on its own, so a body clipped at a corner, for example
            // Bottom and Left, gets two red bars. The bottom bar covers y 470 to 480 of the
            // 640×480 drawing.
            if (skeleton.ClippedEdges.HasFlag(FrameEdges.Bottom))
            {
                drawingContext.DrawRectangle(
                    Brushes.Red,
                    null,
                    new Rect(0, RenderHeight - ClipBoundsThickness, RenderWidth, ClipBoundsThickness));
            }

            if (skeleton.ClippedEdges.HasFlag(FrameEdges.Top))
            {
                drawingContext.DrawRectangle(
                    Brushes.Red,
                    null,
                    new Rect(0, 0, RenderWidth, ClipBoundsThickness));
            }

            if (skeleton.ClippedEdges.HasFlag(FrameEdges.Left))
            {
                // The side bars are 10 wide and full height. The right one starts at x 630, which
                // is RenderWidth minus ClipBoundsThickness.
                drawingContext.DrawRectangle(
                    Brushes.Red,
                    null,
                    new Rect(0, 0, ClipBoundsThickness, RenderHeight));
            }

            if (skeleton.ClippedEdges.HasFlag(FrameEdges.Right))
            {
                drawingContext.DrawRectangle(
                    Brushes.Red,
                    null,
                    new Rect(RenderWidth - ClipBoundsThickness, 0, ClipBoundsThickness, RenderHeight));
            }
        }

        /// <summary>
        /// Supporting procedures to peform various event handling, depending on actions triggered by user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FreestyleOnClick(object sender, RoutedEventArgs e)
        {
            // Shows only the freestyle start panel. Live drawing waits for StartFreestyleBtnClick
            // to set inFreestyle, because SensorSkeletonFrameReady draws tracked bodies only in
            // freestyle or move mode.
            this.HomeButtons.Visibility = System.Windows.Visibility.Collapsed;
            this.HomeButtons.IsEnabled = false;
            this.FreestyleGrid.Visibility = System.Windows.Visibility.Visible;
            this.FreestyleGrid.IsEnabled = true;
            // The skeleton image is hidden while the start panel covers the window.
            this.ImageViewbox.Visibility = System.Windows.Visibility.Collapsed;
            this.inHomeScreen = false;
        }

        /// <summary>
        /// With inFreestyle on, every following frame draws tracked bones with the red freestyle
        /// pen. Back is the only exit offered here.
        /// </summary>
        private void StartFreestyleBtnClick(object sender, RoutedEventArgs e)
        {
            this.inFreestyle = true;
            this.ImageViewbox.Visibility = System.Windows.Visibility.Visible;
            this.FreestyleGrid.Visibility = System.Windows.Visibility.Collapsed;
            this.FreestyleGrid.IsEnabled = false;
            this.BackButton.Visibility = System.Windows.Visibility.Visible;
            this.BackButton.IsEnabled = true;
        }

        /// <summary>
        /// Returns to the home screen from any mode. It clears every mode flag and sets
        /// inHomeScreen, which both playback tick handlers test before drawing.
        /// </summary>
        private void BackBtnClicked(object sender, RoutedEventArgs e)
        {
            // The instructions panel can still be open when Back is pressed from the move-making
            // flow.
            if (this.InstructionsGrid.Visibility == System.Windows.Visibility.Visible)
            {
                this.InstructionsGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
            this.BackButton.Visibility = System.Windows.Visibility.Collapsed;
            this.BackButton.IsEnabled = false;
            this.HomeButtons.Visibility = System.Windows.Visibility.Visible;
            this.HomeButtons.IsEnabled = true;
            this.ImageViewbox.Visibility = System.Windows.Visibility.Visible;
            this.inFreestyle = false;
            this.inRoutines = false;
            this.inMove = false;
            this.inPartnerUp = false;
            this.inHomeScreen = true;
            // Back stops any running playback, so the next Routines or Partner Up runs one timer.
            dtClockTime?.Stop();
            dtClockTimePartner?.Stop();
        }

        /// <summary>
        /// Shows the move-making instructions. inMove stays false until StartBtnClick, so no pose
        /// checks run yet.
        /// </summary>
        private void MoveOnClick(object sender, RoutedEventArgs e)
        {
            this.HomeButtons.Visibility = System.Windows.Visibility.Collapsed;
            this.HomeButtons.IsEnabled = false;
            this.InstructionsGrid.Visibility = System.Windows.Visibility.Visible;
            this.ImageViewbox.Visibility = System.Windows.Visibility.Collapsed;
           
        }

        /// <summary>
        /// Entering move mode makes DrawBonesAndJoints call InitializeMoveMaking for each tracked
        /// body. The five body-part buttons shown here are recoloured every frame by LockedInPlace.
        /// </summary>
        private void StartBtnClick(object sender, RoutedEventArgs e)
        {
            this.inMove = true;
            this.inHomeScreen = false;
            this.RightHandButton.Visibility = System.Windows.Visibility.Visible;
            this.LeftHandButton.Visibility = System.Windows.Visibility.Visible;
            this.LeftFootButton.Visibility = System.Windows.Visibility.Visible;
            this.RightFootButton.Visibility = System.Windows.Visibility.Visible;
            this.HeadButton.Visibility = System.Windows.Visibility.Visible;
            this.InstructionsGrid.Visibility = System.Windows.Visibility.Collapsed;
            this.ImageViewbox.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Leaves the confirmation grid that WritingJointsToFile shows after a save. allIn is
        /// already false by then, so a later session starts again from the idle pose check.
        /// </summary>
        private void ReturnBtnClick(object sender, RoutedEventArgs e)
        {
            this.inMove = false;
            this.BustMoveGrid.Visibility = System.Windows.Visibility.Collapsed;
            this.BustMoveGrid.IsEnabled = false;
            this.HomeButtons.Visibility = System.Windows.Visibility.Visible;
            this.HomeButtons.IsEnabled = true;
            this.ImageViewbox.Visibility = System.Windows.Visibility.Visible;
        }

        

        /// <summary>
        /// Closes the end-of-playback grid for either playback mode. The timers stop themselves
        /// when the third move finishes, so only flags and visibility change here.
        /// </summary>
        private void EndRoutineBtnClick(object sender, RoutedEventArgs e)
        {
            this.inRoutines = false;
            inMove1 = false;
            inMove2 = false;
            inMove3 = false;
            this.inPartnerUp = false;
            this.RoutineGrid.Visibility = System.Windows.Visibility.Collapsed;
            this.RoutineGrid.IsEnabled = false;
            this.HomeButtons.Visibility = System.Windows.Visibility.Visible;
            this.HomeButtons.IsEnabled = true;
            this.ImageViewbox.Visibility = System.Windows.Visibility.Visible;
            this.BackButton.Visibility = System.Windows.Visibility.Collapsed;
            this.BackButton.IsEnabled = false;

        }

        //Button click to select random moves from file to follow
        private void RoutineOnClick(object sender, RoutedEventArgs e)
        {
            // A new Random on each click makes the three picks below.
            Random rnd = new Random();
            // Moves are picked from the folders that exist, so a gap in the numbering is never
            // opened. With no saved move there is nothing to play, and the home screen stays.
            string[] moveFolders = Directory.GetDirectories(Path.Combine(filePathShort, "SavedMoves"));
            if (moveFolders.Length == 0)
            {
                return;
            }

            // From here routine mode is entered: the home buttons hide and Back becomes the way
            // out.
            this.inRoutines = true;
            this.HomeButtons.Visibility = System.Windows.Visibility.Collapsed;
            this.HomeButtons.IsEnabled = false;
            this.BackButton.IsEnabled = true;
            this.BackButton.Visibility = System.Windows.Visibility.Visible;

            this.inHomeScreen = false;
            // The three picks are independent, so the same move can be chosen more than once.
            move1 = int.Parse(Path.GetFileName(moveFolders[rnd.Next(moveFolders.Length)]));
            // int.Parse needs every folder name under SavedMoves to be an integer, which is how
            // WritingJointsToFile names them.
            move2 = int.Parse(Path.GetFileName(moveFolders[rnd.Next(moveFolders.Length)]));
            move3 = int.Parse(Path.GetFileName(moveFolders[rnd.Next(moveFolders.Length)]));


            // The order of these names sets each row's slot in routine1–3, since slot i is read
            // from fileNames[i]. It matches the order WritingJointsToFile writes and the slot
            // numbers the tick handler joins into bones.
            string[] fileNames = { "HipCenter.txt", "ShoulderCenter.txt", "Head.txt", "ShoulderLeft.txt", "ElbowLeft.txt", "WristLeft.txt", "ShoulderRight.txt", "ElbowRight.txt", "WristRight.txt", "KneeLeft.txt", "AnkleLeft.txt", "KneeRight.txt", "AnkleRight.txt" };
            dtClockTime = new System.Windows.Threading.DispatcherTimer();
            // TimeSpan(days, hours, minutes, seconds, milliseconds) gives 10 ms. The handler moves
            // on one sample every six ticks, so each sample is held for a nominal 60 ms.
            dtClockTime.Interval = new TimeSpan(0, 0, 0, 0, 10);
            // Each click builds a new timer and attaches the handler to it once.
            dtClockTime.Tick += new EventHandler(dtClockTime_Tick);

            SkeletonPoint p = new SkeletonPoint();
            string line;
            int lineCount = 0;
            // Playback restarts at the first sample, with a fresh tick divider.
            totalArrayCount = 0;
            intervalCount = 0;
            
            string subFilePath = Path.Combine(filePathShort, "SavedMoves");
            string newPath1 = Path.Combine(subFilePath, move1.ToString());
            string newPath2 = Path.Combine(subFilePath, move2.ToString());
            string newPath3 = Path.Combine(subFilePath, move3.ToString());

            // Each count comes from the move's Head.txt. A recording from WritingJointsToFile adds
            // one line to all 13 files per sample, so the same count fits every joint file of that
            // move.
            lineCount1 = getLineCount(move1);
            lineCount2 = getLineCount(move2);
            lineCount3 = getLineCount(move3);

            // The first dimension is the 13 joint slots and the second is the sample number, so a
            // column holds one whole pose.
            routine1 = new SkeletonPoint[13, lineCount1];
            routine2 = new SkeletonPoint[13, lineCount2];
            routine3 = new SkeletonPoint[13, lineCount3];
            // Playback begins with the first move, and the tick handler hands over to the second
            // and then the third.
            inMove1 = true;
            inMove2 = false;
            inMove3 = false;

            string currentPath = newPath1;
            for (int move = 0; move < 3; move++)
            {
                // The folder changes before the joint loop, so pass 0 reads move1, pass 1 move2
                // and pass 2 move3. A move picked twice is loaded twice.
                if (move == 1)
                {
                    currentPath = newPath2;
                }
                if (move == 2)
                {
                    currentPath = newPath3;
                }

                for (int i = 0; i < 13; i++)
                {
                    // Restarts at sample 0 for each joint file, so line n of every file lands in
                    // column n.
                    lineCount = 0;
                    using (StreamReader fileIn = new StreamReader(Path.Combine(currentPath, fileNames[i])))
                    {
                        while ((line = fileIn.ReadLine()) != null)
                        {
                            string[] split = line.Split(' ');

                            p.X = (float)Convert.ToDouble(split[0]);
                            p.Y = (float)Convert.ToDouble(split[1]);
                            p.Z = (float)Convert.ToDouble(split[2]);
                            // SkeletonPoint is a struct, so storing p copies its current values,
                            // and reusing p for the next line leaves the stored entries unchanged.
                            if (move == 0)
                            {
                                routine1[i, lineCount] = p;
                            }
                            else if (move == 1)
                            {
                                routine2[i, lineCount] = p;
                            }
                            else
                            {
                                routine3[i, lineCount] = p;
                            }
                            lineCount++;                   
                        }
                        fileIn.Close();
                    }
                }
            }
            // Playback starts only after all three moves are in memory, so the first tick already
            // has full arrays.
            dtClockTime.Start();
            
        }

        /// <summary>
        /// On each 10 ms tick, draws the current sample of the current move over the live drawing
        /// and steps through the three moves in order.
        /// </summary>
        private void dtClockTime_Tick(object sender, EventArgs e)
        {

            //Colors for each routine move imported
            Brush routineDrawBrush = Brushes.White;

            // Append adds to the group instead of replacing it. This tick's skeleton sits on top
            // of the live picture until the next SensorSkeletonFrameReady call opens the group and
            // wipes it.
            using (DrawingContext dc = this.drawingGroup.Append())
            {            
                // Back clears inRoutines and stops this timer, so nothing is drawn after it.
                if (!this.inHomeScreen && this.inRoutines == true)
                {
                    if (inMove1)
                    {
                        // Joint dots come first, then 12 bones. Slots 1–0 join ShoulderCenter to
                        // HipCenter, 2–1 the head, 3–4–5 the left arm, 6–7–8 the right arm, and
                        // 9–10 and 11–12 the legs. These are the same 12 bones DrawBonesAndJoints
                        // draws for a live body.
                        for (int i = 0; i < 13; i++)
                        {
                            dc.DrawEllipse(routineDrawBrush, null, SkeletonPointToScreen(routine1[i, totalArrayCount]), JointThickness, JointThickness);
                        }
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[1, totalArrayCount]), SkeletonPointToScreen(routine1[0, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[1, totalArrayCount]), SkeletonPointToScreen(routine1[6, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[2, totalArrayCount]), SkeletonPointToScreen(routine1[1, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[3, totalArrayCount]), SkeletonPointToScreen(routine1[1, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[4, totalArrayCount]), SkeletonPointToScreen(routine1[3, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[5, totalArrayCount]), SkeletonPointToScreen(routine1[4, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[7, totalArrayCount]), SkeletonPointToScreen(routine1[6, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[8, totalArrayCount]), SkeletonPointToScreen(routine1[7, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[0, totalArrayCount]), SkeletonPointToScreen(routine1[9, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[9, totalArrayCount]), SkeletonPointToScreen(routine1[10, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[0, totalArrayCount]), SkeletonPointToScreen(routine1[11, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine1[11, totalArrayCount]), SkeletonPointToScreen(routine1[12, totalArrayCount]));
                        
                        // Worked example: with lineCount1 = 100, samples 0 to 90 are shown. The
                        // move ends on the first tick that draws sample 90, so that sample is
                        // shown for one tick and the last nine are never drawn.
                        if (totalArrayCount == lineCount1 - 10) 
                        {
                            totalArrayCount = 0;
                            inMove1 = false;
                            // The inMove2 block below runs in the same tick, so the second move's
                            // sample 0 is drawn right after the switch with no empty tick.
                            inMove2 = true;
                        }
                    }
                    if (inMove2)
                    {
                        for (int i = 0; i < 13; i++)
                        {
                            // Same drawing as the first move, reading routine2 at the shared
                            // index.
                            dc.DrawEllipse(routineDrawBrush, null, SkeletonPointToScreen(routine2[i, totalArrayCount]), JointThickness, JointThickness);
                        }
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[1, totalArrayCount]), SkeletonPointToScreen(routine2[0, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[1, totalArrayCount]), SkeletonPointToScreen(routine2[6, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[2, totalArrayCount]), SkeletonPointToScreen(routine2[1, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[3, totalArrayCount]), SkeletonPointToScreen(routine2[1, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[4, totalArrayCount]), SkeletonPointToScreen(routine2[3, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[5, totalArrayCount]), SkeletonPointToScreen(routine2[4, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[7, totalArrayCount]), SkeletonPointToScreen(routine2[6, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[8, totalArrayCount]), SkeletonPointToScreen(routine2[7, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[0, totalArrayCount]), SkeletonPointToScreen(routine2[9, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[9, totalArrayCount]), SkeletonPointToScreen(routine2[10, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[0, totalArrayCount]), SkeletonPointToScreen(routine2[11, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine2[11, totalArrayCount]), SkeletonPointToScreen(routine2[12, totalArrayCount]));

                        // The same end rule applies to the second move, measured against its own
                        // count.
                        if (totalArrayCount == lineCount2 - 10)
                        {
                            totalArrayCount = 0;
                            inMove2 = false;
                            inMove3 = true;
                        }
                    }
                    if (inMove3)
                    {
                        for (int i = 0; i < 13; i++)
                        {
                            // Third move, drawn the same way from routine3.
                            dc.DrawEllipse(routineDrawBrush, null, SkeletonPointToScreen(routine3[i, totalArrayCount]), JointThickness, JointThickness);
                        }
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[1, totalArrayCount]), SkeletonPointToScreen(routine3[0, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[1, totalArrayCount]), SkeletonPointToScreen(routine3[6, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[2, totalArrayCount]), SkeletonPointToScreen(routine3[1, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[3, totalArrayCount]), SkeletonPointToScreen(routine3[1, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[4, totalArrayCount]), SkeletonPointToScreen(routine3[3, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[5, totalArrayCount]), SkeletonPointToScreen(routine3[4, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[7, totalArrayCount]), SkeletonPointToScreen(routine3[6, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[8, totalArrayCount]), SkeletonPointToScreen(routine3[7, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[0, totalArrayCount]), SkeletonPointToScreen(routine3[9, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[9, totalArrayCount]), SkeletonPointToScreen(routine3[10, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[0, totalArrayCount]), SkeletonPointToScreen(routine3[11, totalArrayCount]));
                        dc.DrawLine(this.routinePen, SkeletonPointToScreen(routine3[11, totalArrayCount]), SkeletonPointToScreen(routine3[12, totalArrayCount]));

                        // After the third move the timer stops and the end grid replaces the
                        // image. EndRoutineBtnClick then returns home.
                        if (totalArrayCount == lineCount3 - 10)
                        {
                            totalArrayCount = 0;
                            inMove3 = false;
                            this.RoutineGrid.IsEnabled = true;
                            this.RoutineGrid.Visibility = System.Windows.Visibility.Visible;
                            this.ImageViewbox.Visibility = System.Windows.Visibility.Collapsed;
                            dtClockTime.Stop();
                        }
                    }
                }
            }
            // Divides ticks by six. intervalCount runs 0 to 5, and the tick that finds 5 moves to
            // the next sample and resets it to 0. The count runs on every tick, whether or not
            // anything was drawn.
            if (intervalCount == 5)
            {
                totalArrayCount += 1;
                intervalCount = 0;
            }
            else
            {
                intervalCount++;
            }         

        }

        /// <summary>
        /// Counts the lines of Head.txt in the given move's folder. That count stands for every
        /// joint file of the move and sizes the playback arrays.
        /// </summary>
        private int getLineCount(int moveNumber)
        {
            int lineCount = 0;
            string line;

            string subFilePath = Path.Combine(filePathShort, "SavedMoves");
            string newPath = Path.Combine(subFilePath, moveNumber.ToString());
            // The folder is SavedMoves under filePathShort, followed by the move number as text,
            // the same path WritingJointsToFile creates.
            using (StreamReader fileIn = new StreamReader(Path.Combine(newPath, "Head.txt")))
            {
                while ((line = fileIn.ReadLine()) != null)
                {
                    lineCount++;
                }
                fileIn.Close();
            }
            return lineCount;
        }

        /// <summary>
        /// Loads three random moves as RoutineOnClick does, but stores each one twice: once shifted
        /// left as a guide, and once mirrored to the right as a partner. Both copies are then
        /// played together by dtClockTimePartner.
        /// </summary>
        private void PartnerBtnClick(object sender, RoutedEventArgs e)
        {
            Random rnd = new Random();
            // Same rule as Routines: moves are picked from the folders that exist, and with none
            // the home screen stays.
            string[] moveFolders = Directory.GetDirectories(Path.Combine(filePathShort, "SavedMoves"));
            if (moveFolders.Length == 0)
            {
                return;
            }

            // Partner mode is entered only once at least one saved move exists.
            this.inPartnerUp = true;
            this.HomeButtons.Visibility = System.Windows.Visibility.Collapsed;
            this.HomeButtons.IsEnabled = false;
            this.BackButton.IsEnabled = true;
            this.BackButton.Visibility = System.Windows.Visibility.Visible;

            this.inHomeScreen = false;
            // Same picks as routine mode, with the same rule that folder names parse as integers,
            // into the shared move1–3 fields.
            move1 = int.Parse(Path.GetFileName(moveFolders[rnd.Next(moveFolders.Length)]));
            move2 = int.Parse(Path.GetFileName(moveFolders[rnd.Next(moveFolders.Length)]));
            move3 = int.Parse(Path.GetFileName(moveFolders[rnd.Next(moveFolders.Length)]));


            string[] fileNames = { "HipCenter.txt", "ShoulderCenter.txt", "Head.txt", "ShoulderLeft.txt", "ElbowLeft.txt", "WristLeft.txt", "ShoulderRight.txt", "ElbowRight.txt", "WristRight.txt", "KneeLeft.txt", "AnkleLeft.txt", "KneeRight.txt", "AnkleRight.txt" };
            // Left and right names are swapped here, so partnerUpA slot 3 (ShoulderLeft) holds
            // ShoulderRight samples, and so on. Together with the negated X below, this makes a
            // true mirror image that the same bone table still joins correctly.
            string[] otherFilenames = { "HipCenter.txt", "ShoulderCenter.txt", "Head.txt", "ShoulderRight.txt", "ElbowRight.txt", "WristRight.txt", "ShoulderLeft.txt", "ElbowLeft.txt", "WristLeft.txt", "KneeRight.txt", "AnkleRight.txt", "KneeLeft.txt", "AnkleLeft.txt" };
            dtClockTimePartner = new System.Windows.Threading.DispatcherTimer();
            dtClockTimePartner.Interval = new TimeSpan(0, 0, 0, 0, 10);
            // A new timer per click, with its own Tick handler kept apart from routine playback.
            dtClockTimePartner.Tick += new EventHandler(dtClockTime_TickPartner);

            SkeletonPoint p = new SkeletonPoint();
            string line;
            int lineCount = 0;
            // Partner playback restarts at sample 0 with a fresh divider.
            arrayIndex = 0;
            intervalArrayIndex = 0;

            string subFilePath = Path.Combine(filePathShort, "SavedMoves");
            string newPath1 = Path.Combine(subFilePath, move1.ToString());
            string newPath2 = Path.Combine(subFilePath, move2.ToString());
            string newPath3 = Path.Combine(subFilePath, move3.ToString());

            // Same Head.txt counts as routine mode. They are stored in the shared lineCount fields
            // and set where each partner move ends.
            lineCount1 = getLineCount(move1);
            lineCount2 = getLineCount(move2);
            lineCount3 = getLineCount(move3);

            partnerUp1 = new SkeletonPoint[13, lineCount1];
            partnerUp2 = new SkeletonPoint[13, lineCount2];
            partnerUp3 = new SkeletonPoint[13, lineCount3];
            // The mirror arrays share the counts of their source move, because they read the same
            // folder.
            partnerUpA = new SkeletonPoint[13, lineCount1];
            partnerUpB = new SkeletonPoint[13, lineCount2];
            partnerUpC = new SkeletonPoint[13, lineCount3];
            inMove1 = true;
            inMove2 = false;
            inMove3 = false;

            string currentPath = newPath1;
            for (int move = 0; move < 3; move++)
            {
                if (move == 1)
                {
                    currentPath = newPath2;
                }
                if (move == 2)
                {
                    currentPath = newPath3;
                }

                // For each slot, the straight file is read first and then its mirror partner file,
                // into parallel arrays.
                for (int i = 0; i < 13; i++)
                {
                    lineCount = 0;
                    using (StreamReader fileIn = new StreamReader(Path.Combine(currentPath, fileNames[i])))
                    {
                        while ((line = fileIn.ReadLine()) != null)
                        {
                            // Same line format as routine loading: three space-separated numbers
                            // parsed with the current culture.
                            string[] split = line.Split(' ');

                            p.X = (float)Convert.ToDouble(split[0]);
                            p.Y = (float)Convert.ToDouble(split[1]);
                            p.Z = (float)Convert.ToDouble(split[2]);
                            // Shifts the guide 0.5 toward negative X. Example: a saved X of 0.2
                            // becomes −0.3 here and 0.3 in the mirror copy, so the two figures sit
                            // symmetric about X = 0.
                            p.X = (float)(p.X - 0.5);
                            if (move == 0)
                            {
                                partnerUp1[i, lineCount] = p;
                            }
                            else if (move == 1)
                            {
                                partnerUp2[i, lineCount] = p;
                            }
                            else
                            {
                                partnerUp3[i, lineCount] = p;
                            }
                            lineCount++;
                        }
                        fileIn.Close();
                    }
                    // The sample counter restarts for the mirror file of the same slot.
                    lineCount = 0;
                    using (StreamReader opFileIn = new StreamReader(Path.Combine(currentPath, otherFilenames[i])))
                    {
                        while ((line = opFileIn.ReadLine()) != null)
                        {
                            string[] split = line.Split(' ');

                            p.X = (float)Convert.ToDouble(split[0]);
                            p.Y = (float)Convert.ToDouble(split[1]);
                            p.Z = (float)Convert.ToDouble(split[2]);
                            //creates mirrored effect on x for partner up drawn skeleton
                            p.X = (float)((p.X * -1) + 0.5);
                            //start by adding 50 cm on to match max offset from other user starting.
                            if (move == 0)
                            {
                                partnerUpA[i, lineCount] = p;
                            }
                            else if (move == 1)
                            {
                                partnerUpB[i, lineCount] = p;
                            }
                            else
                            {
                                partnerUpC[i, lineCount] = p;
                            }
                            lineCount++;
                        }
                        opFileIn.Close();
                    }
                }
            }
            // Playback starts only once all six arrays are filled.
            dtClockTimePartner.Start();
        }

        /// <summary>
        /// Same tick structure as dtClockTime_Tick, with its own index pair and the shared inMove
        /// flags. It draws two skeletons per sample in the partner colour.
        /// </summary>
        private void dtClockTime_TickPartner(object sender, EventArgs e)
        {

            //Colors for each routine move imported
            Brush routineDrawBrush = Brushes.GreenYellow;

            // Appended like routine playback, so the pair is overlaid on the live picture until
            // the next skeleton frame replaces it.
            using (DrawingContext dc = this.drawingGroup.Append())
            {
                // Back clears inPartnerUp and stops this timer, so nothing is drawn after it.
                if (!this.inHomeScreen && this.inPartnerUp == true)
                {
                    if (inMove1)
                    {
                        for (int i = 0; i < 13; i++)
                        {
                            // Both figures read the same sample index, so guide and mirror move in
                            // step.
                            dc.DrawEllipse(routineDrawBrush, null, SkeletonPointToScreen(partnerUp1[i, arrayIndex]), JointThickness, JointThickness);
                            dc.DrawEllipse(routineDrawBrush, null, SkeletonPointToScreen(partnerUpA[i, arrayIndex]), JointThickness, JointThickness);
                        }
                        //first skeleton
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[1, arrayIndex]), SkeletonPointToScreen(partnerUp1[0, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[1, arrayIndex]), SkeletonPointToScreen(partnerUp1[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[2, arrayIndex]), SkeletonPointToScreen(partnerUp1[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[3, arrayIndex]), SkeletonPointToScreen(partnerUp1[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[4, arrayIndex]), SkeletonPointToScreen(partnerUp1[3, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[5, arrayIndex]), SkeletonPointToScreen(partnerUp1[4, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[7, arrayIndex]), SkeletonPointToScreen(partnerUp1[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[8, arrayIndex]), SkeletonPointToScreen(partnerUp1[7, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[0, arrayIndex]), SkeletonPointToScreen(partnerUp1[9, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[9, arrayIndex]), SkeletonPointToScreen(partnerUp1[10, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[0, arrayIndex]), SkeletonPointToScreen(partnerUp1[11, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp1[11, arrayIndex]), SkeletonPointToScreen(partnerUp1[12, arrayIndex]));
                        //second skeleton
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[1, arrayIndex]), SkeletonPointToScreen(partnerUpA[0, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[1, arrayIndex]), SkeletonPointToScreen(partnerUpA[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[2, arrayIndex]), SkeletonPointToScreen(partnerUpA[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[3, arrayIndex]), SkeletonPointToScreen(partnerUpA[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[4, arrayIndex]), SkeletonPointToScreen(partnerUpA[3, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[5, arrayIndex]), SkeletonPointToScreen(partnerUpA[4, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[7, arrayIndex]), SkeletonPointToScreen(partnerUpA[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[8, arrayIndex]), SkeletonPointToScreen(partnerUpA[7, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[0, arrayIndex]), SkeletonPointToScreen(partnerUpA[9, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[9, arrayIndex]), SkeletonPointToScreen(partnerUpA[10, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[0, arrayIndex]), SkeletonPointToScreen(partnerUpA[11, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpA[11, arrayIndex]), SkeletonPointToScreen(partnerUpA[12, arrayIndex]));
                        
                        // Same end rule as routine playback: the move hands over when the index
                        // reaches its count minus 10.
                        if (arrayIndex == lineCount1 - 10)
                        {
                            arrayIndex = 0;
                            inMove1 = false;
                            inMove2 = true;
                        }
                    }
                    if (inMove2)
                    {
                        for (int i = 0; i < 13; i++)
                        {
                            // Second move, drawn as a pair from partnerUp2 and partnerUpB.
                            dc.DrawEllipse(routineDrawBrush, null, SkeletonPointToScreen(partnerUp2[i, arrayIndex]), JointThickness, JointThickness);
                            dc.DrawEllipse(routineDrawBrush, null, SkeletonPointToScreen(partnerUpB[i, arrayIndex]), JointThickness, JointThickness);
                        }
                        //first skeleton
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[1, arrayIndex]), SkeletonPointToScreen(partnerUp2[0, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[1, arrayIndex]), SkeletonPointToScreen(partnerUp2[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[2, arrayIndex]), SkeletonPointToScreen(partnerUp2[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[3, arrayIndex]), SkeletonPointToScreen(partnerUp2[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[4, arrayIndex]), SkeletonPointToScreen(partnerUp2[3, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[5, arrayIndex]), SkeletonPointToScreen(partnerUp2[4, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[7, arrayIndex]), SkeletonPointToScreen(partnerUp2[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[8, arrayIndex]), SkeletonPointToScreen(partnerUp2[7, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[0, arrayIndex]), SkeletonPointToScreen(partnerUp2[9, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[9, arrayIndex]), SkeletonPointToScreen(partnerUp2[10, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[0, arrayIndex]), SkeletonPointToScreen(partnerUp2[11, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp2[11, arrayIndex]), SkeletonPointToScreen(partnerUp2[12, arrayIndex]));

                        //second skeleton
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[1, arrayIndex]), SkeletonPointToScreen(partnerUpB[0, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[1, arrayIndex]), SkeletonPointToScreen(partnerUpB[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[2, arrayIndex]), SkeletonPointToScreen(partnerUpB[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[3, arrayIndex]), SkeletonPointToScreen(partnerUpB[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[4, arrayIndex]), SkeletonPointToScreen(partnerUpB[3, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[5, arrayIndex]), SkeletonPointToScreen(partnerUpB[4, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[7, arrayIndex]), SkeletonPointToScreen(partnerUpB[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[8, arrayIndex]), SkeletonPointToScreen(partnerUpB[7, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[0, arrayIndex]), SkeletonPointToScreen(partnerUpB[9, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[9, arrayIndex]), SkeletonPointToScreen(partnerUpB[10, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[0, arrayIndex]), SkeletonPointToScreen(partnerUpB[11, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpB[11, arrayIndex]), SkeletonPointToScreen(partnerUpB[12, arrayIndex]));

                        // The second move ends the same way, measured against lineCount2.
                        if (arrayIndex == lineCount2 - 10)
                        {
                            arrayIndex = 0;
                            inMove2 = false;
                            inMove3 = true;
                        }
                    }
                    if (inMove3)
                    {
                        for (int i = 0; i < 13; i++)
                        {
                            // Third move, drawn as a pair from partnerUp3 and partnerUpC.
                            dc.DrawEllipse(routineDrawBrush, null, SkeletonPointToScreen(partnerUp3[i, arrayIndex]), JointThickness, JointThickness);
                            dc.DrawEllipse(routineDrawBrush, null, SkeletonPointToScreen(partnerUpC[i, arrayIndex]), JointThickness, JointThickness);
                        }
                        //first skeleton
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[1, arrayIndex]), SkeletonPointToScreen(partnerUp3[0, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[1, arrayIndex]), SkeletonPointToScreen(partnerUp3[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[2, arrayIndex]), SkeletonPointToScreen(partnerUp3[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[3, arrayIndex]), SkeletonPointToScreen(partnerUp3[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[4, arrayIndex]), SkeletonPointToScreen(partnerUp3[3, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[5, arrayIndex]), SkeletonPointToScreen(partnerUp3[4, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[7, arrayIndex]), SkeletonPointToScreen(partnerUp3[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[8, arrayIndex]), SkeletonPointToScreen(partnerUp3[7, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[0, arrayIndex]), SkeletonPointToScreen(partnerUp3[9, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[9, arrayIndex]), SkeletonPointToScreen(partnerUp3[10, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[0, arrayIndex]), SkeletonPointToScreen(partnerUp3[11, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUp3[11, arrayIndex]), SkeletonPointToScreen(partnerUp3[12, arrayIndex]));

                        //second skeleton
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[1, arrayIndex]), SkeletonPointToScreen(partnerUpC[0, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[1, arrayIndex]), SkeletonPointToScreen(partnerUpC[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[2, arrayIndex]), SkeletonPointToScreen(partnerUpC[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[3, arrayIndex]), SkeletonPointToScreen(partnerUpC[1, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[4, arrayIndex]), SkeletonPointToScreen(partnerUpC[3, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[5, arrayIndex]), SkeletonPointToScreen(partnerUpC[4, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[7, arrayIndex]), SkeletonPointToScreen(partnerUpC[6, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[8, arrayIndex]), SkeletonPointToScreen(partnerUpC[7, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[0, arrayIndex]), SkeletonPointToScreen(partnerUpC[9, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[9, arrayIndex]), SkeletonPointToScreen(partnerUpC[10, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[0, arrayIndex]), SkeletonPointToScreen(partnerUpC[11, arrayIndex]));
                        dc.DrawLine(this.partnerUpPen, SkeletonPointToScreen(partnerUpC[11, arrayIndex]), SkeletonPointToScreen(partnerUpC[12, arrayIndex]));

                        if (arrayIndex == lineCount3 - 10)
                        {
                            arrayIndex = 0;
                            inMove3 = false;
                            // Shares the routine end grid, so EndRoutineBtnClick closes either
                            // playback.
                            this.RoutineGrid.IsEnabled = true;
                            this.RoutineGrid.Visibility = System.Windows.Visibility.Visible;
                            this.ImageViewbox.Visibility = System.Windows.Visibility.Collapsed;
                            // The End button takes the partner colour. Nothing resets it.
                            this.EndRoutineBtn.Background = MainWindow.partnerUpBrush;
                            dtClockTimePartner.Stop();
                        }
                    }
                }
            }
            // Same six-tick divider as routine playback, applied to this mode's own index.
            if (intervalArrayIndex == 5)
            {
                arrayIndex += 1;
                intervalArrayIndex = 0;
            }
            else
            {
                intervalArrayIndex++;
            }

        }

        /// <summary>
        /// Launch procedures for the sensor, including enabling skeletal tracking
        /// </summary>
        /// <param name="sender">Event is being called from</param>
        /// <param name="e">Event parameters</param>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            #region Setup Home Window

            // Create the drawing group we'll use for drawing
            this.drawingGroup = new DrawingGroup();

            // Create an image source that we can use in our image control
            this.imageSource = new DrawingImage(this.drawingGroup);

            // Display the drawing using our image control
            this.Image.Source = this.imageSource;

            #endregion

            #region Setup Sensors

            // These seven joint types get no dot in DrawBonesAndJoints. The other 13 are the
            // joints that are recorded and replayed.
            this.excludedJoints.Add(JointType.FootLeft);
            this.excludedJoints.Add(JointType.FootRight);
            this.excludedJoints.Add(JointType.Spine);
            this.excludedJoints.Add(JointType.HandLeft);
            this.excludedJoints.Add(JointType.HandRight);
            this.excludedJoints.Add(JointType.HipLeft);
            this.excludedJoints.Add(JointType.HipRight);

            // Look through all sensors and start the first connected one.
            // This requires that a Kinect is connected at the time of app startup.
            // To make your app robust against plug/unplug, 
            // it is recommended to use KinectSensorChooser provided in Microsoft.Kinect.Toolkit (See components in Toolbox)
            foreach (var potentialSensor in KinectSensor.KinectSensors)
            {
                // The first Connected sensor is used. If there is none, sensor stays null and
                // StartSensor shows the error grid.
                if (potentialSensor.Status == KinectStatus.Connected)
                {
                    this.sensor = potentialSensor;
                    break;
                }
            }

            // Subscribing after the scan lets KinectSensors_StatusChanged pick up a sensor plugged
            // in later.
            KinectSensor.KinectSensors.StatusChanged += this.KinectSensors_StatusChanged;

            this.StartSensor();
            #endregion
        }

        /// <summary>
        /// Starts the active sensor, or shows only the error message when there is none
        /// </summary>
        private void StartSensor()
        {
            // The stream is enabled and the handler attached before Start, so the first frames
            // already reach SensorSkeletonFrameReady.
            if (null != this.sensor)
            {
                // Turn on the skeleton stream to receive skeleton frames
                this.sensor.SkeletonStream.Enable();

                // Add an event handler to be called whenever there is new color frame data
                this.sensor.SkeletonFrameReady += this.SensorSkeletonFrameReady;

                // Start the sensor!
                try
                {
                    this.sensor.Start();
                }
                catch (IOException)
                {
                    // A sensor that throws an IOException on Start is dropped, which sends control
                    // into the no-sensor branch below.
                    this.sensor = null;
                }
            }

            //If no sensor detected... show only an error message
            if (null == this.sensor)
            {
                // With no sensor, only the error panel is left usable.
                this.ErrorGrid.Visibility = System.Windows.Visibility.Visible;
                //Hide all buttons on the home screen.. other than error status bar
                this.HomeButtons.Visibility = System.Windows.Visibility.Collapsed;
                this.HomeButtons.IsEnabled = false;
            }            
        }

        /// <summary>
        /// Takes a sensor that connects while none is active, and drops the active sensor when it
        /// leaves Connected
        /// </summary>
        /// <param name="sender">Event is being called from</param>
        /// <param name="e">Event parameters</param>
        private void KinectSensors_StatusChanged(object sender, StatusChangedEventArgs e)
        {
            // Only two changes matter. A sensor that connects while none is active is adopted, and
            // the active sensor moving to any status other than Connected is released. Events that
            // fit neither return without effect.
            if (null == this.sensor && e.Status == KinectStatus.Connected)
            {
                this.sensor = e.Sensor;
            }
            else if (e.Sensor == this.sensor && e.Status != KinectStatus.Connected)
            {
                // Detaching here matters because StartSensor attaches the handler again when a
                // sensor is adopted. Without it, a sensor that reconnects would have each frame
                // handled twice.
                this.sensor.SkeletonFrameReady -= this.SensorSkeletonFrameReady;
                this.sensor = null;
            }
            else
            {
                return;
            }

            // With a newly adopted sensor this enables and starts it. With none it shows the error
            // grid and hides the home buttons.
            this.StartSensor();
            // The error state is cleared only when StartSensor kept the sensor.
            if (null != this.sensor)
            {
                this.ErrorGrid.Visibility = System.Windows.Visibility.Collapsed;
                this.HomeButtons.Visibility = System.Windows.Visibility.Visible;
                this.HomeButtons.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stops the sensor
        /// </summary>
        /// <param name="sender">Event is being called from</param>
        /// <param name="e">Event parameters</param>
        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (null != this.sensor)
            {
                // Stops the sensor when the window closes, if one is active.
                this.sensor.Stop();
            }
        }

        /// <summary>
        /// Event handler for Kinect sensor's SkeletonFrameReady event
        /// </summary>
        /// <param name="sender">Event is being called from</param>
        /// <param name="e">Event parameters</param>
        private void SensorSkeletonFrameReady(object sender, SkeletonFrameReadyEventArgs e)
        {
            // Defaults to an empty array, so a frame that cannot be opened still clears the
            // drawing to black and draws no bodies.
            Skeleton[] skeletons = new Skeleton[0];

            // OpenSkeletonFrame can return null when the frame is no longer available. The using
            // block disposes the frame once its data has been copied out.
            using (SkeletonFrame skeletonFrame = e.OpenSkeletonFrame())
            {
                if (skeletonFrame != null)
                {
                    skeletons = new Skeleton[skeletonFrame.SkeletonArrayLength];
                    skeletonFrame.CopySkeletonDataTo(skeletons);
                }
            }

            // Open replaces everything in the group, including any routine or partner skeletons
            // the playback timers have appended since the last frame.
            using (DrawingContext dc = this.drawingGroup.Open())
            {
                // The black background sets the full 640×480 extent before any body is drawn.
                dc.DrawRectangle(Brushes.Black, null, new Rect(0.0, 0.0, RenderWidth, RenderHeight));

                if (skeletons.Length != 0)
                {
                    foreach (Skeleton skel in skeletons)
                    {
                        if (skel.TrackingState == SkeletonTrackingState.Tracked)
                        {
                            // Tracked bodies are drawn only in freestyle and move mode. During
                            // routine and partner playback the image shows just the replayed
                            // skeletons and any position-only dots.
                            if (inFreestyle == true || inMove == true)
                            {
                                RenderClippedEdges(skel, dc);
                                DrawBonesAndJoints(skel, dc);
                            }
                        }
                        else if (skel.TrackingState == SkeletonTrackingState.PositionOnly)
                        {
                            // A body known only by its position gets a blue centre dot, radius 15,
                            // in every mode.
                            dc.DrawEllipse(
                                this.centerPointBrush,
                                null,
                                SkeletonPointToScreen(skel.Position),
                                BodyCenterThickness,
                                BodyCenterThickness);
                        }
                    }
                }

                // prevent drawing outside of our render area
                this.drawingGroup.ClipGeometry = new RectangleGeometry(new Rect(0.0, 0.0, RenderWidth, RenderHeight));
            }
        }        

        /// <summary>
        /// Draws a skeleton's bones and joints
        /// </summary>
        /// <param name="skeleton">skeleton to draw</param>
        /// <param name="drawingContext">drawing context to draw to</param>
        private void DrawBonesAndJoints(Skeleton skeleton, DrawingContext drawingContext)
        {
            // Render Torso
            this.DrawBone(skeleton, drawingContext, JointType.Head, JointType.ShoulderCenter);
            // The same 12 bones as the playback table. DrawBone skips a bone or picks its pen from
            // the tracking state of both ends.
            this.DrawBone(skeleton, drawingContext, JointType.ShoulderCenter, JointType.ShoulderLeft);
            this.DrawBone(skeleton, drawingContext, JointType.ShoulderCenter, JointType.ShoulderRight);
            this.DrawBone(skeleton, drawingContext, JointType.ShoulderCenter, JointType.HipCenter);
            this.DrawBone(skeleton, drawingContext, JointType.ShoulderLeft, JointType.ElbowLeft);
            this.DrawBone(skeleton, drawingContext, JointType.ElbowLeft, JointType.WristLeft);
            this.DrawBone(skeleton, drawingContext, JointType.ShoulderRight, JointType.ElbowRight);
            this.DrawBone(skeleton, drawingContext, JointType.ElbowRight, JointType.WristRight);
            this.DrawBone(skeleton, drawingContext, JointType.HipCenter, JointType.KneeLeft);
            this.DrawBone(skeleton, drawingContext, JointType.KneeLeft, JointType.AnkleLeft);
            this.DrawBone(skeleton, drawingContext, JointType.HipCenter, JointType.KneeRight);
            this.DrawBone(skeleton, drawingContext, JointType.KneeRight, JointType.AnkleRight);
            
            // Render Joints
            foreach (Joint joint in skeleton.Joints)
            {
                // Stays null for joints that are not tracked or are listed in excludedJoints, and
                // a null brush means no dot is drawn.
                Brush drawBrush = null;                

                //Remove these specific joints to render to screen, because they are not used in app
                if (joint.TrackingState == JointTrackingState.Tracked)
                {
                    // A tracked joint outside excludedJoints gets the green brush. The inferred
                    // branch below gives yellow under the same rule.
                    foreach (JointType j in this.excludedJoints)
                    {
                        if (!this.excludedJoints.Contains(joint.JointType))
                        {
                            drawBrush = trackedJointBrush;
                        }
                    }                    
                }
                else if (joint.TrackingState == JointTrackingState.Inferred)
                {
                    foreach (JointType j in this.excludedJoints)
                    {
                        if (!this.excludedJoints.Contains(joint.JointType))
                        {
                            drawBrush = this.inferredJointBrush;
                        }
                    }                    
                }

                if (drawBrush != null)
                {                    
                    drawingContext.DrawEllipse(drawBrush, null, this.SkeletonPointToScreen(joint.Position), JointThickness, JointThickness);
                }                

            }
            // Move-mode pose checks and sampling run after the body is drawn, once per tracked
            // skeleton in each frame.
            if (this.inMove)
            {
                this.InitializeMoveMaking(skeleton, drawingContext);
                
            }
            // Counts calls to this method, one per tracked skeleton in freestyle or move mode.
            this.frames++;
        }

        /// <summary>
        /// Saves one finished recording as a new numbered folder of 13 text files, one line per
        /// sample. It then replaces the live image with the confirmation grid.
        /// </summary>
        private void WritingJointsToFile(List<SkeletonPoint>[] skelPoints, DrawingContext drawingContext)
        {
            // A new move takes the next number after the current folder count. For example, with
            // folders 1–4 it is saved as 5. After a gap in the numbering that number can be taken,
            // and then the next free one is used.
            MoveCount = Directory.GetDirectories(Path.Combine(filePathShort, "SavedMoves")).Length;
            
            MoveCount++;
            string subFilePath = Path.Combine(filePathShort, "SavedMoves");
            // Example: folders 1, 2 and 4 give a count of 3, so 4 is tried first. It already
            // exists, and the loop moves on to 5.
            while (Directory.Exists(Path.Combine(subFilePath, MoveCount.ToString())))
            {
                MoveCount++;
            }
            string newPath = Path.Combine(subFilePath, MoveCount.ToString());
           
            // The move folder is created before any joint file is opened inside it.
            Directory.CreateDirectory(newPath);
            // Same name order as the loaders, so slot i means the same joint when the move is
            // written and when it is read.
            string[] fileNames = { "HipCenter.txt", "ShoulderCenter.txt","Head.txt", "ShoulderLeft.txt", "ElbowLeft.txt", "WristLeft.txt", "ShoulderRight.txt", "ElbowRight.txt", "WristRight.txt", "KneeLeft.txt", "AnkleLeft.txt", "KneeRight.txt", "AnkleRight.txt" };
            // Element i of skelPoints is written to fileNames[i], then emptied so the next move
            // starts with no samples. The caller fills allPoints in this same order.
            for (int i = 0; i < 13; i++)
            {
                // The folder is new, so each file is created here even though the writer is opened
                // in append mode.
                using (StreamWriter sw = new StreamWriter(Path.Combine(newPath, fileNames[i]), true))
                {
                    foreach (SkeletonPoint p in skelPoints[i])
                    {
                        // Formats X, Y and Z with the current culture, separated by spaces, plus a
                        // trailing space. The loaders read back the first three fields.
                        sw.WriteLine(p.X + " " + p.Y + " " + p.Z + " ");
                    }
                }
                skelPoints[i].Clear();
            }
            // Hides and disables the five target buttons. StartBtnClick shows them again for the
            // next move.
            LeftHandButton.Visibility = System.Windows.Visibility.Collapsed;
            LeftHandButton.IsEnabled = false;
            RightHandButton.Visibility = System.Windows.Visibility.Collapsed;
            RightHandButton.IsEnabled = false;
            RightFootButton.Visibility = System.Windows.Visibility.Collapsed;
            RightFootButton.IsEnabled = false;
            HeadButton.Visibility = System.Windows.Visibility.Collapsed;
            HeadButton.IsEnabled = false;
            LeftFootButton.Visibility = System.Windows.Visibility.Collapsed;
            LeftFootButton.IsEnabled = false;

            // The confirmation grid replaces the image, and ReturnBtnClick leaves it for the home
            // screen.
            this.BustMoveGrid.Visibility = Visibility.Visible;                
            this.BustMoveGrid.IsEnabled = true;
            this.ImageViewbox.Visibility = System.Windows.Visibility.Collapsed;
            return;
        }

        /// <summary>
        /// Runs the move-making state machine for one tracked skeleton per frame. It checks the
        /// five target boxes and counts consecutive frames in the pose, turning recording on or off
        /// on the 60th. While recording, it samples 13 joint positions on every third call.
        /// </summary>
        private void InitializeMoveMaking(Skeleton skeleton, DrawingContext drawingContext)
        {            
            Joint leftWrist = skeleton.Joints[JointType.WristLeft];
            Joint rightWrist = skeleton.Joints[JointType.WristRight];
            Joint hipCenter = skeleton.Joints[JointType.HipCenter];
            Joint leftKnee = skeleton.Joints[JointType.KneeLeft];
            Joint leftAnkle = skeleton.Joints[JointType.AnkleLeft];
            Joint rightKnee = skeleton.Joints[JointType.KneeRight];
            Joint rightAnkle = skeleton.Joints[JointType.AnkleRight];
            Joint head = skeleton.Joints[JointType.Head];
            Joint leftShoulder = skeleton.Joints[JointType.ShoulderLeft];
            Joint leftElbow = skeleton.Joints[JointType.ElbowLeft];
            Joint rightShoulder = skeleton.Joints[JointType.ShoulderRight];
            Joint rightElbow = skeleton.Joints[JointType.ElbowRight];
            Joint shoulderCenter = skeleton.Joints[JointType.ShoulderCenter];
            // All five checks run every frame with no short-circuit, because LockedInPlace also
            // sets each button's colour.
            this.leftWIn = this.LockedInPlace(leftWrist);
            this.rightWIn = this.LockedInPlace(rightWrist);
            this.headIn = this.LockedInPlace(head);
            this.leftFIn = this.LockedInPlace(leftAnkle);
            this.rightFIn = this.LockedInPlace(rightAnkle);

            if (this.leftWIn == true && this.rightWIn == true && this.headIn == true 
                && this.leftFIn == true && this.rightFIn == true)
            {
                // Counts consecutive frames in the pose. Any frame with a joint outside its box
                // resets the count in the else branch below, so 59 frames in and one out brings it
                // back to 0.
                activatedCount += 1;   
                // At 60 the counter starts over. Holding the pose for 120 frames in a row
                // therefore starts a recording and then saves it.
                if (activatedCount >= 60)
                {                    
                    activatedCount = 0;
                    // The first completion starts recording, and all five buttons turn lime to
                    // show that capture is on.
                    if (this.allIn != true)
                    {
                        this.allIn = true;
                        RightHandButton.Fill = Brushes.Lime;
                        RightHandButton.Opacity = 1;
                        LeftHandButton.Fill = Brushes.Lime;
                        LeftHandButton.Opacity = 1;
                        HeadButton.Fill = Brushes.Lime;
                        HeadButton.Opacity = 1;
                        LeftFootButton.Fill = Brushes.Lime;
                        LeftFootButton.Opacity = 1;
                        RightFootButton.Fill = Brushes.Lime;
                        RightFootButton.Opacity = 1;
                    }
                    else
                    {
                        // The second completion stops recording and saves. Clearing allIn first
                        // means the sampling block below adds nothing on this frame.
                        this.allIn = false;
                        // The slot order must match fileNames in WritingJointsToFile. The array
                        // holds the same list objects, so the Clear there empties these lists for
                        // the next recording.
                        allPoints[0] = hipCenterPoints;
                        allPoints[1] = shoulderCenterPoints;
                        allPoints[2] = headPoints;
                        allPoints[3] = leftShoulderPoints;
                        allPoints[4] = leftElbowPoints;
                        allPoints[5] = leftWristPoints;
                        allPoints[6] = rightShoulderPoints;
                        allPoints[7] = rightElbowPoints;
                        allPoints[8] = rightWristPoints;
                        allPoints[9] = leftKneePoints;
                        allPoints[10] = leftAnklePoints;
                        allPoints[11] = rightKneePoints;
                        allPoints[12] = rightAnklePoints;
                        WritingJointsToFile(allPoints, drawingContext);
                    }
                }          
            }
            else
            {
                // Leaving the pose on any frame restarts the 60-frame count.
                activatedCount = 0;
            }
            
            // frameCount is static and is not reset when recording starts, so the first sample
            // arrives within one to three calls. Each sample adds one entry to all 13 lists, which
            // keeps their lengths equal and lets getLineCount read the count from Head.txt alone.
            if (this.allIn)
            {
                frameCount += 1;
                if (frameCount == 3)
                {
                    hipCenterPoints.Add(hipCenter.Position);                    
                    shoulderCenterPoints.Add(shoulderCenter.Position);
                    
                    headPoints.Add(head.Position);

                    leftShoulderPoints.Add(leftShoulder.Position);
                    leftElbowPoints.Add(leftElbow.Position);
                    leftWristPoints.Add(leftWrist.Position);

                    rightShoulderPoints.Add(rightShoulder.Position);
                    rightElbowPoints.Add(rightElbow.Position);
                    rightWristPoints.Add(rightWrist.Position);

                    leftKneePoints.Add(leftKnee.Position);
                    leftAnklePoints.Add(leftAnkle.Position);
                    rightKneePoints.Add(rightKnee.Position);
                    rightAnklePoints.Add(rightAnkle.Position);
                    frameCount = 0;
                }
            }
        }

        //Called while in move mode
        private bool LockedInPlace(Joint joint)
        {
            // Returns true when the joint is strictly inside its fixed box in skeleton space, in
            // metres from the sensor, and greys its button. Otherwise it paints the button lime
            // while recording, or this idle colour before, and returns false. A new idle brush is
            // built on each call.
            Brush idleColor = new SolidColorBrush(Color.FromArgb(255, 52, 218, 185));
            if (joint.JointType == JointType.WristLeft)
            {
                // Left wrist box: X −0.45 to −0.15, Y −0.05 to 0.23, Z 1.9 to 2.5, all bounds
                // exclusive. For example, (−0.30, 0.10, 2.20) passes and X = −0.10 fails. All five
                // boxes share this Z band.
                if (joint.Position.X < -0.15 && joint.Position.X > -0.45 && joint.Position.Y < 0.23 && joint.Position.Y > -0.05 && joint.Position.Z < 2.5 && joint.Position.Z > 1.9)
                {
                    this.LeftHandButton.Fill = Brushes.LightGray;
                    this.LeftHandButton.Opacity = .5;
                    return true;
                }
                else
                {                    
                    if (allIn)
                    {
                        LeftHandButton.Fill = Brushes.Lime;
                        LeftHandButton.Opacity = 1;
                    }
                    else
                    {
                        LeftHandButton.Fill = idleColor;
                        LeftHandButton.Opacity = 1;
                    }
                    return false;

                }            
                
            }
            else if (joint.JointType == JointType.WristRight)
            {
                // Right wrist box: X 0.2 to 0.36, a narrower band than the left wrist's, with the
                // same Y and Z limits.
                if (joint.Position.X > 0.2 && joint.Position.X < 0.36 && joint.Position.Y < 0.23 && joint.Position.Y > -0.05 && joint.Position.Z < 2.5 && joint.Position.Z > 1.9)
                {
                    this.RightHandButton.Fill = Brushes.LightGray;
                    this.RightHandButton.Opacity = .5;
                    return true;
                }
                else
                {                    
                    if (allIn)
                    {
                        RightHandButton.Fill = Brushes.Lime;
                        RightHandButton.Opacity = 1;
                    }
                    else
                    {
                        RightHandButton.Fill = idleColor;
                        RightHandButton.Opacity = 1;
                    }

                    return false;
                }
            }
            else if (joint.JointType == JointType.Head)
            {
                // Head box: X between −0.06 and 0.06 and Y between 0.6 and 1.0, so the head must
                // be nearly centred on the sensor axis.
                if (joint.Position.X < 0.06 && joint.Position.X > -0.06 && joint.Position.Y < 1.0 && joint.Position.Y > 0.6 && joint.Position.Z < 2.5 && joint.Position.Z > 1.9)
                {
                    this.HeadButton.Fill = Brushes.LightGray;
                    this.HeadButton.Opacity = .5;
                    return true;
                }
                else
                {                    
                    if (allIn)
                    {
                        HeadButton.Fill = Brushes.Lime;
                        HeadButton.Opacity = 1;
                    }
                    else
                    {
                        HeadButton.Fill = idleColor;
                        HeadButton.Opacity = 1;
                    }
                    return false;
                }
            }
            else if (joint.JointType == JointType.AnkleLeft)
            {
                // Left ankle box: X −0.4 to −0.14, Y −0.73 to −0.52.
                if (joint.Position.X < -0.14 && joint.Position.X > -0.4 && joint.Position.Y < -0.52 && joint.Position.Y > -0.73 && joint.Position.Z < 2.5 && joint.Position.Z > 1.9)
                {
                    this.LeftFootButton.Fill = Brushes.LightGray;
                    this.LeftFootButton.Opacity = .5;
                    return true;
                }
                else
                {                    
                    if (allIn)
                    {
                        LeftFootButton.Fill = Brushes.Lime;
                        LeftFootButton.Opacity = 1;
                    }
                    else
                    {
                        LeftFootButton.Fill = idleColor;
                        LeftFootButton.Opacity = 1;
                    }
                    return false;
                }
            }
            else if (joint.JointType == JointType.AnkleRight)
            {
                // Right ankle box: X 0.07 to 0.25, with the same Y band as the left ankle.
                if (joint.Position.X < 0.25 && joint.Position.X > 0.07 && joint.Position.Y < -0.52 && joint.Position.Y > -0.73 && joint.Position.Z < 2.5 && joint.Position.Z > 1.9)
                {
                    this.RightFootButton.Fill = Brushes.LightGray;
                    this.RightFootButton.Opacity = .5;
                    return true;
                }
                else
                {                    
                    if (allIn)
                    {
                        RightFootButton.Fill = Brushes.Lime;
                        RightFootButton.Opacity = 1;
                    }
                    else
                    {
                        RightFootButton.Fill = idleColor;
                        RightFootButton.Opacity = 1;
                    }
                    return false;
                }
            }
            // Any other joint type never counts as in place and changes no button.
            return false;
        }

        /// <summary>
        /// Maps point examined in 3D skeleton point stream space to 2D screen space coords
        /// </summary>
        /// <param name="skelpoint">point to map to screen space</param>
        /// <returns>point in screen space</returns>
        private Point SkeletonPointToScreen(SkeletonPoint skelpoint)
        {
            // Convert point to depth space.  
            // We are not using depth directly, but we do want the points in our 640x480 output resolution.
            DepthImagePoint depthPoint = this.sensor.CoordinateMapper.MapSkeletonPointToDepthPoint(skelpoint, DepthImageFormat.Resolution640x480Fps30);
            // Depth coordinates at 640×480 match the drawing size set by RenderWidth and
            // RenderHeight, so the mapped pixel is used as it is.
            return new Point(depthPoint.X, depthPoint.Y);
        }

        /// <summary>
        /// Draws a bone line between two joints
        /// </summary>
        /// <param name="skeleton">skeleton to draw bones from</param>
        /// <param name="drawingContext">drawing context to draw to</param>
        /// <param name="jointType0">joint to start drawing from</param>
        /// <param name="jointType1">joint to end drawing at</param>
        private void DrawBone(Skeleton skeleton, DrawingContext drawingContext, JointType jointType0, JointType jointType1)
        {
            // Both ends are read from the same skeleton, so the bone reflects this frame's
            // tracking state only.
            Joint joint0 = skeleton.Joints[jointType0];
            Joint joint1 = skeleton.Joints[jointType1];

            // If we can't find either of these joints, exit
            if (joint0.TrackingState == JointTrackingState.NotTracked ||
                joint1.TrackingState == JointTrackingState.NotTracked)
            {
                return;
            }

            // Don't draw if both points are inferred... make sure at least one of those joints is tracked... 
            if (joint0.TrackingState == JointTrackingState.Inferred &&
                joint1.TrackingState == JointTrackingState.Inferred)
            {
                return;
            }

            // We assume all drawn bones are inferred unless BOTH joints are tracked
            Pen drawPen = this.inferredBonePen;
            // When both ends are tracked, move mode uses orange before recording and purple during
            // it, and freestyle uses red. A tracked shoulder with an inferred elbow keeps the thin
            // gray pen in every mode.
            if (joint0.TrackingState == JointTrackingState.Tracked && joint1.TrackingState == JointTrackingState.Tracked)
            {
                if (this.inMove == true)
                {
                    if (this.allIn == false) 
                    {
                        drawPen = this.allInPen;
                    }
                    else
                    {
                        drawPen = this.movePen;
                    }               
                }
                else if (this.inFreestyle == true)
                {
                    drawPen = this.freestylePen;
                }
            }

            // Both ends go through SkeletonPointToScreen, so the bone lines up with the joint dots
            // drawn for the same body.
            drawingContext.DrawLine(drawPen, this.SkeletonPointToScreen(joint0.Position), this.SkeletonPointToScreen(joint1.Position));
        }    
    }
}
