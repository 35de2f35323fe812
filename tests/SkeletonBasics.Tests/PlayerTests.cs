/*
 * Checks that a Player survives a trip through its file: each test first has outputToFile write a
 * player into a fresh temporary folder that the constructor makes current, then reads that one
 * file back with readFromFile. The first test compares the timestamp and all twelve lengths after
 * a plain round trip. The second breaks two lines and drops the last one, then expects
 * readFromFile to set exactly those fields back to their defaults.
 */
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
        /// <summary>
        /// Field initializers run before the constructor body, so this still holds the folder that
        /// was current before the test moved into the temporary one, and Dispose can go back to it.
        /// </summary>
        private readonly string previousFolder = Directory.GetCurrentDirectory();

        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public PlayerTests()
        {
            Directory.SetCurrentDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(this.previousFolder);
            // The test first moves back out of the temporary folder in the line above, so the
            // folder deleted here is no longer the process's current directory.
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

        private static float[] Lengths(Player player)
        {
            return new[] { player.leftShin, player.rightShin, player.leftThigh, player.rightThigh, player.hip, player.spine, player.shoulders, player.neck, player.leftBicep, player.rightBicep, player.leftForearm, player.rightForearm };
        }

        [Fact]
        public void ReadingTheWrittenFileGivesBackEveryField()
        {
            Player saved = SavedPlayer();

            var loaded = new Player();
            // Assert.Single checks that outputToFile wrote exactly one file into the empty folder,
            // and it also returns that file's path.
            loaded.readFromFile(Assert.Single(Directory.GetFiles(this.folder)));

            Assert.Equal(saved.timestamp, loaded.timestamp);
            Assert.Equal(Lengths(saved), Lengths(loaded));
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
            // The range ..^1 keeps every line but the last, so the file now has one line fewer
            // than outputToFile wrote.
            File.WriteAllLines(file, lines[..^1]);

            // Fields that the file cannot give are reset, whatever the player held before.
            var loaded = new Player { timestamp = DateTime.Now, rightShin = 1, rightForearm = 1 };
            loaded.readFromFile(file);

            float[] expected = Lengths(saved);
            // The indices follow the order in Lengths. Index 1 is rightShin, whose line became
            // "abc". Index 11 is rightForearm, whose line was dropped.
            expected[1] = 0;
            expected[11] = 0;
            Assert.Equal(DateTime.MinValue, loaded.timestamp);
            Assert.Equal(expected, Lengths(loaded));
        }
    }
}
