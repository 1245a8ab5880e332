using System.Diagnostics;
using System.IO;
using System.Threading;
using DataAccess.DataRows;
using DataAccess.TableAdapters;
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
        for (int i = 0; i < 100 && (!File.Exists("XfacePlayer.log") || File.ReadAllLines("XfacePlayer.log").Length < tasks); i++)
            Thread.Sleep(100);
        Xdotool("windowmove " + window + " 0 0");
        Xdotool("mousemove --window " + window + " 13 10 click 1");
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
            CurrentStateDataRow state = new CurrentStateTableAdapter().FillByAll();
            Assert.Equal(new[] { 1, 0, 3 }, new[] { state.InProgress, state.RunStartupScript, state.CurrentMessageID });

            File.Delete("XfacePlayer.log");
            new CurrentStateTableAdapter().InsertCurrentState(1, 0, 16);
            StartAndExit(2);
            state = new CurrentStateTableAdapter().FillByAll();
            Assert.Equal(new[] { 0, 0, 16 }, new[] { state.InProgress, state.RunStartupScript, state.CurrentMessageID });
        }
    }
}
