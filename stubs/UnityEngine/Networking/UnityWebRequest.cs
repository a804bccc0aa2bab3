// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityEngine.WWWForm: a real HTTP POST made
// with System.Net.Http off the main thread. The frame loop drives it: the coroutine that yields
// SendWebRequest() looks at it once a frame, giving it up to that frame's time to finish (a frame
// here takes no real time), and goes on once the reply or an error is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }
}

namespace UnityEngine.Networking
{
    public partial class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public partial class UnityWebRequest : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false });
        HttpRequestMessage m_Request;
        Task m_Task;
        bool m_Done;

        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest { downloadHandler = new DownloadHandler() };
            request.m_Request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = new FormUrlEncodedContent(formData.m_Fields) };
            return request;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Task = Task.Run(() => Send());
            return new UnityWebRequestAsyncOperation(this);
        }

        void Send()
        {
            try
            {
                using (HttpResponseMessage reply = s_Client.Send(m_Request))
                {
                    downloadHandler.text = reply.Content.ReadAsStringAsync().Result;
                    if (!reply.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)reply.StatusCode + " " + reply.ReasonPhrase;
                }
            }
            catch (Exception)
            {
                downloadHandler.text = string.Empty;
                error = "Cannot connect to destination host";
            }
        }

        // One frame's look at the request.
        internal bool Poll()
        {
            if (!m_Done && m_Task.Wait(TimeSpan.FromSeconds(Time.unscaledDeltaTime))) m_Done = true;
            return m_Done;
        }

        public void Dispose() { m_Request.Dispose(); }
    }

    // Unity's operation is an AsyncOperation; here it is a yield instruction that the coroutine runner
    // asks once a frame.
    public partial class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        readonly UnityWebRequest m_Request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { m_Request = request; }

        public override bool keepWaiting { get { return !m_Request.Poll(); } }
    }
}
