// Stand-in for the COMET REST API server: the in-memory store, one list of JSON documents per resource.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CometApi
{
    /// <summary>
    /// Keeps every record as a JSON object under its resource name. A record's own id is the property
    /// named after the resource plus "Id" (tag -> TagId), matched without regard to case.
    /// </summary>
    public class DocumentStore
    {
        #region Fields
        private readonly Dictionary<string, List<JsonObject>> resources = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<Guid, (byte[] Bytes, string ContentType, string FileName)> files = new();
        private readonly Lock gate = new();
        #endregion

        #region Records
        /// <summary>
        /// Property names ending in "Id" as the model library spells them, so that a new id property is
        /// written as the client's model names it (investigationtask -> investigationTaskId).
        /// </summary>
        private static readonly Dictionary<string, string> IdNames = typeof(Comet.Model.Auth.TokenModel).Assembly.GetTypes()
            .SelectMany(t => t.GetProperties()).Select(p => p.Name).Where(n => n.EndsWith("Id", StringComparison.Ordinal))
            .GroupBy(n => n, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => JsonNamingPolicy.CamelCase.ConvertName(g.First()), StringComparer.OrdinalIgnoreCase);

        public static string IdName(string resource) => RouteTable.Ids.GetValueOrDefault(resource) ?? IdNames.GetValueOrDefault(resource + "Id", resource + "Id");

        public static JsonNode Find(JsonObject document, string name)
        {
            foreach (var property in document)
            {
                if (string.Equals(property.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return property.Value;
                }
            }

            return null;
        }

        public static void Set(JsonObject document, string name, JsonNode value)
        {
            var key = document.Select(p => p.Key).FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)) ?? JsonNamingPolicy.CamelCase.ConvertName(name);
            document[key] = value;
        }

        public static Guid? IdOf(string resource, JsonObject document) =>
            Guid.TryParse(Find(document, IdName(resource))?.ToString(), out var id) ? id : null;

        public List<JsonObject> All(string resource)
        {
            lock (this.gate)
            {
                return this.resources.TryGetValue(resource, out var list) ? list.Select(d => (JsonObject)d.DeepClone()).ToList() : new List<JsonObject>();
            }
        }

        public JsonObject Get(string resource, Guid id) => this.All(resource).FirstOrDefault(d => IdOf(resource, d) == id);

        /// <summary>
        /// The records whose ids the list holds, in its order; ids of no record are passed over.
        /// </summary>
        public List<JsonObject> GetMany(string resource, JsonNode ids) => (ids as JsonArray ?? new JsonArray())
            .Select(i => Guid.TryParse(i?.ToString(), out var id) ? this.Get(resource, id) : null).Where(d => d is not null).ToList();

        /// <summary>
        /// Raised after each write: the resource, the record before (null when new) and after (null when removed).
        /// </summary>
        public event Action<string, JsonObject, JsonObject> Written;

        /// <summary>
        /// Stores the document under the given id (a new one when null) and returns the stored copy.
        /// </summary>
        public JsonObject Save(string resource, JsonObject document, Guid? id = null)
        {
            JsonObject before;
            document = (JsonObject)document.DeepClone();
            var key = id ?? IdOf(resource, document);
            if (key is null || key == Guid.Empty)
            {
                key = Guid.NewGuid();
            }

            Set(document, IdName(resource), key.ToString());

            lock (this.gate)
            {
                if (!this.resources.TryGetValue(resource, out var list))
                {
                    this.resources[resource] = list = new List<JsonObject>();
                }

                var index = list.FindIndex(d => IdOf(resource, d) == key);
                before = index >= 0 ? list[index] : null;
                if (index >= 0)
                {
                    list[index] = document;
                }
                else
                {
                    list.Add(document);
                }
            }

            this.Written?.Invoke(resource, before, (JsonObject)document.DeepClone());
            return (JsonObject)document.DeepClone();
        }

        public bool Remove(string resource, Guid id)
        {
            var removed = new List<JsonObject>();
            lock (this.gate)
            {
                if (this.resources.TryGetValue(resource, out var list))
                {
                    removed = list.FindAll(d => IdOf(resource, d) == id);
                    list.RemoveAll(removed.Contains);
                }
            }

            removed.ForEach(d => this.Written?.Invoke(resource, d, null));
            return removed.Count > 0;
        }

        /// <summary>
        /// True when a record of another resource (or another record of this one) holds the id in one of
        /// its properties, as a value or inside an array; a change log's entry tells of a record without using it.
        /// </summary>
        public bool IsReferenced(string resource, Guid id)
        {
            lock (this.gate)
            {
                var text = id.ToString();
                return this.resources.Where(r => !Handlers.IsLog(r.Key)).Any(r => r.Value.Any(d =>
                    !(string.Equals(r.Key, resource, StringComparison.OrdinalIgnoreCase) && IdOf(resource, d) == id)
                    && d.Any(p => !string.Equals(p.Key, IdName(r.Key), StringComparison.OrdinalIgnoreCase) && Holds(p.Value, text))));
            }
        }

        public static bool Holds(JsonNode node, string value) => node switch
        {
            JsonArray array => array.Any(item => Holds(item, value)),
            JsonObject inner => inner.Any(p => Holds(p.Value, value)),
            JsonValue => string.Equals(node.ToString(), value, StringComparison.OrdinalIgnoreCase),
            _ => false,
        };
        #endregion

        #region Files
        public void SaveFile(Guid id, byte[] bytes, string contentType, string fileName)
        {
            lock (this.gate)
            {
                this.files[id] = (bytes, contentType, fileName);
            }
        }

        public (byte[] Bytes, string ContentType, string FileName)? GetFile(Guid id)
        {
            lock (this.gate)
            {
                return this.files.TryGetValue(id, out var file) ? file : null;
            }
        }
        #endregion
    }
}
