// Stand-in for the Unity engine: UnityWebRequest and the real HTTP behind it and WWW (one shared HttpClient).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking;

public class DownloadHandler
{
    internal byte[] data = Array.Empty<byte>();
    public string text => Encoding.UTF8.GetString(data);
}

public class DownloadHandlerBuffer : DownloadHandler { }

public class UnityWebRequest
{
    readonly string method, url;
    readonly WWWForm form;
    readonly List<KeyValuePair<string, string>> headers = new();
    Task<Reply> task;

    UnityWebRequest(string method, string url, WWWForm form) => (this.method, this.url, this.form) = (method, url, form);
    public static UnityWebRequest Get(string url) => new("GET", url, null);
    public static UnityWebRequest Post(string url, WWWForm form) => new("POST", url, form);

    public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
    public void SetRequestHeader(string name, string value) => headers.Add(new(name, value));

    public AsyncOperation Send()
    {
        task ??= Web.Start(method, url, form, headers, downloadHandler);
        return new AsyncOperation(() => task.IsCompleted);
    }

    Reply Result => task != null && task.IsCompleted ? task.Result : null;
    public long responseCode => Result?.code ?? 0;
    // Only a transport failure is an error here; an HTTP error status shows in responseCode.
    public bool isError => Result?.error != null;
    public string error => Result?.error;
}

internal sealed record Reply(long code, string reason, string error, byte[] body);

internal static class Web
{
    static readonly HttpClient client = new();

    internal static Task<Reply> Start(string method, string url, WWWForm form, List<KeyValuePair<string, string>> headers, DownloadHandler handler)
    {
        var task = Send(method, url, form, headers, handler);
        EngineLoop.requests.Add(task);
        return task;
    }

    // Never throws: a transport failure gives code 0 and the exception message as error.
    static async Task<Reply> Send(string method, string url, WWWForm form, List<KeyValuePair<string, string>> headers, DownloadHandler handler)
    {
        Reply reply;
        try
        {
            using var request = new HttpRequestMessage(new HttpMethod(method), url);
            if (form != null) request.Content = form.Content();
            // A content header such as Content-Type is refused by request.Headers and silently
            // dropped here, whereas Unity's SetRequestHeader applies it to the request.
            foreach (var (name, value) in headers ?? new()) request.Headers.TryAddWithoutValidation(name, value);
            using var response = await client.SendAsync(request).ConfigureAwait(false);
            var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            reply = new Reply((long)response.StatusCode, response.ReasonPhrase, null, body);
        }
        catch (Exception e) { reply = new Reply(0, null, e.Message, Array.Empty<byte>()); }
        if (handler != null) handler.data = reply.body;
        return reply;
    }
}
