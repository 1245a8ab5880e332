/*
 * Drives the program's main form inside the test process: Run builds it in a temporary folder
 * beside the player program and the database, Start runs its setup, and the tests click buttons,
 * pick options, fill text boxes and use menu items as a user would. Results are read from the task
 * lines the player logs, from the saved current state and from the database tables. Run.Resume
 * stores a state that makes the next start open at a given message, so each test can begin partway
 * through the dialogue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DataAccess.DataRows;
using DataAccess.TableAdapters;
using Xunit;

public class GraphicsTests
{
    /// <summary>
    /// The four menu options in display order, joined with the same separator the asserts use on
    /// Run.Options.
    /// </summary>
    private const string Menu = "Enter a glucose reading|Enter today's steps|Change my physician's number|Goodbye";

    [Fact]
    public void FirstStartPlaysTheStartupScriptAfterEndingALeftoverPlayer()
    {
        using (Run run = new Run())
        {
            // A player already running before the start must be ended by the program, which the
            // wait below checks.
            Process leftover = Process.Start(new ProcessStartInfo("XfacePlayer.exe") { UseShellExecute = false });
            run.Start();
            Assert.True(leftover.WaitForExit(5000));

            // The first start uploads the intro script and then resumes playback, with task IDs
            // rising by one from 1000000.
            Assert.Equal(new[]
            {
                "<task name=\"UPLOAD_SCRIPT\" ownerId=\"1\" taskId=\"1000000\"><param><speech>Hello Pat, I am your health coach. I will help you keep track of your glucose and your steps.</speech></param><param>SMIL-Agent</param></task>",
                "<task name=\"RESUME_PLAYBACK\" ownerId=\"1\" taskId=\"1000001\"></task>",
            }, run.Tasks.Take(2));
            // Skip(1) drops the intro script, leaving the two greeting scripts; the caption shows
            // the latest one.
            Assert.Equal(new[] { "Welcome, Pat.", "Press Continue when you are ready." }, run.Spoken.Skip(1));
            Assert.Equal("Press Continue when you are ready.", run.Caption.Text);
            // After the first start the dialogue is in progress at message 2 and the startup
            // script is no longer due.
            Assert.Equal(new[] { 1, 0, 2 }, Run.State());
        }
    }

    [Fact]
    public void LaterStartsOpenAtTheGreetingOrResumeTheSavedMessage()
    {
        using (Run run = new Run())
        {
            // A saved state that is not in progress makes the start open at the greeting, not at
            // the saved message 16.
            new CurrentStateTableAdapter().InsertCurrentState(0, 0, 16);
            run.Start();
            Assert.Equal(new[] { "Welcome, Pat.", "Press Continue when you are ready." }, run.Spoken);
        }
        using (Run run = new Run())
        {
            // Resume marks the dialogue in progress, so this start goes straight to message 15 and
            // its input box.
            Run.Resume(15);
            run.Start();
            Assert.Equal(new[] { "Please enter your physician's phone number." }, run.Spoken);
            Assert.NotNull(run.Input.Controls["PHYSICIAN_NUMBER_INPUT"]);
        }
    }

    [Fact]
    public void ContinueShowsTheMenuAndGoodbyeEndsTheDialogue()
    {
        using (Run run = new Run())
        {
            run.Start();
            run.Click("Continue");
            Assert.Equal(Menu, string.Join("|", run.Options));
            // The count matches the one right after start, so Continue shows the menu without
            // sending a new script.
            Assert.Equal(3, run.Spoken.Length);

            run.Choose("Goodbye");
            Assert.Equal("Goodbye, Pat. See you tomorrow.", run.Spoken.Last());
            // Goodbye ends the dialogue: not in progress and left at message 16.
            Assert.Equal(new[] { 0, 0, 16 }, Run.State());
        }
    }

    [Fact]
    public void GlucoseReadingsAreStoredAndTheNewestFourChooseTheAnswer()
    {
        using (Run run = new Run())
        {
            GlucoseTableAdapter glucose = new GlucoseTableAdapter();
            glucose.InsertGlucose(80, "2026-12-01", "07:45");
            glucose.InsertGlucose(120, "2026-12-02", "08:00");
            glucose.InsertGlucose(130, "2026-12-03", "08:00");
            Run.Resume(9);
            run.Start();

            // Text that is not a number is cleared from the box and nothing is stored, as the
            // unchanged row count shows.
            run.Enter("GLUCOSE_NUMBER_INPUT", "high");
            Assert.Equal("", run.Input.Controls["GLUCOSE_NUMBER_INPUT"].Text);
            Assert.Equal(3, glucose.FillByAll().Rows.Count);

            // The reading's date and time come from the panel's date picker, not from the clock.
            run.Input.Controls.OfType<DateTimePicker>().Single().Value = new DateTime(2026, 12, 4, 9, 7, 0);
            run.Enter("GLUCOSE_NUMBER_INPUT", "140");
            GlucoseDataRow reading = glucose.FillByID(4);
            Assert.Equal(new object[] { 140, "2026-12-04", "09:07:00" }, new object[] { reading.GlucoseLevel, reading.Date, reading.Time });
            // The newest four readings are now 80, 120, 130 and 140, and the 80 taken at 07:45 is
            // the one reported as low.
            Assert.Equal("Some recent readings were low, at 07:45:00 . Please talk to your physician.", run.Spoken.Last());
            Assert.Equal(Menu, string.Join("|", run.Options));

            run.Choose("Enter a glucose reading");
            run.Enter("GLUCOSE_NUMBER_INPUT", "150");
            // With 150 stored the newest four are 120, 130, 140 and 150, so the 80 drops out and
            // the answer changes.
            Assert.Equal("Your recent readings look fine.", run.Spoken.Last());
            Assert.Equal(Menu, string.Join("|", run.Options));
        }
    }

    [Fact]
    public void StepCountsAreStoredAndTenThousandReachesTheGoal()
    {
        using (Run run = new Run())
        {
            Run.Resume(12);
            run.Start();
            Assert.Equal(new[] { "How many steps did you take today, Pat?" }, run.Spoken);

            // Non-numeric steps are cleared and not stored, so only the two numeric entries appear
            // in the table below.
            run.Enter("PEDOMETER_INPUT", "many");
            Assert.Equal("", run.Input.Controls["PEDOMETER_INPUT"].Text);
            run.Enter("PEDOMETER_INPUT", "10000");
            // 10000 meets the goal while 9999 falls one short, so reaching exactly the goal
            // counts.
            Assert.Equal("Well done, Pat, you reached your goal of 10000 steps.", run.Spoken.Last());

            run.Choose("Enter today's steps");
            run.Enter("PEDOMETER_INPUT", "9999");
            Assert.Equal("Keep going, Pat. Your goal is 10000 steps a day.", run.Spoken.Last());
            Assert.Equal(new[] { 10000, 9999 }, Folder.Rows<ExerciseDataRow>(new ExerciseTableAdapter().FillByAll()).Select(e => e.TotalSteps));
            Assert.Equal(Menu, string.Join("|", run.Options));
        }
    }

    [Fact]
    public void PhysiciansNumberIsSavedFromTheMenuAndFromTheDialogue()
    {
        using (Run run = new Run())
        {
            ConfigurationTableAdapter settings = new ConfigurationTableAdapter();
            Run.Resume(3);
            run.Start();

            run.Menu("Configuration", "Change Physician's #").PerformClick();
            Assert.Equal("Please enter your physician's phone number.", run.Spoken.Last());
            // An empty number is rejected: the stored value stays 555-0100 and the input box is
            // still shown.
            run.Enter("PHYSICIAN_NUMBER_INPUT", "");
            Assert.Equal("555-0100", settings.FillByKey("PHYSICIAN_NUMBER").Value);
            Assert.NotNull(run.Input.Controls["PHYSICIAN_NUMBER_INPUT"]);
            run.Enter("PHYSICIAN_NUMBER_INPUT", "555-0111");
            Assert.Equal("555-0111", settings.FillByKey("PHYSICIAN_NUMBER").Value);
            // Reached through the Configuration menu, saving the number leads back into the
            // dialogue and on to the menu options.
            Assert.Equal("Press Continue when you are ready.", run.Spoken.Last());
            Assert.Equal(Menu, string.Join("|", run.Options));

            run.Choose("Change my physician's number");
            int spoken = run.Spoken.Length;
            run.Enter("PHYSICIAN_NUMBER_INPUT", "555-0222");
            Assert.Equal("555-0222", settings.FillByKey("PHYSICIAN_NUMBER").Value);
            // Reached from the menu option, saving sends no new script and returns straight to the
            // menu.
            Assert.Equal(spoken, run.Spoken.Length);
            Assert.Equal(Menu, string.Join("|", run.Options));

            // The next message is read from MESSAGE_LINK while running, so pointing message 15's
            // link at message 3 makes the same save open the glucose input.
            Folder.Scalar("UPDATE MESSAGE_LINK SET CHILD = 3 WHERE PARENT = 15");
            run.Choose("Change my physician's number");
            run.Enter("PHYSICIAN_NUMBER_INPUT", "555-0333");
            Assert.Equal("555-0333", settings.FillByKey("PHYSICIAN_NUMBER").Value);
            Assert.NotNull(run.Input.Controls["GLUCOSE_NUMBER_INPUT"]);
        }
    }

    [Fact]
    public void ViewMenuTogglesCaptionsAndInputAndTheIntroScriptReplays()
    {
        using (Run run = new Run())
        {
            Run.Resume(2);
            run.Start();
            MenuItem captions = run.Menu("View", "Hide Captions");
            captions.PerformClick();
            // Each click flips both the item's text and the caption box's visibility.
            Assert.Equal(new object[] { "Show Captions", false }, new object[] { captions.Text, run.Caption.Visible });
            captions.PerformClick();
            Assert.Equal(new object[] { "Hide Captions", true }, new object[] { captions.Text, run.Caption.Visible });

            MenuItem input = run.Menu("View", "Hide Input");
            input.PerformClick();
            // Hiding input hides the panel and its first control as well, and showing again
            // restores both.
            Assert.Equal(new object[] { "Show Input", false, false }, new object[] { input.Text, run.Input.Visible, run.Input.Controls[0].Visible });
            input.PerformClick();
            Assert.Equal(new object[] { "Hide Input", true, true }, new object[] { input.Text, run.Input.Visible, run.Input.Controls[0].Visible });

            List<string> shown = new List<string>();
            // Records each caption change, so the text shown can be compared with the scripts
            // sent.
            run.Caption.TextChanged += (sender, e) => shown.Add(run.Caption.Text);
            run.Menu("Configuration", "Play Intro Script").PerformClick();
            // The intro item replays the intro script and then the two greeting lines after the
            // two scripts sent earlier, and each appears as a caption in the same order.
            Assert.Equal(new[] { "Hello Pat, I am your health coach. I will help you keep track of your glucose and your steps.", "Welcome, Pat.", "Press Continue when you are ready." }, run.Spoken.Skip(2));
            Assert.Equal(run.Spoken.Skip(2), shown);
            run.Click("Continue");
            Assert.Equal(Menu, string.Join("|", run.Options));
        }
    }
}
