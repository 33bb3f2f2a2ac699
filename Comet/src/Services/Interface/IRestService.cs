/*
 * Declares the HTTP calls the app's services use: typed GET, POST and PUT with JSON bodies, a file
 * post that sends the given content as is, byte and stream reads, and token removal.
 */
using System.IO;
using System.Net.Http;

namespace Comet.Services.Interface
{
    /// <summary>
    /// JSON calls to the API, relative to the HttpClient's base address. A failed call throws
    /// HttpRequestException carrying the status code.
    /// </summary>
    public interface IRestService
    {
        Task<List<T>> GetAllAsync<T>(string url);
        Task<T> GetByIdAsync<T>(string url);
        Task<T> GetAsync<T>(string url);
        Task<string> GetAsync(string url);
        Task<T> PostAsync<T>(string url, object model);
        Task<T> PostAsync<T>(string url, object model, bool recordCheckOut);
        Task<TResult> PostAsync<TResult, TModel>(string url, TModel model);
        Task<bool> PostAsync(string url, object model, bool recordCheckOut);
        Task<T> PostFileAsync<T>(string url, HttpContent content, bool recordCheckOut);
        Task<T> PutAsync<T>(string url, T model);
        Task<T> PutAsync<T>(string url, object model);
        Task PutAsync(string url, object model);
        /// <summary>
        /// Both DeleteAsync overloads take the id apart from the url and send it as a last path
        /// segment, url/id.
        /// </summary>
        Task<bool> DeleteAsync(string url, Guid id);
        Task<T> DeleteAsync<T>(string url, Guid id);
        Task<byte[]> ReadByteAsyncById(string url, bool recordCheckOut = true);
        Task<Stream> ReadStreamAsyncById(string url);
        /// <summary>
        /// Clears only the client's default Authorization header.
        /// </summary>
        void RemoveToken();
    }
}
