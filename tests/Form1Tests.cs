/*
 * Each case runs the built program under mono in a new temporary folder, where the stub reader
 * finds its card as a file named after the port. It then compares the trimmed output. The cases
 * pair argument 3 with a file named COM3, and no argument with COM8.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace rfidtype2.Tests
{
    public class Form1Tests
    {
        // Bytes 0 to 1023 of a card's memory, byte n holding n: block 1 and page 4 both start at byte 16.
        private static readonly string Memory = string.Concat(Enumerable.Range(0, 1024).Select(n => ((byte)n).ToString("X2")));

        // A Classic 1K card: key A of sector 0 in block 3.
        private static string Classic(string uid, string keyA) =>
            $"{uid}\n0400\n08\n{Memory.Substring(0, 96)}\n{keyA}{Memory.Substring(108)}\n";

        // Runs rfidtype2.exe as its user does, in a fresh folder that holds the reader's card file, and returns what it printed.
        private static string Run(string port, string card, string argument = "")
        {
            // A random folder per run keeps one case's card file from being seen by another.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            if (card != null)
                File.WriteAllText(Path.Combine(folder, port), card);
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rfidtype2.exe");
            // Standard output can only be redirected when UseShellExecute is off.
            var start = new ProcessStartInfo("mono", $"\"{program}\" {argument}") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps a full pipe from blocking the child
                // forever.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Every case, even one with no port file or no card, must end with exit code 0.
                Assert.Equal(0, process.ExitCode);
                return output.Trim();
            }
        }

        [Theory]
        [InlineData("A1B2C3D4")]
        [InlineData("04A1B2C3D4E5F6")]
        public void ClassicCardOnTheGivenPortPrintsBlock1(string uid)
        {
            // Block 1 is bytes 16 to 31, which are hex characters 32 to 63 (101112…1F), and both
            // the 4-byte and the 7-byte UID must give it.
            Assert.Equal("Memory Data," + Memory.Substring(32, 32), Run("COM3", Classic(uid, "FFFFFFFFFFFF"), "3"));
        }

        [Fact]
        public void UltralightCardOnTheDefaultPortPrintsPage4()
        {
            // Page 4 is bytes 16 to 19, which are hex characters 32 to 39 (10111213). The card
            // file holds 64 bytes, so the page is in range.
            Assert.Equal("Memory Data," + Memory.Substring(32, 8), Run("COM8", "04A1B2C3D4E5F6\n4400\n00\n" + Memory.Substring(0, 128)));
        }

        [Fact]
        public void NoMemoryDataWithoutThePortACardOrKeyA()
        {
            // These cases are no file, an empty file, and a key A other than FFFFFFFFFFFF, the key
            // the block 1 test stores.
            Assert.DoesNotContain("Memory Data", Run("COM3", null, "3"));
            Assert.DoesNotContain("Memory Data", Run("COM3", "", "3"));
            Assert.DoesNotContain("Memory Data", Run("COM3", Classic("A1B2C3D4", "A0A1A2A3A4A5"), "3"));
        }
    }
}
