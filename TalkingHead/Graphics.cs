/*
 * Runs a Windows Forms window that embeds a separately started XfacePlayer process and drives a
 * scripted conversation from database tables. Startup builds the form, kills any running
 * XfacePlayer processes and starts a new one docked into the head panel, connects a ServerClient,
 * and then lets checkState pick the first message. Each message links to a child group whose Entry
 * code decides what loadNextScene does: speak and move on, show a Continue button, collect a
 * glucose reading, a pedometer count or a physician number, offer radio choices, or end. Input
 * handlers store what was entered, set _currentMessage and call loadNextScene again. Each call to
 * loadNextScene or loadContinuedMessage writes _currentMessage to the current-state table, so a
 * later run resumes from there through loadContinuedMessage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using DataAccess;
using DataAccess.DataRows;
using DataAccess.DataTables;
using DataAccess.TableAdapters;

using System.Windows.Forms;

using System.Diagnostics;

/// <summary>
/// The constructor both builds the UI and runs the message loop, so constructing one blocks until
/// the application exits.
/// </summary>
public class Graphics
{
    /// <summary>
    /// Used only as the form's minimum size; panel and caption sizes are derived from the form's
    /// size at the moment each is created.
    /// </summary>
    private const int WIDTH = 600;
    private const int HEIGHT = 600;
    /// <summary>
    /// Set once an Entry 5 ending message is shown; closeForm then skips saving a resume point.
    /// </summary>
    private bool _endOfProgram;
    /// <summary>
    /// Holds the state row read at startup; its RunStartupScript and InProgress values choose
    /// between intro, fresh start and resume in checkState.
    /// </summary>
    private CurrentStateDataRow _currentState;
    private Form _mainForm;
    /// <summary>
    /// The text of this item and of _textBoxMI doubles as its toggle state: menuItemClicked
    /// compares it with the "Show ..." wording.
    /// </summary>
    private MenuItem _inputMI;
    private MenuItem _textBoxMI;
    /// <summary>
    /// The message whose outgoing link decides the next scene; its ID is also what gets saved as
    /// the resume point.
    /// </summary>
    private MessageDataRow _currentMessage;
    private Panel _manualInputPanel;
    private Panel _headPanel;
    /// <summary>
    /// Used by makeHeadTalk to hand scripts to the player; it is opened in initializeComponent and
    /// closed in closeForm.
    /// </summary>
    private ServerClient _client;
    /// <summary>
    /// Filled from the PATIENT_NAME configuration value in checkState and substituted for (PATIENT)
    /// placeholders in captions and scripts.
    /// </summary>
    private string _patientName = "";

    private TextBox _textBox;
    private Process _process;

    /// <summary>
    /// SetParent and MoveWindow let the player's top-level window live inside _headPanel and follow
    /// its size.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

    [DllImport("user32.dll")]
    private static extern bool MoveWindow(IntPtr hwnd, int x, int y, int cx, int cy, bool repaint);

    /// <summary>
    /// Used to keep a caret from showing in the read-only caption box when it gains focus.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern bool HideCaret(IntPtr hWnd);


    /// <summary>
    /// The form is shown and the first message spoken inside initializeComponent, before
    /// Application.Run starts the message loop; closing goes through closeForm, which ends the
    /// process itself.
    /// </summary>
    public Graphics()
    {
        initializeComponent();
        Application.Run(_mainForm);
    }

    /// <summary>
    /// Order matters: startXfacePlayer reparents into _headPanel.Handle, so the panels must exist
    /// first, and _client must be created before checkState makes the head talk.
    /// </summary>
    private void initializeComponent()
    {
        createMainForm();
        createPanels();
        createTextBox();
        createMenusAndAddComponentsToForm();
        killOtherXfaceProcesses();
        startXfacePlayer();

        _client = new ServerClient();
        // WaitForInputIdle may return before the player listens (it does under Mono), so connect is retried for about 5 s.
        for (int i = 0; i < 50 && !_client.connect(); i++)
            System.Threading.Thread.Sleep(100);
        // If connect never succeeds, the loop simply stops after 50 tries and checkState still
        // runs.
        checkState();
    }
    
    private void createMainForm()
    {
        _mainForm = new Form();
        _mainForm.BackColor = Color.White;
        _mainForm.Text = "Talking Head";
        // Setting MinimumSize also enlarges the form to at least 600 by 600, and createPanels and
        // createTextBox read that size.
        _mainForm.MinimumSize = new Size(WIDTH, HEIGHT);
        _mainForm.StartPosition = FormStartPosition.CenterScreen;
        // Routes every close request, including the title-bar close box, through formClosing.
        _mainForm.FormClosing += new FormClosingEventHandler(formClosing);
    }

    private void createPanels()
    {
        _manualInputPanel = new Panel();
        // On a 600 by 600 form this starts at 180 by 480; right docking then keeps the width and
        // stretches the height to the space beside the caption box.
        _manualInputPanel.Size = new Size((int) (_mainForm.Width * .30), (int) (_mainForm.Height * .8));
        _manualInputPanel.BackColor = Color.White;
        _manualInputPanel.BorderStyle = BorderStyle.Fixed3D;
        _manualInputPanel.Dock = DockStyle.Right;

        _headPanel = new Panel();
        _headPanel.Size = new Size((int) (_mainForm.Width * .8), (int) (_mainForm.Height * .8));
        _headPanel.BackColor = Color.White;
        _headPanel.BorderStyle = BorderStyle.Fixed3D;
        // Fill docking makes the size set above only a starting value; the real size is whatever
        // the other docked controls leave.
        _headPanel.Dock = DockStyle.Fill;
        // Fires whenever the panel changes size, so the embedded player window can be resized to
        // match.
        _headPanel.SizeChanged += new EventHandler(headPanelSizeChanged);
    }

    private void createTextBox()
    {
        _textBox = new TextBox();
        // Docked to the bottom, so only the 20 % height is kept and the width follows the form.
        _textBox.Size = new Size(_mainForm.Width, (int) (_mainForm.Height * .2));
        _textBox.Font = new Font("Times New Roman", 20);
        _textBox.ReadOnly = true;
        _textBox.BackColor = Color.White;
        _textBox.BorderStyle = BorderStyle.Fixed3D;
        _textBox.ForeColor = Color.Black;
        _textBox.Multiline = true;
        _textBox.ScrollBars = ScrollBars.Vertical;
        _textBox.Dock = DockStyle.Bottom;
        _textBox.GotFocus += new EventHandler(textBoxGetsFocus);
    }
    
    private void createMenusAndAddComponentsToForm()
    {
        // Exit and the two Configuration items carry Name values that menuItemClicked matches; the
        // two View items have none and are matched by reference instead.
        MenuItem exitMI = new MenuItem("Exit");
        exitMI.Name = "EXITMI";
        exitMI.Click += new EventHandler(menuItemClicked);
        MenuItem fileMI = new MenuItem("File");
        fileMI.MenuItems.AddRange(new[] {exitMI});

        _textBoxMI = new MenuItem("Hide Captions");
        _textBoxMI.Click += new EventHandler(menuItemClicked);

        _inputMI = new MenuItem("Hide Input");
        _inputMI.Click += new EventHandler(menuItemClicked);
        MenuItem viewMI = new MenuItem("View");
        viewMI.MenuItems.AddRange(new[] {_inputMI, _textBoxMI});
        
        MenuItem introScriptMI = new MenuItem("Play Intro Script");
        introScriptMI.Name = "INTROSCRIPTMI";
        introScriptMI.Click += new EventHandler(menuItemClicked);
        MenuItem physicianNumberMI = new MenuItem("Change Physician's #");
        physicianNumberMI.Name = "PHYSICIANNUMBERMI";
        physicianNumberMI.Click += new EventHandler(menuItemClicked);
        MenuItem configMI = new MenuItem("Configuration");
        configMI.MenuItems.AddRange(new[] {introScriptMI, physicianNumberMI});
        
        MainMenu mainMenu = new MainMenu();
        mainMenu.MenuItems.AddRange(new[] {fileMI, viewMI, configMI});
        _mainForm.Menu = mainMenu;
        
        // Docked controls lay out in reverse order of addition, so the caption box added last
        // spans the whole bottom, the input panel takes the right edge above it, and the head
        // panel added first fills what remains.
        _mainForm.Controls.Add(_headPanel);
        _mainForm.Controls.Add(_manualInputPanel);
        _mainForm.Controls.Add(_textBox);
        // Showing the form here puts the head panel on screen before the player window is parented
        // into it.
        _mainForm.Show();
    }
    
    private void killOtherXfaceProcesses()
    {
        // Every running process named XfacePlayer is killed, so the only one left is the instance
        // started next and embedded here.
        foreach (Process p in Process.GetProcesses())
        {
            if (p.ProcessName.CompareTo("XfacePlayer") == 0)
            {
                p.Kill();
            }
        }
    }
    
    private void startXfacePlayer()
    {
        _process= Process.Start("XfacePlayer.exe");

        // Waiting for input idle gives the player time to create its main window, whose handle
        // SetParent needs.
        _process.WaitForInputIdle();
        // Reparents the player's window into the head panel, so it moves and hides with this form.
        SetParent(_process.MainWindowHandle, _headPanel.Handle);
        _process.WaitForInputIdle();
        // Fills the panel at its current size; headPanelSizeChanged repeats this on each later
        // resize.
        MoveWindow(_process.MainWindowHandle, 0, 0, _headPanel.Width, _headPanel.Height, true);
        _process.WaitForInputIdle();
    }

    private void formClosing(Object sender, FormClosingEventArgs eventArgs)
    {
        // The close is cancelled because closeForm ends the whole process with Environment.Exit
        // after saving state and stopping the player.
        eventArgs.Cancel = true;
        closeForm();
    }

    /*****************
     *   CLOSE FORM
     * ..makes sure that we know where the events took place in case the user didn't finish a certain thing -- this makes
     * sure they won't have to start from scratch
     *****************/
    private void closeForm()
    {
        // Once an ending message has been reached, no resume point is saved, so the ending state
        // already written by the Entry 5 branch is kept.
        if (!_endOfProgram)
        {
            CurrentStateTableAdapter currentStateTA = new CurrentStateTableAdapter();
            // Stores the message last shown; checkState reads it back through CurrentMessageID on
            // the next start.
            currentStateTA.InsertCurrentState(1, 0, _currentMessage.ID);
        }

        _client.close();
        // The player is asked to close its window first and is then killed either way.
        _process.CloseMainWindow();
        _process.Kill();
        System.Environment.Exit(0);
    }

    /// <summary>
    /// The delegate lets makeHeadTalk be passed to Control.Invoke; every call in this class comes
    /// from the UI thread, where Invoke runs it synchronously.
    /// </summary>
    public delegate void makeHeadTalkDelegate(String script);
    public void makeHeadTalk(string script)
    {
        _client.sendScript(script);
        _client.resumePlayBack();
    }

    private void checkState()
    {
        // Any exception while reading configuration, state or messages kills the player and exits
        // without showing an error.
        try
        {
            ConfigurationTableAdapter configureTA = new ConfigurationTableAdapter();
            _patientName = configureTA.FillByKey("PATIENT_NAME").Value;

            CurrentStateTableAdapter currentStateTA = new CurrentStateTableAdapter();
            _currentState = currentStateTA.FillByAll();

            GroupControlTableAdapter groupControlTA = new GroupControlTableAdapter();


            /**************
             *   START-UP SCRIPT
             * ...hasn't been runned yet, runs it
             **************/
            if (_currentState.RunStartupScript == 1)
            {
                // Takes the first group whose Entry is 10 and speaks a random message from it;
                // playIntroScript uses the same group but always its first message.
                GroupControlDataRow groupControl = groupControlTA.FillByEntry(10)[0];

                MessageTableAdapter messageTA = new MessageTableAdapter();
                MessageDataTable messages = messageTA.FillByGroupID(groupControl.ID);
                // Random.Next(count) yields 0 to count-1, for example 0, 1 or 2 for three
                // messages, so each message of the group can be chosen.
                int rand = new Random().Next(messages.Rows.Count);
                _currentMessage = messages[rand];

                _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
                // Refresh paints the new caption before Invoke hands the script to the player.
                _mainForm.Refresh();
                _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
                // loadNextScene follows this message's link to the next group.
                loadNextScene();
            }
            /*****************
             *   START MENU
             * ...initial start menu
             ****************/
            else if (_currentState.InProgress == 0)
            {
                // With no run in progress, the conversation starts from the group whose ID is 1.
                GroupControlDataRow groupControl = groupControlTA.FillByID(1);

                MessageTableAdapter messageTA = new MessageTableAdapter();
                MessageDataTable messages = messageTA.FillByGroupID(groupControl.ID);
                int rand = new Random().Next(messages.Rows.Count);
                _currentMessage = messages[rand];

                _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
                _mainForm.Refresh();
                _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
                loadNextScene();
            }
            /*****************
             *   IN PROGRESS
             * ..last message that was being outputted
             ****************/
            else
            {
                MessageTableAdapter messageTA = new MessageTableAdapter();
                // Resumes the saved message; loadContinuedMessage decides from that message's own
                // group what to show.
                _currentMessage = messageTA.FillByID(_currentState.CurrentMessageID);
                loadContinuedMessage();
            }
        }
        catch
        {
            _process.Kill();
            System.Environment.Exit(0);
        }
    }

    /// <summary>
    /// Disposes the input panel's controls, which also takes each one out of the panel, so a scene
    /// change leaves no window handles behind.
    /// </summary>
    private void disposeInputControls()
    {
        while (_manualInputPanel.Controls.Count > 0)
            _manualInputPanel.Controls[0].Dispose();
    }

    /// <summary>
    /// Advances from _currentMessage: its link gives the child group, and that group's Entry code
    /// picks one of the branches below. Entry 0 speaks a random message and recurses, so
    /// consecutive Entry 0 groups play back to back until a group needs input or the program ends.
    /// </summary>
    public void loadNextScene()
    {
        // Clears the previous scene's inputs first, so each branch builds on an empty panel.
        disposeInputControls();
        MessageLinkTableAdapter messageLinkTA = new MessageLinkTableAdapter();
        MessageLinkDataRow messageLink = messageLinkTA.FillByParent(_currentMessage.ID);

        GroupControlTableAdapter groupControlTA = new GroupControlTableAdapter();
        GroupControlDataRow groupControl = groupControlTA.FillByID(messageLink.Child);

        MessageTableAdapter messageTA = new MessageTableAdapter();
        MessageDataTable messages = messageTA.FillByGroupID(groupControl.ID);

        CurrentStateTableAdapter currentStateTA = new CurrentStateTableAdapter();
        // Saves the message being left as the resume point; after a restart loadContinuedMessage
        // replays that message's scene.
        currentStateTA.InsertCurrentState(1, 0, _currentMessage.ID);

        //No user Input required, load random message in next grouping
        if (groupControl.Entry == 0)
        {
            int rand = new Random().Next(messages.Rows.Count);
            _currentMessage = messages[rand];
            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
            _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
            // Recursion continues until a group needs input or ends the program.
            loadNextScene();
        }
        //Load continue button
        else if (groupControl.Entry == 1)
        {
            int rand = new Random().Next(messages.Rows.Count);
            _currentMessage = messages[rand];
            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
                _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
            // The button's name carries this message's ID, which continueButtonEvent uses to
            // advance.
            addContinueButton();
        }
        //Load Glucose Stuff
        else if (groupControl.Entry == 2)
        {
            // The glucose group supplies its prompts as panel text, so no message is spoken here.
            setupGlucoseReading(messages);
        }
        //Load Physical activity stuff
        else if (groupControl.Entry == 3)
        {
            int rand = new Random().Next(messages.Rows.Count);
            _currentMessage = messages[rand];
            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
            _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
            setupPedometerReading();
        }
        //Load Radio Buttons
        else if (groupControl.Entry == 4)
        {
            addUserResponse(messages);
        }
        //Load ending statement
        else if (groupControl.Entry == 5)
        {
            int rand = new Random().Next(messages.Rows.Count);
            _currentMessage = messages[rand];

            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
            _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
            // Marks the run as finished so closeForm will not overwrite the state row written
            // next.
            _endOfProgram = true;

            currentStateTA.InsertCurrentState(0, 0, _currentMessage.ID);
            Console.WriteLine("ENDING ANIMATION WILL PLAY HERE");
        }
        //Ask for physicians number
        else if (groupControl.Entry == 11)
        {
            int rand = new Random().Next(messages.Rows.Count);
            _currentMessage = messages[rand];
            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
            _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
            // CURRENT makes the submit handler continue straight from _currentMessage without
            // replaying the saved message.
            setupPhysiciansNumber("CURRENT");
        }
    }

    /// <summary>
    /// Replays the scene of _currentMessage itself, using the group it belongs to rather than a
    /// linked group. It serves both resuming at startup and the pedometer handler, which sets
    /// _currentMessage before calling.
    /// </summary>
    public void loadContinuedMessage()
    {
        disposeInputControls();
        GroupControlTableAdapter groupControlTA = new GroupControlTableAdapter();
        GroupControlDataRow groupControl = groupControlTA.FillByID(_currentMessage.GroupID);

        CurrentStateTableAdapter currentStateTA = new CurrentStateTableAdapter();
        // Re-saves the same message, so closing at this point resumes it again.
        currentStateTA.InsertCurrentState(1, 0, _currentMessage.ID);

        // These Entry values speak the message and go straight on through its link; 8 and 9 are
        // the groups the pedometer handler picks from.
        if (groupControl.Entry == 0 || groupControl.Entry == 6 || groupControl.Entry == 7 || groupControl.Entry == 8 || groupControl.Entry == 9)
        {
            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
            _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
            loadNextScene();
        }
        //Load continue button
        else if (groupControl.Entry == 1)
        {
            ConfigurationTableAdapter configTA = new ConfigurationTableAdapter();
            // Only this branch fills (PHYSICIANNUMBER), taking it from configuration.
            string number = configTA.FillByKey("PHYSICIAN_NUMBER").Value;
            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName).Replace("(PHYSICIANNUMBER)", number);
            _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName).Replace("(PHYSICIANNUMBER)", number));
            addContinueButton();
        }
        //Load Glucose stuff
        else if (groupControl.Entry == 2)
        {
            MessageTableAdapter messageTA = new MessageTableAdapter();
            // The resumed glucose scene rebuilds from the whole group, so its first two rows
            // become the prompts again.
            MessageDataTable messages = messageTA.FillByGroupID(groupControl.ID);
            setupGlucoseReading(messages);
        }
        //Load Physical activity stuff
        else if (groupControl.Entry == 3)
        {
            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
            _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
            setupPedometerReading();
        }
        //Load Radio Buttons
        else if (groupControl.Entry == 4)
        {
            MessageTableAdapter messageTA = new MessageTableAdapter();
            // The saved message's own group is taken as the set of options.
            MessageDataTable messages = messageTA.FillByGroupID(groupControl.ID);
            addUserResponse(messages);
        }
        //Load Ending Statement
        else if (groupControl.Entry == 5)
        {
            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
            _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
            _endOfProgram = true;
            currentStateTA.InsertCurrentState(0, 0, _currentMessage.ID);
            Console.WriteLine("ENDING ANIMATION WILL PLAY HERE");
        }
        //Ask for physicians number
        else if (groupControl.Entry == 11)
        {
            _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
            _mainForm.Refresh();
            _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
            setupPhysiciansNumber("CURRENT");
        }
    }

    /// <summary>
    /// Builds one text box with a Submit button below it; pedoMeterEnteredButtonEvent finds the box
    /// by its PEDOMETER_INPUT name.
    /// </summary>
    public void setupPedometerReading()
    {
        TextBox pedometerReading = new TextBox();
        pedometerReading.Size = new Size(_manualInputPanel.Width, 100);
        pedometerReading.Location = new Point(0, 0);
        pedometerReading.Name = "PEDOMETER_INPUT";
        pedometerReading.TextAlign = HorizontalAlignment.Center;
        pedometerReading.Font = new Font("Times New Roman", 15);
        pedometerReading.ReadOnly = false;
        pedometerReading.BackColor = Color.White;
        pedometerReading.ForeColor = Color.Black;
        pedometerReading.Multiline = false;

        Button submitButton = new Button();
        submitButton.Text = "Submit";
        submitButton.Size= new Size((int) (_manualInputPanel.Width * .75), 60);
        submitButton.BackColor = Color.White;
        // An x of width/8 with a 75 % width centres the button (1/8 + 3/4 + 1/8 of the panel); for
        // example a 180-wide panel gives x 22 and width 135.
        submitButton.Location = new Point((int) (_manualInputPanel.Width / 8.0), pedometerReading.Height+20);
        submitButton.Click += new EventHandler(pedoMeterEnteredButtonEvent);

        _manualInputPanel.Controls.Add(pedometerReading);
        _manualInputPanel.Controls.Add(submitButton);
    }

    /// <summary>
    /// Expects at least two rows: row 0 is the time prompt and row 1 the glucose prompt, which
    /// becomes _currentMessage so its link drives the normal next scene.
    /// </summary>
    public void setupGlucoseReading(MessageDataTable glucoseMessages)
    {
        // Each control is placed at the running sum of the heights above it, so the stack does not
        // overlap whatever height a control ends up with.
        int totalHeightFromPrevControls = 0;

        MessageDataRow timeMessage = glucoseMessages[0];
        _currentMessage = glucoseMessages[1];

        //INITIALIZE CONTROLS
        TextBox timeText = new TextBox();
        timeText.Size = new Size(_manualInputPanel.Width, 100);
        timeText.Location = new Point(0, totalHeightFromPrevControls);
        timeText.Text = timeMessage.Text.Replace("(PATIENT)", _patientName);
        timeText.Name = "GLUCOSE_TIME_MESSAGE";
        timeText.Font= new Font("Times New Roman", 15);
        timeText.ReadOnly = true;
        timeText.BackColor = Color.White;
        timeText.ForeColor = Color.Black;
        timeText.Multiline = true;

        totalHeightFromPrevControls += timeText.Height;

        DateTimePicker timePicker = new DateTimePicker();
        timePicker.Size= new Size(_manualInputPanel.Width+20,60);
        timePicker.Location = new Point(0, totalHeightFromPrevControls);
        timePicker.Format = DateTimePickerFormat.Time;
        timePicker.Font = new Font("Times New Roman", 15);
        totalHeightFromPrevControls += timePicker.Height;

        TextBox glucoseText = new TextBox();
        glucoseText.Size = new Size(_manualInputPanel.Width, 100);
        glucoseText.Location = new Point(0, totalHeightFromPrevControls);
        glucoseText.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
        glucoseText.Name = "GLUCOSE_NUMBER_MESSAGE";
        glucoseText.Font = new Font("Times New Roman", 15);
        glucoseText.ReadOnly = true;
        glucoseText.BackColor = Color.White;
        glucoseText.ForeColor = Color.Black;
        glucoseText.Multiline = true;

        totalHeightFromPrevControls += glucoseText.Height;

        TextBox glucoseReading = new TextBox();
        glucoseReading.Size = new Size(_manualInputPanel.Width, 100);
        glucoseReading.Location = new Point(0, totalHeightFromPrevControls);
        glucoseReading.Name = "GLUCOSE_NUMBER_INPUT";
        glucoseReading.TextAlign = HorizontalAlignment.Center;
        glucoseReading.Font = new Font("Times New Roman", 15);
        glucoseReading.ReadOnly = false;
        glucoseReading.BackColor = Color.White;
        glucoseReading.ForeColor = Color.Black;
        glucoseReading.Multiline = false;

        totalHeightFromPrevControls += glucoseReading.Height;

        Button submitButton = new Button();
        submitButton.Text = "Submit";
        // The button name carries the time prompt's ID; glucoseEnteredButtonEvent compares that
        // prompt's link with the glucose prompt's link and may switch to it.
        submitButton.Name = timeMessage.ID.ToString();
        submitButton.Size = new Size((int) (_manualInputPanel.Width*.75), 60);
        submitButton.BackColor = Color.White;
        submitButton.Location = new Point((int) (_manualInputPanel.Width / 8.0), totalHeightFromPrevControls + 20);
        submitButton.Click += new EventHandler(glucoseEnteredButtonEvent);

        _manualInputPanel.Controls.Add(timeText);
        _manualInputPanel.Controls.Add(timePicker);
        _manualInputPanel.Controls.Add(glucoseText);
        _manualInputPanel.Controls.Add(glucoseReading);
        _manualInputPanel.Controls.Add(submitButton);
    }
    
    /// <summary>
    /// name is stored on the Submit button and tells physicianNumberEnteredButtonEvent how to
    /// continue: CURRENT goes on from _currentMessage, while NEXTSCENE first replays the saved
    /// message.
    /// </summary>
    public void setupPhysiciansNumber(string name)
    {
        TextBox input = new TextBox();
        input.Size = new Size(_manualInputPanel.Width, 100);
        input.Location = new Point(0, 0);
        input.Name = "PHYSICIAN_NUMBER_INPUT";
        input.TextAlign = HorizontalAlignment.Center;
        input.Font = new Font("Times New Roman", 15);
        input.ReadOnly = false;
        input.BackColor = Color.White;
        input.ForeColor = Color.Black;
        input.Multiline = false;

        Button submitButton = new Button();
        submitButton.Text = "Submit";
        submitButton.Name = name;
        submitButton.Size = new Size((int)(_manualInputPanel.Width * .75), 60);
        submitButton.BackColor = Color.White;
        submitButton.Location = new Point((int) (_manualInputPanel.Width / 8.0), input.Height + 20);
        submitButton.Click += new EventHandler(physicianNumberEnteredButtonEvent);

        _manualInputPanel.Controls.Add(input);
        _manualInputPanel.Controls.Add(submitButton);
    }
    /**************
     *   ADD USER RESPONSE
     * ..asks for radio buttons
     * ..this message table only returns options to the radio buttons
     **************/
    public void addUserResponse(MessageDataTable messageDataTable)
    {
        // Options are stacked from y 0, each (panel height - 75) / count tall, leaving room for
        // Submit below; for example a 480-high panel with three options gives 135 each and puts
        // Submit at y 405.
        int x = 5;
        int y = 0;

        for (int i = 0; i < messageDataTable.Rows.Count; i++)
        {
            RadioButton rButton = new RadioButton();
            rButton.Text = messageDataTable[i].Text;
            // The radio button's name holds the option's message ID, which submitButtonEvent reads
            // back.
            rButton.Name = messageDataTable[i].ID.ToString();
            rButton.Size = new Size(_manualInputPanel.Width, (int)((double)(_manualInputPanel.Height-75) / messageDataTable.Rows.Count));
            rButton.Font = new Font("Times New Roman", 12);
            rButton.BackColor = Color.White;
            rButton.Location = new Point(x, y);
            _manualInputPanel.Controls.Add(rButton);
            y += rButton.Height;
        }
        Button b = new Button();
        b.Text = "Submit";
        b.Name = "";
        b.Size = new Size((int) (_manualInputPanel.Width * .6), 50);
        b.BackColor = Color.White;
        b.Location= new Point((int) (_manualInputPanel.Width / 8.0), y);
        b.Click += new EventHandler(submitButtonEvent);
        _manualInputPanel.Controls.Add(b);

    }

    /// <summary>
    /// The click advances from the message that was current when the button was made, not from
    /// whatever is current at click time.
    /// </summary>
    public void addContinueButton()
    {
        Button b = new Button();
        b.Text = "Continue";
        b.Name = _currentMessage.ID.ToString();
        b.Size = new Size((int) (_manualInputPanel.Width * .75), 100);
        b.BackColor = Color.White;
        // Placed a quarter of the way down and centred like the other 75 % buttons.
        b.Location = new Point((int) (_manualInputPanel.Width / 8.0), (int) (_manualInputPanel.Height / 4.0));
        b.Click += new EventHandler(continueButtonEvent);
        _manualInputPanel.Controls.Add(b);
    }

    /// <summary>
    /// This speaks the first message of the Entry 10 group, then reloads the message stored in the
    /// current state and continues from there.
    /// </summary>
    public void playIntroScript()
    {
        disposeInputControls();

        GroupControlTableAdapter groupControlTA = new GroupControlTableAdapter();
        GroupControlDataTable groupControl = groupControlTA.FillByEntry(10);

        MessageTableAdapter messageTA = new MessageTableAdapter();
        MessageDataTable messages = messageTA.FillByGroupID(groupControl[0].ID);
        // Always the first message, not a random one as at startup.
        MessageDataRow messageOne = messages[0];

        _textBox.Text = messageOne.Text.Replace("(PATIENT)", _patientName);
        _mainForm.Refresh();
        _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), messageOne.Script.Replace("(PATIENT)", _patientName));
        CurrentStateTableAdapter currentStateTA = new CurrentStateTableAdapter();
        // The resume point is read from the state table rather than from _currentMessage, so it is
        // the last saved message; loadNextScene then moves on from it.
        _currentMessage = messageTA.FillByID(currentStateTA.FillByAll().CurrentMessageID);
        _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
        _mainForm.Refresh();
        _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
        loadNextScene();
    }

    /**************
     *   SUBMIT BUTTON EVENT
     * ..for radiobuttons
     **************/
    public void submitButtonEvent(object sender, EventArgs e)
    {
        // Scans every control for the checked radio button; with none checked nothing happens and
        // the options stay.
        for (int i = 0; i < _manualInputPanel.Controls.Count; i++)
        {
            if (_manualInputPanel.Controls[i].GetType() == typeof (RadioButton))
            {
                RadioButton rads = (RadioButton)_manualInputPanel.Controls[i];
                if (rads.Checked)
                {
                    // The name was set from the option's message ID in addUserResponse.
                    int id = Convert.ToInt32(rads.Name);
                    MessageTableAdapter messageTA = new MessageTableAdapter();
                    _currentMessage = messageTA.FillByID(id);
                    loadNextScene();
                }
            }
        }
    }

    public void continueButtonEvent(object sender, EventArgs e)
    {
        // The sender's name was set to a message ID in addContinueButton.
        Button b = (Button) sender;
        int id = Convert.ToInt32(b.Name);
        MessageTableAdapter messageTA = new MessageTableAdapter();
        _currentMessage = messageTA.FillByID(id);
        loadNextScene();
    }

    public void glucoseEnteredButtonEvent(object sender, EventArgs e)
    {
        // Both controls are looked up again by type and name because setupGlucoseReading keeps no
        // references to them.
        TextBox glucoseReading = null;
        DateTimePicker time = null;

        for (int i = 0; i < _manualInputPanel.Controls.Count; i++)
        {
            if (_manualInputPanel.Controls[i].GetType() == typeof (TextBox) && _manualInputPanel.Controls[i].Name.CompareTo("GLUCOSE_NUMBER_INPUT") == 0)
                glucoseReading = (TextBox) _manualInputPanel.Controls[i];
            else if(_manualInputPanel.Controls[i].GetType() == typeof(DateTimePicker))
                time = (DateTimePicker) _manualInputPanel.Controls[i];
        }

        int reading;
        // A reading that is not a whole number clears the box and leaves the scene as it is.
        if (int.TryParse(glucoseReading.Text, out reading))
        {
            string day = "";
            string month = "";
            string year = "";
            string date = "";
            string hour = "";
            string minute = "";
            string finalTime = "";

            // Fields are zero-padded by hand, so month 3 and day 7 become "03" and "07" in a
            // year-month-day string, and hour 9 and minute 5 give "09:05".
            if (time.Value.Day < 10)
                day = "0";
            day += time.Value.Day.ToString();
            if (time.Value.Month < 10)
                month = "0";
            month += time.Value.Month.ToString();
            year = time.Value.Year.ToString();
            date = year + "-" + month + "-" + day;

            if (time.Value.Hour < 10)
                hour = "0";
            hour += time.Value.Hour.ToString();
            if (time.Value.Minute < 10)
                minute = "0";
            minute += time.Value.Minute.ToString();
            finalTime = hour + ":" + minute;

            GlucoseTableAdapter glucoseTA = new GlucoseTableAdapter();
            // Each valid reading is stored before any branching.
            glucoseTA.InsertGlucose(reading, date, finalTime);

            MessageLinkTableAdapter messageLinkTA = new MessageLinkTableAdapter();
            // The glucose prompt's link is compared with the time prompt's link, whose ID sits in
            // the button name. Only when they lead to different groups does the low-reading check
            // run; otherwise the flow follows the glucose prompt's link as usual.
            if (messageLinkTA.FillByParent(_currentMessage.ID).Child != messageLinkTA.FillByParent(int.Parse(((Button)sender).Name)).Child)
            {
                GlucoseDataTable glucoseReadings = glucoseTA.FillByAll();
                string message = "";
                // Walks back over at most the last four rows FillByAll returns; with 10 rows i
                // runs 9, 8, 7, 6, and i >= 0 stops earlier when there are fewer rows.
                for (int i = glucoseReadings.Rows.Count - 1; i > glucoseReadings.Rows.Count - 5 && i >= 0; i--)
                {
                    // Each reading below 100 adds its time and a space to the list.
                    if (glucoseReadings[i].GlucoseLevel < 100)
                    {
                        message += glucoseReadings[i].Time + " ";
                    }
                }
                if (message.CompareTo("") != 0)
                {
                    // Any low reading switches _currentMessage to the time prompt, so the next
                    // group comes from the time prompt's link instead of the glucose prompt's.
                    _currentMessage = new MessageTableAdapter().FillByID(int.Parse(((Button) sender).Name));
                }

                disposeInputControls();
                MessageLinkDataRow messageLink = messageLinkTA.FillByParent(_currentMessage.ID);

                GroupControlTableAdapter groupControlTA = new GroupControlTableAdapter();
                GroupControlDataRow groupControl = groupControlTA.FillByID(messageLink.Child);

                MessageTableAdapter messageTA = new MessageTableAdapter();
                MessageDataTable messages = messageTA.FillByGroupID(groupControl.ID);

                CurrentStateTableAdapter currentStateTA = new CurrentStateTableAdapter();
                currentStateTA.InsertCurrentState(1, 0, _currentMessage.ID);

                // This repeats loadNextScene's random pick inline so that (TIMES) can be filled
                // with the collected times, which may be empty.
                int rand = new Random().Next(messages.Rows.Count);
                _currentMessage = messages[rand];
                _textBox.Text = _currentMessage.Text.Replace("(TIMES)", message);
                _mainForm.Refresh();
                _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(TIMES)", message));
                // Then advances past the spoken message through the usual flow.
                loadNextScene();
            }
            else
                loadNextScene();
        }
        else
            glucoseReading.Text = string.Empty;
    }

    public void pedoMeterEnteredButtonEvent(object sender, EventArgs e)
    {
        // Only the box named PEDOMETER_INPUT is considered; the first match either stores the
        // count or clears itself, and returns in both cases.
        for (int i = 0; i < _manualInputPanel.Controls.Count; i++)
        {
            if (_manualInputPanel.Controls[i].GetType() == typeof (TextBox) && _manualInputPanel.Controls[i].Name.CompareTo("PEDOMETER_INPUT") == 0)
            {
                int input;
                if (int.TryParse(_manualInputPanel.Controls[i].Text, out input))
                {
                    ExerciseTableAdapter exerciseTA = new ExerciseTableAdapter();
                    exerciseTA.InsertExercise(input);

                    MessageTableAdapter messageTA = new MessageTableAdapter();

                    GroupControlTableAdapter groupControlTA = new GroupControlTableAdapter();
                    GroupControlDataRow groupControl;
                    // Counts below 10000 pick the Entry 9 group and the rest the Entry 8 group;
                    // for example 9999 goes to 9 and 10000 to 8.
                    if (input < 10000)
                        groupControl = groupControlTA.FillByEntry(9)[0];
                    else
                        groupControl = groupControlTA.FillByEntry(8)[0];

                    MessageDataTable messages = messageTA.FillByGroupID(groupControl.ID);
                    int rand = new Random().Next(messages.Rows.Count);
                    _currentMessage = messages[rand];
                    // loadContinuedMessage speaks the chosen message and, because 8 and 9 are in
                    // its speak-and-continue set, carries on through that message's link.
                    loadContinuedMessage();
                    return;
                }
                else
                {
                    _manualInputPanel.Controls[i].Text = string.Empty;
                    return;
                }
            }
        }
    }

    public void physicianNumberEnteredButtonEvent(object sender, EventArgs e)
    {
        // Takes the first TextBox in the panel, which is the number input built by
        // setupPhysiciansNumber.
        for (int i = 0; i < _manualInputPanel.Controls.Count; i++)
        {
            if (_manualInputPanel.Controls[i].GetType() == typeof (TextBox))
            {
                string input = _manualInputPanel.Controls[i].Text;
                // An empty entry saves nothing and the scene stays.
                if (input.CompareTo("") != 0)
                {
                    ConfigurationTableAdapter configTA = new ConfigurationTableAdapter();
                    configTA.UpdateConfigurationByKey("PHYSICIAN_NUMBER", input);
                    // From the menu the saved message is replayed first, so loadNextScene resumes
                    // where the menu interrupted the flow.
                    if (((Button) sender).Name.CompareTo("NEXTSCENE") == 0)
                    {
                        _currentMessage = new MessageTableAdapter().FillByID(new CurrentStateTableAdapter().FillByAll().CurrentMessageID);
                        _textBox.Text = _currentMessage.Text.Replace("(PATIENT)", _patientName);
                        _mainForm.Refresh();
                        _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), _currentMessage.Script.Replace("(PATIENT)", _patientName));
                    }
                    loadNextScene();
                    return;
                }
            }
        }
    }

    public void menuItemClicked(Object sender, EventArgs eventArgs)
    {
        // The View items are matched by reference first; only the remaining items are cast and
        // matched by Name.
        if (sender.Equals(_textBoxMI))
        {
            if (_textBoxMI.Text.CompareTo("Show Captions") == 0)
            {
                _textBoxMI.Text = "Hide Captions";
                _textBox.Visible = true;
            }
            else
            {
                _textBoxMI.Text = "Show Captions";
                _textBox.Visible = false;
            }
        }
        else if (sender.Equals(_inputMI))
        {
            if (_inputMI.Text.CompareTo("Show Input") == 0)
            {
                _inputMI.Text = "Hide Input";
                _manualInputPanel.Visible = true;
                // Showing makes the panel visible before its children; hiding hides the children
                // before the panel.
                for (int i=0;i<_manualInputPanel.Controls.Count;i++)
                    _manualInputPanel.Controls[i].Visible = true;
            }
            else
            {
                _inputMI.Text = "Show Input";
                for(int i=0;i<_manualInputPanel.Controls.Count;i++)
                    _manualInputPanel.Controls[i].Visible = false;
                _manualInputPanel.Visible = false;
            }
        }
        else if (((MenuItem)sender).Name.CompareTo("EXITMI") == 0)
        {
            closeForm();
        }
        else if (((MenuItem) sender).Name.CompareTo("INTROSCRIPTMI") == 0)
        {
            playIntroScript();
        }
        else if (((MenuItem)sender).Name.CompareTo("PHYSICIANNUMBERMI") == 0)
        {
            askForPhysicianNumber();
        }
    }

    /// <summary>
    /// Interrupts the current scene: its inputs are disposed, the first Entry 11 message is spoken,
    /// and the number box is built with NEXTSCENE so that submitting returns to the saved message.
    /// </summary>
    public void askForPhysicianNumber()
    {
        disposeInputControls();

        GroupControlTableAdapter groupControlTA = new GroupControlTableAdapter();
        GroupControlDataTable groupControl = groupControlTA.FillByEntry(11);

        MessageTableAdapter messageTA = new MessageTableAdapter();
        MessageDataTable messages = messageTA.FillByGroupID(groupControl[0].ID);
        MessageDataRow messageOne = messages[0];

        _textBox.Text = messageOne.Text.Replace("(PATIENT)", _patientName);
        _mainForm.Refresh();
        _mainForm.Invoke(new makeHeadTalkDelegate(makeHeadTalk), messageOne.Script.Replace("(PATIENT)", _patientName));
        setupPhysiciansNumber("NEXTSCENE");
    }

    private void textBoxGetsFocus(object sender, EventArgs e)
    {
        HideCaret(_textBox.Handle);
    }

    private void headPanelSizeChanged(object sender, EventArgs e)
    {
        // SizeChanged can fire while the form is being laid out, before the player is started and
        // _process is set.
        if (_process != null)
        {
            MoveWindow(_process.MainWindowHandle, 0, 0, _headPanel.Width, _headPanel.Height, true);
        }
    }

    public static void Main()
    {
        new Graphics();
    }
}
