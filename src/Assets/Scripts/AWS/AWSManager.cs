/*
 * Sends requests to a backend over HTTP and hands the replies back on the game's thread. Invoke
 * posts a JSON payload to an invoke/ path, and GetObjectFromS3 fetches an s3/ path. Both go
 * through Send, which awaits the reply and, on any exception, builds an AWSResult-shaped error
 * JSON in its place. Callbacks are queued and not run on arrival, and Update drains that queue
 * each frame, so replies reach callers only while the singleton's object is updating.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Text;
using UnityEngine;

// The game's door to its AWS backend (Lambda functions, S3 files), reached over HTTP at the endpoint NINJA_BACKEND_URL names.
public class AWSManager : MonoBehaviour
{
    [Serializable]
    public class AWSResult
    {
        public string errorMessage;

        public bool IsError()
        {
            // An empty or missing message means success, so a reply that carries no errorMessage
            // field counts as no error.
            return !string.IsNullOrEmpty(errorMessage);
        }
    }

    private static AWSManager m_Instance;
    public static AWSManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject singleton = new GameObject("(singleton) AWSManager");
                m_Instance = singleton.AddComponent<AWSManager>();
                DontDestroyOnLoad(singleton);
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// One HttpClient is shared by every request the manager sends.
    /// </summary>
    private static readonly HttpClient m_Client = new HttpClient();

    // Results come back on network threads; the callers run in Update, on the game's thread.
    private readonly ConcurrentQueue<Action> m_Results = new ConcurrentQueue<Action>();

    private static string Url
    {
        get
        {
            // Read again on every request. When the variable is unset or empty, a local default is
            // used, and a trailing slash is added, so a base of "host/api" becomes
            // "host/api/invoke/NAME".
            string url = Environment.GetEnvironmentVariable("NINJA_BACKEND_URL");
            if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:5055/";
            return url.EndsWith("/") ? url : url + "/";
        }
    }

    void Awake()
    {
        m_Instance = this;
    }

    public void Invoke(string functionName, string jsonPayload, Action<string> rawJsonResult)
    {
        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Url + "invoke/" + functionName);
        request.Content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");
        Send(request, rawJsonResult);
    }

    public void GetObjectFromS3(string key, Action<string> rawResult)
    {
        Send(new HttpRequestMessage(HttpMethod.Get, Url + "s3/" + key), rawResult);
    }

    private async void Send(HttpRequestMessage request, Action<string> callback)
    {
        string json;
        try
        {
            HttpResponseMessage response = await m_Client.SendAsync(request);
            json = await response.Content.ReadAsStringAsync();
        }
        catch (Exception e)
        {
            AWSResult error = new AWSResult();
            error.errorMessage = e.Message;
            json = JsonUtility.ToJson(error);
        }
        if (callback != null)
        {
            // The closure captures this request's json; when no callback is given, nothing is
            // queued and the reply is dropped.
            m_Results.Enqueue(() => callback(json));
        }
    }

    void Update()
    {
        Action result;
        while (m_Results.TryDequeue(out result))
        {
            result();
        }
    }
}
