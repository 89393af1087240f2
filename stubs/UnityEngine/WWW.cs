// Stand-in for the Unity engine: the legacy WWW and WWWForm.
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine;

public class WWWForm
{
    readonly List<KeyValuePair<string, string>> fields = new();
    public void AddField(string fieldName, string value) => fields.Add(new(fieldName, value ?? ""));
    public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
    internal HttpContent Content() => new FormUrlEncodedContent(fields);
}

// The request starts in the constructor (POST with a form, else GET).
public class WWW
{
    readonly Task<Reply> task;
    public WWW(string url, WWWForm form) => task = Web.Start(form == null ? "GET" : "POST", url, form, null, null);

    Reply Result => task.IsCompleted ? task.Result : null;
    public bool isDone => task.IsCompleted;
    public string text => Result == null ? "" : Encoding.UTF8.GetString(Result.body);
    public string error => Result == null ? null
        : Result.error ?? (Result.code >= 200 && Result.code < 300 ? null : Result.code + " " + Result.reason);
}
