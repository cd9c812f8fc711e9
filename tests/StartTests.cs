/*
 * Starts Example.dll as its own dotnet process on a fresh save folder, types commands into its
 * standard input, and checks what it prints. The "show" lines print the scene name, followed by
 * indented label and camera texts.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>The start itself: the example program reading typed lines.</summary>
public class StartTests
{
    [Fact]
    public void TypedLinesReachALevelWithTheCarInIt()
    {
        string save = Directory.CreateTempSubdirectory("start").FullName;
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "Example.dll " + save)
        {
            WorkingDirectory = System.AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        // Web requests go to a local port instead of leaving the machine.
        info.Environment["http_proxy"] = "http://127.0.0.1:9";
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write("wait 0.6\nshow\nclick Purchase\nclick Confirm\nclick Start\nclick Challenge\nclick Level_01\nwait 0.1\nshow\n");
            // Closing input ends the command list, so the program can finish and ReadToEnd
            // returns.
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Contains("scene Main", output);
            Assert.Contains("  CoinLabel \"65,000\"", output);
            Assert.Contains("  PurchasePrice \"10,000\"", output);
            Assert.Contains("scene T1_01", output);
            Assert.Contains("  LevelName \"LEVEL 01\"", output);
            Assert.Contains("  cam_name \"Cam_Chase\"", output);
        }
        Directory.Delete(save, true);
    }
}
