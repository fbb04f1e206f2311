// Stand-in for the app's Android shell: the Java class com.unity3d.bridge.NativeCommunicaterForAndroid,
// the native side of NativeCommunicater's bridge, reached through the engine stand-in's AndroidJavaClass
// by its Java name. It calls the app back through the listener proxy it was given, by method name, on
// the main thread (as the shell posts to Unity's thread).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace com.unity3d.bridge
{
    public class NativeCommunicaterForAndroid
    {
        static NativeCommunicaterForAndroid instance;
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>The listener the app registered; the shell calls the app through its Invoke.</summary>
        public AndroidJavaProxy listener;
        /// <summary>The block id that came with the last message, for a caller answering it later.</summary>
        public string last_block_id = "";
        readonly ConcurrentQueue<string[]> answers = new ConcurrentQueue<string[]>();

        public static NativeCommunicaterForAndroid sharedInstance()
        {
            return instance ?? (instance = new NativeCommunicaterForAndroid());
        }

        public void regist_listener(AndroidJavaProxy listener)
        {
            this.listener = listener;
        }

        public string application_report_log(string content)
        {
            Debug.Log("application_report_log " + content);
            return "";
        }

        public string on_message(string message, string paramStr, string blockID)
        {
            last_block_id = blockID;
            switch (message)
            {
                case "is_have_file_in_android_assets":
                    using (JsonDocument names = JsonDocument.Parse(paramStr))
                    {
                        bool found = File.Exists(Path.Combine(Application.streamingAssetsPath, names.RootElement[0].GetString()));
                        return found ? "{\"value\":true}" : "{\"value\":false}";
                    }
                case "fetch_api_with_url_sohm":
                    Fetch(paramStr, blockID);
                    return "";
                case "bugly_report_exception":
                    Debug.Log("bugly_report_exception " + paramStr);
                    return "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// [url, signed, option, header, method]: POSTs the merged params as "k=v&amp;..." with the headers (a
        /// form Content-Type when none are given) on a background thread; the block gets {code, data, message}.
        /// </summary>
        void Fetch(string paramStr, string blockID)
        {
            EngineLoop.onFrame -= Deliver;
            EngineLoop.onFrame += Deliver;
            var request = new HttpRequestMessage();
            using (JsonDocument doc = JsonDocument.Parse(paramStr))
            {
                JsonElement a = doc.RootElement;
                request.Method = HttpMethod.Post;
                request.RequestUri = new Uri(a[0].GetString());
                request.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(FormParams(a[1], a[2])));
                bool any = false;
                foreach (JsonProperty h in a[3].EnumerateObject())
                {
                    any = true;
                    string value = h.Value.ValueKind == JsonValueKind.String ? h.Value.GetString() : h.Value.GetRawText();
                    if (!request.Headers.TryAddWithoutValidation(h.Name, value))
                    {
                        request.Content.Headers.TryAddWithoutValidation(h.Name, value);
                    }
                }
                if (!any)
                {
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
            }
            Task.Run(async () =>
            {
                string answer;
                try
                {
                    using (request)
                    using (HttpResponseMessage response = await http.SendAsync(request))
                    {
                        string body = await response.Content.ReadAsStringAsync();
                        answer = response.IsSuccessStatusCode
                            ? Answer(0, body, "")
                            : Answer((int)response.StatusCode, body, response.ReasonPhrase);
                    }
                }
                catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
                {
                    answer = Answer(-1, "", e.Message);
                }
                answers.Enqueue(new[] { blockID, answer });
            });
        }

        static string Answer(int code, string data, string message)
        {
            return JsonSerializer.Serialize(new { code, data, message });
        }

        /// <summary>Signed then option params (option wins); booleans, numbers and strings, as the desktop path writes them.</summary>
        static string FormParams(JsonElement signed, JsonElement option)
        {
            var merged = new List<KeyValuePair<string, JsonElement>>();
            foreach (JsonElement source in new[] { signed, option })
            {
                foreach (JsonProperty p in source.EnumerateObject())
                {
                    int index = merged.FindIndex(kv => kv.Key == p.Name);
                    var pair = new KeyValuePair<string, JsonElement>(p.Name, p.Value.Clone());
                    if (index >= 0) merged[index] = pair; else merged.Add(pair);
                }
            }
            var pairs = new List<string>();
            foreach (KeyValuePair<string, JsonElement> kv in merged)
            {
                switch (kv.Value.ValueKind)
                {
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        pairs.Add(kv.Key + "=" + kv.Value.GetBoolean());
                        break;
                    case JsonValueKind.Number:
                        pairs.Add(kv.Key + "=" + kv.Value.GetDouble());
                        break;
                    case JsonValueKind.String:
                        pairs.Add(kv.Key + "=" + kv.Value.GetString());
                        break;
                }
            }
            return string.Join("&", pairs);
        }

        /// <summary>Each frame on the main thread: the finished requests answer their blocks through the listener.</summary>
        void Deliver(float deltaTime)
        {
            string[] answer;
            while (answers.TryDequeue(out answer))
            {
                if (listener != null && answer[0].Length > 0)
                {
                    listener.Invoke("recive_native_call_application_block", answer[0], answer[1]);
                }
            }
        }
    }
}
