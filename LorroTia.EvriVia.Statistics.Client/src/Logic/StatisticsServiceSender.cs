using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Logging.PerformanceLogging;
using LorroTia.EvriVia.Statistics.Client.Properties;
using LorroTia.EvriVia.Statistics.Client.Service;

namespace LorroTia.EvriVia.Statistics.Client.Logic
{
    /// <summary>
    /// Posts the cached entries and errors, with the application and user id and the machine's
    /// details, as JSON to the statistics service (setting BaseUrl, basic authentication).
    /// </summary>
    internal class StatisticsServiceSender
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(StatisticsServiceSender));

        /// <summary>
        /// True when the service accepted the message.
        /// </summary>
        public bool SendMessage(IList<StatisticEntry> entries, IList<StatisticsErrorEntry> errors)
        {
            // The machine details are read again on every send.
            var message = new StatisticsMessage
            {
                ApplicationId = StatisticsSettings.Instance.ApplicationId,
                UserId = StatisticsSettings.Instance.UserId,
                SystemInfo = SystemInfoReader.GetDetailSystemInfo(),
                Entries = entries,
                Errors = errors
            };

            // Any failure, from serialization to the network, is logged and returned as false,
            // never thrown.
            try
            {
                var json = new MemoryStream();
                new DataContractJsonSerializer(typeof(StatisticsMessage)).WriteObject(json, message);

                using (var client = new HttpClient())
                {
                    // Basic authentication sends "user:password" as UTF-8 in Base64. For example,
                    // "a:b" becomes "YTpi".
                    string credentials = Settings.Default.Username + ":" + Settings.Default.Password;
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
                    var content = new ByteArrayContent(json.ToArray());
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    // Blocks the calling thread until the answer arrives or HttpClient's default
                    // timeout of 100 seconds runs out.
                    using (var response = client.PostAsync(Settings.Default.BaseUrl, content).GetAwaiter().GetResult())
                    {
                        Logger.DebugFormat("Statistics service answered '{0}'", response.StatusCode);
                        // Any status outside 2xx gives false, and the response body is never read.
                        return response.IsSuccessStatusCode;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Sending statistics failed", ex);
                return false;
            }
        }

        [DataContract]
        private class StatisticsMessage
        {
            [DataMember]
            public int ApplicationId { get; set; }

            [DataMember]
            public Guid UserId { get; set; }

            [DataMember]
            public DetailSystemInfo SystemInfo { get; set; }

            [DataMember]
            public IList<StatisticEntry> Entries { get; set; }

            [DataMember]
            public IList<StatisticsErrorEntry> Errors { get; set; }
        }
    }
}
