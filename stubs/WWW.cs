// Stand-in for Unity's WWW and WWWForm: a real HTTP form post, waited for in the constructor.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Blocks until the post finishes, unlike Unity's WWW, which loads in the background and
        /// reports isDone.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result)
                {
                    text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                text = string.Empty;
                error = e.InnerException?.Message ?? e.Message;
            }
        }

        public string text { get; }
        public string error { get; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }
}
