using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DataAccess.DataRows;
using DataAccess.TableAdapters;

/// <summary>
/// The program in a Folder with the stand-in player beside its database, started through the
/// initializeComponent that Graphics' constructor calls (the constructor's Application.Run is
/// left out); the test then acts on the form as a user does.
/// </summary>
public class Run : Folder
{
    public readonly Graphics Graphics = (Graphics)FormatterServices.GetUninitializedObject(typeof(Graphics));

    public Run()
    {
        File.Copy(System.IO.Path.Combine(Bin, "XfacePlayer.exe"), System.IO.Path.Combine(Path, "XfacePlayer.exe"));
    }

    public void Start()
    {
        typeof(Graphics).GetMethod("initializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Graphics, null);
    }

    public T Field<T>(string name)
    {
        return (T)typeof(Graphics).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Graphics);
    }

    public Form Form { get { return Field<Form>("_mainForm"); } }
    public Panel Input { get { return Field<Panel>("_manualInputPanel"); } }
    public TextBox Caption { get { return Field<TextBox>("_textBox"); } }

    /// <summary>The task lines the player received.</summary>
    public string[] Tasks { get { return File.ReadAllLines("XfacePlayer.log"); } }

    /// <summary>The speech of each script the player was sent, in order.</summary>
    public string[] Spoken
    {
        get { return Tasks.Select(t => Regex.Match(t, "UPLOAD_SCRIPT.*<speech>(.*)</speech>")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToArray(); }
    }

    public string[] Options
    {
        get { return Input.Controls.OfType<RadioButton>().Select(r => r.Text).ToArray(); }
    }

    public void Click(string button)
    {
        Input.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
    }

    public void Choose(string option)
    {
        Input.Controls.OfType<RadioButton>().Single(r => r.Text == option).Checked = true;
        Click("Submit");
    }

    public void Enter(string box, string text)
    {
        Input.Controls.OfType<TextBox>().Single(t => t.Name == box).Text = text;
        Click("Submit");
    }

    public MenuItem Menu(string menu, string item)
    {
        return Form.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == menu).MenuItems.Cast<MenuItem>().Single(m => m.Text == item);
    }

    /// <summary>The saved state as (INPROGRESS, RUN_STARTUP_SCRIPT, CURRENT_MESSAGE_ID).</summary>
    public static int[] State()
    {
        CurrentStateDataRow state = new CurrentStateTableAdapter().FillByAll();
        return new[] { state.InProgress, state.RunStartupScript, state.CurrentMessageID };
    }

    /// <summary>Saves the state with which the next start resumes at the message.</summary>
    public static void Resume(int messageID)
    {
        new CurrentStateTableAdapter().InsertCurrentState(1, 0, messageID);
    }

    public static Process[] Players()
    {
        return Process.GetProcessesByName("XfacePlayer");
    }

    public override void Dispose()
    {
        if (Form != null)
        {
            // formClosing would end the test process through closeForm's Environment.Exit.
            Form.FormClosing -= (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), Graphics, "formClosing");
            Form.Dispose();
            Application.DoEvents();
        }
        foreach (Process player in Players())
        {
            player.Kill();
            player.WaitForExit();
        }
        base.Dispose();
    }
}
