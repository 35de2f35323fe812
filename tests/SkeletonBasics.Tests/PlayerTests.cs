namespace Microsoft.Samples.Kinect.SkeletonBasics.Tests
{
    using System;
    using System.IO;
    using Xunit;

    /// <summary>
    /// Player writes its file into the current folder, so each test runs in a fresh one.
    /// </summary>
    public class PlayerTests : IDisposable
    {
        private readonly string previousFolder = Directory.GetCurrentDirectory();

        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public PlayerTests()
        {
            Directory.SetCurrentDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(this.previousFolder);
            Directory.Delete(this.folder, true);
        }

        private static Player SavedPlayer()
        {
            var player = new Player
            {
                name = "Ann",
                timestamp = new DateTime(2013, 3, 5, 14, 4, 10),
                leftShin = 0.41f,
                rightShin = 0.42f,
                leftThigh = 0.43f,
                rightThigh = 0.44f,
                hip = 0.25f,
                spine = 0.5f,
                shoulders = 0.36f,
                neck = 0.12f,
                leftBicep = 0.29f,
                rightBicep = 0.3f,
                leftForearm = 0.27f,
                rightForearm = 0.28f
            };
            player.outputToFile();
            return player;
        }

        [Fact]
        public void ReadingTheWrittenFileGivesBackEveryField()
        {
            Player saved = SavedPlayer();

            var loaded = new Player();
            loaded.readFromFile(Assert.Single(Directory.GetFiles(this.folder)));

            Assert.Equal(saved.timestamp, loaded.timestamp);
            Assert.Equal(
                new[] { saved.leftShin, saved.rightShin, saved.leftThigh, saved.rightThigh, saved.hip, saved.spine, saved.shoulders, saved.neck, saved.leftBicep, saved.rightBicep, saved.leftForearm, saved.rightForearm },
                new[] { loaded.leftShin, loaded.rightShin, loaded.leftThigh, loaded.rightThigh, loaded.hip, loaded.spine, loaded.shoulders, loaded.neck, loaded.leftBicep, loaded.rightBicep, loaded.leftForearm, loaded.rightForearm });
        }

        [Fact]
        public void UnparsableAndMissingLinesLeaveTheirFieldsAtDefaults()
        {
            Player saved = SavedPlayer();
            string file = Assert.Single(Directory.GetFiles(this.folder));
            string[] lines = File.ReadAllLines(file);
            // The timestamp and the right shin are unparsable, and the right forearm's line is missing.
            lines[0] = "not a date";
            lines[2] = "abc";
            File.WriteAllLines(file, lines[..^1]);

            // Fields that the file cannot give are reset, whatever the player held before.
            var loaded = new Player { timestamp = DateTime.Now, rightShin = 1, rightForearm = 1 };
            loaded.readFromFile(file);

            Assert.Equal(DateTime.MinValue, loaded.timestamp);
            Assert.Equal(
                new[] { saved.leftShin, 0, saved.leftThigh, saved.rightThigh, saved.hip, saved.spine, saved.shoulders, saved.neck, saved.leftBicep, saved.rightBicep, saved.leftForearm, 0 },
                new[] { loaded.leftShin, loaded.rightShin, loaded.leftThigh, loaded.rightThigh, loaded.hip, loaded.spine, loaded.shoulders, loaded.neck, loaded.leftBicep, loaded.rightBicep, loaded.leftForearm, loaded.rightForearm });
        }
    }
}
