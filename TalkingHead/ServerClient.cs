/*
 * Sends one-line XML task messages to a local server over TCP and, for some tasks, reads back a
 * fixed-length reply. connect must succeed before any task method or close is used, because they
 * all share the reader, writer and counter it sets up.
 */
using System.IO;
using System.Net.Sockets;
using System.Text;

public class ServerClient
{
    private const int _CLIENTID = 1;

    /// <summary>
    /// Counts the tasks sent so far; each task id is this count plus 1000000, so the first task
    /// gets 1000000 and the next 1000001.
    /// </summary>
    private int _taskCount;
    private StreamReader _input;
    private StreamWriter _output;
    private TcpClient _clientSocket;

    public ServerClient()
    {
        _clientSocket = new TcpClient();
    }

    public bool connect()
    {
        try
        {
            _clientSocket.Connect("127.0.0.1", 50011);
            _input = new StreamReader(_clientSocket.GetStream(), Encoding.ASCII);
            _output = new StreamWriter(_clientSocket.GetStream());
        }
        catch
        {
            return false;
        }

        return true;
    }

    public void close()
    {
        _input.Close();
        _output.Close();
        _clientSocket.Close();
    }

    public void resumePlayBack()
    {
        string str =
            "<task name=\"RESUME_PLAYBACK\" ownerId=\"" + _CLIENTID + "\" taskId=\"" +
               (_taskCount+1000000) + "\"></task>";

        _taskCount++;

        _output.WriteLine(str);
        _output.Flush();

        char[] response = new char[1024];
        // Waits for exactly 74 characters of reply, or until the stream ends.
        _input.ReadBlock(response, 0, 74);
    }

    public void stopPlayBack()
    {
        string str =
            "<task name=\"STOP_PLAYBACK\" ownerId=\"" + _CLIENTID + "\" taskId=\"" +
                (_taskCount+1000000) + "\"></task>";

        _taskCount++;

        // No reply is read here, unlike the other two tasks.
        _output.WriteLine(str);
        _output.Flush();
    }

    public void sendScript(string script)
    {
        string task = "<task name=\"UPLOAD_SCRIPT\" ownerId=\"" + _CLIENTID +
                      "\" taskId=\"" + (_taskCount + 1000000) + "\">";
        task += "<param>" + script + "</param>";
        task += "<param>SMIL-Agent</param>";

        task += "</task>";

        _taskCount++;

        _output.WriteLine(task);
        _output.Flush();

        char[] response = new char[1024];
        // Waits for exactly 72 characters of reply to the upload.
        _input.ReadBlock(response, 0, 72);
    }
}
