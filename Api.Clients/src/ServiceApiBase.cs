namespace Api.Clients
{
    using System.Net.Http;
    using System.Text;
    using System.Text.Json;
    using System.Threading.Tasks;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Base of the typed web API clients: sends requests relative to the HttpClient's base address
    /// and reads the answers as JSON. A failing HTTP status is logged and thrown as
    /// <see cref="HttpRequestException"/>.
    /// </summary>
    public abstract class ServiceApiBase<T>
    {
        /// <summary>
        /// Case-insensitive matching lets camelCase JSON fill PascalCase properties. One shared
        /// instance serves every request and both directions.
        /// </summary>
        private static readonly JsonSerializerOptions SerializerOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        protected ServiceApiBase(ILogger<T> logger, HttpClient httpClient)
        {
            Logger = logger;
            HttpClient = httpClient;
        }

        protected ILogger<T> Logger { get; }

        protected HttpClient HttpClient { get; }

        protected async Task<TResult> GetDataAsync<TResult>(string requestUri)
        {
            // The response is disposed only after ReadAsync has read the whole body.
            using (var response = await HttpClient.GetAsync(requestUri).ConfigureAwait(false))
            {
                return await ReadAsync<TResult>(response, requestUri).ConfigureAwait(false);
            }
        }

        protected async Task<TResult> PostDataAsync<TResult, TRequest>(string requestUri, TRequest data)
        {
            using (var content = new StringContent(JsonSerializer.Serialize(data, SerializerOptions), Encoding.UTF8, "application/json"))
            using (var response = await HttpClient.PostAsync(requestUri, content).ConfigureAwait(false))
            {
                return await ReadAsync<TResult>(response, requestUri).ConfigureAwait(false);
            }
        }

        private async Task<TResult> ReadAsync<TResult>(HttpResponseMessage response, string requestUri)
        {
            if (!response.IsSuccessStatusCode)
            {
                // The log entry is written before EnsureSuccessStatusCode throws, so the failing
                // URI and status are recorded. The body of a failed response is never read.
                Logger.LogError("Request '{RequestUri}' failed with status {StatusCode}", requestUri, response.StatusCode);
                response.EnsureSuccessStatusCode();
            }

            string json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // The JSON literal null yields default(TResult), so a reference result can be null
            // without an exception.
            return JsonSerializer.Deserialize<TResult>(json, SerializerOptions);
        }
    }
}
