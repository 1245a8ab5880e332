/*
 * Runs the built program under mono as a real desktop window and drives it with xdotool to check
 * what File, Exit saves as the current state. The player log's line count tells when startup has
 * sent its tasks, and only then is the menu clicked.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

public class ExitTests
{
    private static string Xdotool(string arguments)
    {
        Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true });
        string output = xdotool.StandardOutput.ReadLine();
        Assert.True(xdotool.WaitForExit(10000));
        return output;
    }

    /// <summary>Starts the program as a child process, waits for its player tasks, then clicks File, Exit.</summary>
    private static void StartAndExit(int tasks)
    {
        Process program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Folder.Bin, "TalkingHead.exe") + "\"") { UseShellExecute = false });
        string window = Xdotool("search --sync --onlyvisible --name \"^Talking Head$\"");
        // Polls up to 100 times at 100 ms, about ten seconds, until the log has the expected task
        // lines; on timeout the loop just ends.
        for (int i = 0; i < 100 && (!File.Exists("XfacePlayer.log") || File.ReadAllLines("XfacePlayer.log").Length < tasks); i++)
            Thread.Sleep(100);
        // Moving the window to the screen corner keeps the window-relative click points on the
        // menu bar and its drop-down.
        Xdotool("windowmove " + window + " 0 0");
        Xdotool("mousemove --window " + window + " 13 10 click 1");
        // The pause lets the opened menu appear before the second click.
        Thread.Sleep(500);
        Xdotool("mousemove --window " + window + " 27 30 click 1");
        Assert.True(program.WaitForExit(10000));
        Assert.Empty(Run.Players());
    }

    [Fact]
    public void FileExitSavesTheCurrentMessageUnlessTheDialogueEnded()
    {
        using (new Run())
        {
            StartAndExit(6);
            Assert.Equal(new[] { 1, 0, 3 }, Run.State());

            // Deleting the log makes the next start's task lines count from zero.
            File.Delete("XfacePlayer.log");
            Run.Resume(16);
            StartAndExit(2);
            // Exiting after the dialogue ended at message 16 saves it as not in progress.
            Assert.Equal(new[] { 0, 0, 16 }, Run.State());
        }
    }
}
