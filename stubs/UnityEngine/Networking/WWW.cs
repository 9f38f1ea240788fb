// Stand-in for UnityEngine.WWW (Unity engine): a GET through HttpClient and the host map (Stubs.Net.HostMap),
// yielded in a coroutine until done.
using System;
using System.Text;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private volatile bool done;
        private string body = string.Empty;
        private string failed;

        public WWW(string url)
        {
            Stubs.Net.HostMap.Send(HttpMethod.Get, new Uri(url), null, null, (reply, failure) =>
            {
                if (reply != null)
                {
                    body = reply.Data == null ? string.Empty : Encoding.UTF8.GetString(reply.Data);
                }
                else
                {
                    Console.WriteLine("[WWW] GET " + url + " failed: " + failure.Message);
                    failed = failure.Message;
                }
                done = true;
            });
        }

        /// <summary>The body as text; empty until done.</summary>
        public string text => done ? body : string.Empty;

        /// <summary>The network error, or null; null until done.</summary>
        public string error => done ? failed : null;

        public override bool keepWaiting => !done;
    }
}
