/*
 * Every public call goes through SendAsync, which builds the request, adds the token read from
 * local storage, sends it and throws on a failure status; ReadAsync then parses the body as JSON.
 * ToJson writes bodies with web defaults, so property names are camelCase and reads ignore case.
 * Each method disposes its response with using, except the stream read, which leaves the open
 * response to its caller.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Blazored.LocalStorage;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services
{
    /// <summary>
    /// IRestService over the shared HttpClient. Each request carries the stored access token as a
    /// bearer header; a non-success status throws HttpRequestException with that status.
    /// recordCheckOut is taken as the callers pass it; the API here keeps no check-out record.
    /// </summary>
    public class RestService : IRestService, ITransientService
    {
        #region Fields
        /// <summary>
        /// One static instance serves all requests for both writing and reading, so serializer
        /// metadata built on first use is reused.
        /// </summary>
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
        private readonly HttpClient httpClient;
        private readonly ILocalStorageService localStorage;
        #endregion

        #region Constructor
        public RestService(HttpClient httpClient, ILocalStorageService localStorage)
        {
            this.httpClient = httpClient;
            this.localStorage = localStorage;
        }
        #endregion

        #region Methods
        public async Task<List<T>> GetAllAsync<T>(string url)
        {
            // A 204 or empty body gives null, not an empty list, because ReadAsync returns the
            // type's default.
            return await GetAsync<List<T>>(url);
        }

        public async Task<T> GetByIdAsync<T>(string url)
        {
            return await GetAsync<T>(url);
        }

        public async Task<T> GetAsync<T>(string url)
        {
            using var response = await SendAsync(HttpMethod.Get, url, null);
            return await ReadAsync<T>(response);
        }

        public async Task<string> GetAsync(string url)
        {
            using var response = await SendAsync(HttpMethod.Get, url, null);
            return await response.Content.ReadAsStringAsync();
        }

        public async Task<T> PostAsync<T>(string url, object model)
        {
            using var response = await SendAsync(HttpMethod.Post, url, ToJson(model));
            return await ReadAsync<T>(response);
        }

        public async Task<T> PostAsync<T>(string url, object model, bool recordCheckOut)
        {
            return await PostAsync<T>(url, model);
        }

        public async Task<TResult> PostAsync<TResult, TModel>(string url, TModel model)
        {
            // TModel only fixes the static type; ToJson serializes by the runtime type anyway.
            return await PostAsync<TResult>(url, model);
        }

        public async Task<bool> PostAsync(string url, object model, bool recordCheckOut)
        {
            using var response = await SendAsync(HttpMethod.Post, url, ToJson(model));
            // SendAsync has already thrown on any failure status, so a value returned here is
            // true.
            return response.IsSuccessStatusCode;
        }

        public async Task<T> PostFileAsync<T>(string url, HttpContent content, bool recordCheckOut)
        {
            // The given content is sent as is, for example multipart form data, and not passed
            // through ToJson.
            using var response = await SendAsync(HttpMethod.Post, url, content);
            return await ReadAsync<T>(response);
        }

        public async Task<T> PutAsync<T>(string url, T model)
        {
            // The cast selects the object overload; without it this call would bind to itself and
            // recurse without end.
            return await PutAsync<T>(url, (object)model);
        }

        public async Task<T> PutAsync<T>(string url, object model)
        {
            using var response = await SendAsync(HttpMethod.Put, url, ToJson(model));
            return await ReadAsync<T>(response);
        }

        public async Task PutAsync(string url, object model)
        {
            using var response = await SendAsync(HttpMethod.Put, url, ToJson(model));
        }

        public async Task<bool> DeleteAsync(string url, Guid id)
        {
            // The id becomes the last path segment: a url of items and an id give items/ followed
            // by that id.
            using var response = await SendAsync(HttpMethod.Delete, $"{url}/{id}", null);
            return response.IsSuccessStatusCode;
        }

        public async Task<T> DeleteAsync<T>(string url, Guid id)
        {
            using var response = await SendAsync(HttpMethod.Delete, $"{url}/{id}", null);
            return await ReadAsync<T>(response);
        }

        public async Task<byte[]> ReadByteAsyncById(string url, bool recordCheckOut = true)
        {
            using var response = await SendAsync(HttpMethod.Get, url, null);
            return await response.Content.ReadAsByteArrayAsync();
        }

        public async Task<Stream> ReadStreamAsyncById(string url)
        {
            // The response is not disposed here, as the caller reads the stream after return.
            var response = await SendAsync(HttpMethod.Get, url, null);
            return await response.Content.ReadAsStreamAsync();
        }

        public void RemoveToken()
        {
            // SendAsync sets Authorization on each request from local storage, so requests sent
            // here still carry a token while one is stored.
            this.httpClient.DefaultRequestHeaders.Authorization = null;
        }

        private static HttpContent ToJson(object model)
        {
            // A null model sends no body. The runtime type decides which properties are written,
            // so a derived type keeps its own properties.
            return model == null ? null : JsonContent.Create(model, model.GetType(), options: jsonOptions);
        }

        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, HttpContent content)
        {
            var request = new HttpRequestMessage(method, url) { Content = content };
            // Read on each request, so a token stored or removed after construction takes effect
            // on the next call.
            var token = await this.localStorage.GetItemAsStringAsync("access_token");
            if (!string.IsNullOrWhiteSpace(token))
            {
                // Trim drops the quotes that remain when the token was stored as a JSON string.
                request.Headers.Authorization = new AuthenticationHeaderValue("bearer", token.Trim('"'));
            }

            var response = await this.httpClient.SendAsync(request);
            if (!response.IsSuccessStatusCode)
            {
                var statusCode = response.StatusCode;
                // Disposed here because the caller's using never receives this response.
                response.Dispose();
                // For example, a 404 on GET items gives the message GET items answered 404
                // NotFound. and an exception StatusCode of NotFound.
                throw new HttpRequestException($"{method} {url} answered {(int)statusCode} {statusCode}.", null, statusCode);
            }

            return response;
        }

        private static async Task<T> ReadAsync<T>(HttpResponseMessage response)
        {
            // 204 and empty bodies read as the type's default.
            if (response.Content.Headers.ContentLength == 0 || response.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                return default;
            }

            // A missing Content-Length reads as null rather than 0, so such bodies are still
            // parsed.
            return await response.Content.ReadFromJsonAsync<T>(jsonOptions);
        }
        #endregion
    }
}
