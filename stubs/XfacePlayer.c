/* Stand-in for the talking-head player (XfacePlayer.exe), a renderer that is not rebuilt here.
   It listens on 127.0.0.1:50011 as ServerClient expects, serves one connection after another
   until it is killed, appends every task line it receives to XfacePlayer.log in its current
   directory, and acknowledges UPLOAD_SCRIPT in 72 characters and RESUME_PLAYBACK in 74, the
   counts ServerClient reads. STOP_PLAYBACK gets no answer. It renders and speaks nothing.
   Having no window, it ignores the close request (Mono's CloseMainWindow sends SIGTERM), so
   Graphics ends it with the Kill that follows. */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <signal.h>
#include <stdio.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

/* Copies the value of attribute (such as name=") from line into out, or "" when absent. */
static void attribute(const char *line, const char *attribute, char *out, size_t size)
{
    const char *start = strstr(line, attribute);
    size_t length = 0;
    if (start != NULL)
    {
        start += strlen(attribute);
        while (start[length] != '\0' && start[length] != '"' && length + 1 < size)
            length++;
        memcpy(out, start, length);
    }
    out[length] = '\0';
}

static void acknowledge(FILE *peer, const char *task, const char *taskId, int width)
{
    char answer[128];
    snprintf(answer, sizeof answer, "<notify name=\"%s_DONE\" taskId=\"%s\"/>", task, taskId);
    fprintf(peer, "%-*.*s", width, width, answer);
    fflush(peer);
}

int main(void)
{
    int server = socket(AF_INET, SOCK_STREAM, 0);
    int on = 1;
    struct sockaddr_in address;
    char line[65536], task[64], taskId[32];

    signal(SIGTERM, SIG_IGN);
    setsockopt(server, SOL_SOCKET, SO_REUSEADDR, &on, sizeof on);
    memset(&address, 0, sizeof address);
    address.sin_family = AF_INET;
    address.sin_port = htons(50011);
    address.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    if (bind(server, (struct sockaddr *)&address, sizeof address) != 0 || listen(server, 1) != 0)
    {
        perror("XfacePlayer");
        return 1;
    }
    for (;;)
    {
        int connection = accept(server, NULL, NULL);
        FILE *in, *out;
        if (connection < 0)
            continue;
        in = fdopen(connection, "r");
        out = fdopen(dup(connection), "w");
        while (fgets(line, sizeof line, in) != NULL)
        {
            FILE *log = fopen("XfacePlayer.log", "a");
            if (log != NULL)
            {
                fputs(line, log);
                fclose(log);
            }
            attribute(line, "name=\"", task, sizeof task);
            attribute(line, "taskId=\"", taskId, sizeof taskId);
            if (strcmp(task, "UPLOAD_SCRIPT") == 0)
                acknowledge(out, task, taskId, 72);
            else if (strcmp(task, "RESUME_PLAYBACK") == 0)
                acknowledge(out, task, taskId, 74);
        }
        fclose(out);
        fclose(in);
    }
}
