using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Five.Services.Knowledge.Core.Model.V1;
using Microsoft.Extensions.Logging.Abstractions;
using TaxService.Core.Model.Common;
using Xunit;

namespace Api.Clients.Tests
{
    public class ApiClientTests
    {
        [Fact]
        public async Task LinkIsLookedUpByKey()
        {
            // A statusCode of 0 in the answer is read as StatusCode.Success.
            var handler = new FakeHandler(HttpStatusCode.OK, "{\"statusCode\":0,\"link\":{\"url\":\"https://knowledge.example/leaflet\",\"priority\":2}}");
            var api = new FiveKnowledgeServiceApi(NullLogger<FiveKnowledgeServiceApi>.Instance, Client(handler));

            var response = await api.GetLinkAsync("leaflet");

            Assert.Equal(HttpMethod.Post, handler.Request.Method);
            // The key goes both into the query and, as a JSON string, into the POST body, so both
            // are checked.
            Assert.Equal("https://knowledge.example/api/V1/Link/GetLinkAsync?key=leaflet", handler.Request.RequestUri.ToString());
            Assert.Equal("\"leaflet\"", handler.Body);
            Assert.Equal(StatusCode.Success, response.StatusCode);
            Assert.Equal("https://knowledge.example/leaflet", response.Link.Url);
            Assert.Equal(2, response.Link.Priority);
        }

        /// <summary>
        /// A key or document name with reserved characters (ampersand, hash, plus, space) reaches
        /// the service whole, not cut at the '&' or '#' nor with '+' read as a space.
        /// </summary>
        [Fact]
        public async Task ReservedCharactersInKeysAndNamesAreEscaped()
        {
            var handler = new FakeHandler(HttpStatusCode.OK, "{}");
            var api = new FiveKnowledgeServiceApi(NullLogger<FiveKnowledgeServiceApi>.Instance, Client(handler));

            await api.GetLinkAsync("Tax & Fees #2");
            // A space becomes '+', and '&' and '#' are percent-encoded. Left raw, they would end
            // the value or start a fragment.
            Assert.Equal("?key=Tax+%26+Fees+%232", handler.Request.RequestUri.Query);

            await api.GetTextDocumentAsync("AG+ZH 2024");
            // A literal '+' must become %2B, or the service reads it back as a space.
            Assert.Equal("?name=AG%2BZH+2024", handler.Request.RequestUri.Query);
        }

        /// <summary>
        /// Lookups send the parameter's set properties as query string; unset ones are left out.
        /// </summary>
        [Fact]
        public async Task LookupSendsSetPropertiesAsQuery()
        {
            var handler = new FakeHandler(HttpStatusCode.OK, "{\"cities\":[{\"city\":\"Bern\",\"zip\":3011,\"fsoNumber\":351}]}");
            var api = new FiveTaxServiceApi(NullLogger<FiveTaxServiceApi>.Instance, Client(handler));

            var result = await api.PlzCityLookupAsync(new ZipCityLookupParameter { Zip = 3011 });

            Assert.Equal(HttpMethod.Get, handler.Request.Method);
            // Only Zip is set, so it is the only pair in the query.
            Assert.Equal("/api/Common/PlzCity?Zip=3011", handler.Request.RequestUri.PathAndQuery);
            Assert.Equal(351, Assert.Single(result.Cities).FsoNumber);
        }

        [Fact]
        public async Task FailingStatusIsThrown()
        {
            var api = new FiveKnowledgeServiceApi(NullLogger<FiveKnowledgeServiceApi>.Instance, Client(new FakeHandler(HttpStatusCode.Unauthorized, "")));

            // A 401 with an empty body throws instead of yielding an empty response.
            await Assert.ThrowsAsync<HttpRequestException>(() => api.GetVideoChannelUrl());
        }

        /// <summary>
        /// The trailing '/' keeps relative request paths appended to the base rather than replacing
        /// its last segment.
        /// </summary>
        private static HttpClient Client(HttpMessageHandler handler) => new HttpClient(handler) { BaseAddress = new Uri("https://knowledge.example/") };

        /// <summary>
        /// Keeps only the last request and body, so a test that makes several calls asserts after
        /// each one.
        /// </summary>
        private class FakeHandler : HttpMessageHandler
        {
            private readonly HttpStatusCode status;
            private readonly string answer;

            public FakeHandler(HttpStatusCode status, string answer)
            {
                this.status = status;
                this.answer = answer;
            }

            public HttpRequestMessage Request { get; private set; }

            public string Body { get; private set; }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Request = request;
                // Null for bodiless requests such as the GET lookup.
                Body = request.Content == null ? null : await request.Content.ReadAsStringAsync();
                return new HttpResponseMessage(status) { Content = new StringContent(answer, Encoding.UTF8, "application/json") };
            }
        }
    }
}
