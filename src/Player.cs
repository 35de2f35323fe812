/*
 * Saves and loads one body's twelve segment lengths, plus a timestamp and a name, as a plain text
 * file. The file has one value per line: the timestamp first, then the twelve floats. Lines are
 * matched only by position, so outputToFile and readFromFile must keep the same field order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Kinect;
using System.IO;


namespace Microsoft.Samples.Kinect.SkeletonBasics
{
    public class Player
    {
        public DateTime timestamp;
        public float leftShin;
        public float rightShin;
        public float leftThigh;
        public float rightThigh;
        public float hip;
        public float spine;
        public float shoulders;
        public float neck;
        public float leftBicep;
        public float rightBicep;
        public float leftForearm;
        public float rightForearm;
        public string name = "";

        public Player(){

        }
        //Outputs current player data to a file.
        public void outputToFile()
        {
            string time = timestamp.ToString();
            // The name is the player name plus the timestamp text, with slashes turned into
            // underscores and colons into dots (a time of 1:05:09 becomes 1.05.09), and no
            // extension.
            string filename = name + "_" + time.Replace("/", "_").Replace(":", ".");
            if (File.Exists(filename))
                File.Delete(filename);

            StreamWriter writer = new StreamWriter(filename);


            // The timestamp is written in the current culture's format, and readFromFile parses it
            // with that culture, so a file read under another culture may not parse.
            writer.WriteLine(time);
            writer.WriteLine( leftShin);
            writer.WriteLine(rightShin);
            writer.WriteLine(leftThigh);
            writer.WriteLine(rightThigh);
            writer.WriteLine(hip);
            writer.WriteLine(spine);
            writer.WriteLine(shoulders);
            writer.WriteLine(neck);
            writer.WriteLine(leftBicep);
            writer.WriteLine(rightBicep);
            writer.WriteLine(leftForearm);
            writer.WriteLine(rightForearm);

            // Closing flushes the buffered lines to disk.
            writer.Close();

        }

        
        //Takes in a filename and reads it into the
        //current player object.
        public void readFromFile(string filename)
        {
            StreamReader reader = new StreamReader(filename);

            // A line that fails to parse leaves its field at the default (DateTime.MinValue or 0)
            // and does not throw. A short file gives null lines, which also fail, so every later
            // field becomes zero.
            DateTime.TryParse(reader.ReadLine(), out timestamp);
            float.TryParse(reader.ReadLine(), out leftShin);
            float.TryParse(reader.ReadLine(), out rightShin);
            float.TryParse(reader.ReadLine(), out leftThigh);
            float.TryParse(reader.ReadLine(), out rightThigh);
            float.TryParse(reader.ReadLine(), out hip);
            float.TryParse(reader.ReadLine(), out spine);
            float.TryParse(reader.ReadLine(), out shoulders);
            float.TryParse(reader.ReadLine(), out neck);
            float.TryParse(reader.ReadLine(), out leftBicep);
            float.TryParse(reader.ReadLine(), out rightBicep);
            float.TryParse(reader.ReadLine(), out leftForearm);
            float.TryParse(reader.ReadLine(), out rightForearm);

            reader.Close();

        }

    }
}
