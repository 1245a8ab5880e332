/*
 * Stands in for the player with a TcpListener on the loopback port ServerClient connects to,
 * reading each task line it sends and writing back acknowledgements. The test checks the task line
 * format, that task IDs rise by one across stop, upload and resume, that a failed connect can be
 * retried on the same client, and that close ends the stream.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

public class ServerClientTests
{
    /// <summary>
    /// Bounds a call that waits for an acknowledgement to five seconds, so a read that blocks fails
    /// the test instead of hanging it.
    /// </summary>
    private static void Finishes(Action task)
    {
        Assert.True(Task.Run(task).Wait(5000));
    }

    [Fact]
    public void TasksCarryOwnerOneAndTaskIdsRisingAcrossAllKinds()
    {
        ServerClient client = new ServerClient();
        // Nothing listens yet; initializeComponent then retries on the same client.
        Assert.False(client.connect());
        TcpListener listener = new TcpListener(IPAddress.Loopback, 50011);
        listener.Start();
        try
        {
            Assert.True(client.connect());
            using (TcpClient player = listener.AcceptTcpClient())
            {
                StreamReader tasks = new StreamReader(player.GetStream());
                StreamWriter answers = new StreamWriter(player.GetStream()) { AutoFlush = true };

                // Stop is sent before anything is written back, so it must not wait for an
                // acknowledgement.
                client.stopPlayBack();
                Assert.Equal("<task name=\"STOP_PLAYBACK\" ownerId=\"1\" taskId=\"1000000\"></task>", tasks.ReadLine());

                // Both acknowledgements go ahead, so a client reading more than its own count blocks.
                answers.Write(new string('u', 72) + new string('r', 74));
                Finishes(() => client.sendScript("<speech>Hello Pat.</speech>"));
                Assert.Equal("<task name=\"UPLOAD_SCRIPT\" ownerId=\"1\" taskId=\"1000001\"><param><speech>Hello Pat.</speech></param><param>SMIL-Agent</param></task>", tasks.ReadLine());
                Finishes(client.resumePlayBack);
                Assert.Equal("<task name=\"RESUME_PLAYBACK\" ownerId=\"1\" taskId=\"1000002\"></task>", tasks.ReadLine());

                client.close();
                // After close the reader reaches the end of the stream, so ReadLine gives null.
                Assert.Null(tasks.ReadLine());
            }
        }
        finally
        {
            listener.Stop();
        }
    }
}
