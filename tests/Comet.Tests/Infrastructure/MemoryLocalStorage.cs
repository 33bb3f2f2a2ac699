/*
 * Keeps browser local storage in a dictionary of raw strings and implements the storage service
 * the program injects. Typed writes serialize to JSON with the web defaults, and string writes
 * store the text as given. Typed reads reverse this: they deserialize JSON, and they return
 * plain-text strings untouched, so a value written either way reads back the same.
 */
using System.Text.Json;
using Blazored.LocalStorage;

namespace Comet.Tests.Infrastructure
{
    /// <summary>
    /// Browser local storage for tests: the bUnit JS runtime has none, and the program keeps its
    /// token and culture there.
    /// </summary>
    public sealed class MemoryLocalStorage : ILocalStorageService
    {
        /// <summary>
        /// Holds each key's raw text, which is JSON from the typed setter or plain text from the
        /// string setter.
        /// </summary>
        private readonly Dictionary<string, string> items = new();

        public event EventHandler<ChangingEventArgs> Changing;
        public event EventHandler<ChangedEventArgs> Changed;

        public ValueTask ClearAsync(CancellationToken cancellationToken = default)
        {
            this.items.Clear();
            return ValueTask.CompletedTask;
        }

        public ValueTask<T> GetItemAsync<T>(string key, CancellationToken cancellationToken = default)
        {
            // A missing key gives default(T): null for strings and objects, 0 for numbers.
            if (!this.items.TryGetValue(key, out var value))
            {
                return ValueTask.FromResult(default(T));
            }

            // A string stored as plain text comes back as it is, as in the browser.
            if (typeof(T) == typeof(string) && !value.StartsWith('"'))
            {
                // A value written with the string setter, such as abc, has no leading quote and
                // would not parse as JSON. A string written with the typed setter is stored as
                // "abc" with quotes and goes on to be deserialized.
                return ValueTask.FromResult((T)(object)value);
            }

            // The web options match those used when writing, with camel-case names and
            // case-insensitive reads, so models round-trip.
            return ValueTask.FromResult(JsonSerializer.Deserialize<T>(value, JsonSerializerOptions.Web));
        }

        public ValueTask<string> GetItemAsStringAsync(string key, CancellationToken cancellationToken = default) =>
            ValueTask.FromResult(this.items.GetValueOrDefault(key));

        public ValueTask<string> KeyAsync(int index, CancellationToken cancellationToken = default) =>
            ValueTask.FromResult(this.items.Keys.ElementAtOrDefault(index));

        public ValueTask<IEnumerable<string>> KeysAsync(CancellationToken cancellationToken = default) =>
            ValueTask.FromResult<IEnumerable<string>>(this.items.Keys.ToList());

        public ValueTask<bool> ContainKeyAsync(string key, CancellationToken cancellationToken = default) =>
            ValueTask.FromResult(this.items.ContainsKey(key));

        public ValueTask<int> LengthAsync(CancellationToken cancellationToken = default) =>
            ValueTask.FromResult(this.items.Count);

        public ValueTask RemoveItemAsync(string key, CancellationToken cancellationToken = default)
        {
            // Removing a key that is not there does nothing.
            this.items.Remove(key);
            return ValueTask.CompletedTask;
        }

        public ValueTask RemoveItemsAsync(IEnumerable<string> keys, CancellationToken cancellationToken = default)
        {
            foreach (var key in keys)
            {
                this.items.Remove(key);
            }

            return ValueTask.CompletedTask;
        }

        public ValueTask SetItemAsync<T>(string key, T data, CancellationToken cancellationToken = default)
        {
            // An existing key is overwritten; a string written here is stored with JSON quotes.
            this.items[key] = JsonSerializer.Serialize(data, JsonSerializerOptions.Web);
            return ValueTask.CompletedTask;
        }

        public ValueTask SetItemAsStringAsync(string key, string data, CancellationToken cancellationToken = default)
        {
            this.items[key] = data;
            return ValueTask.CompletedTask;
        }
    }
}
