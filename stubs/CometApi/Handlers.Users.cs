// Stand-in for the COMET REST API server: what it derives in the users and groups it answers.
using System.Text.Json.Nodes;

namespace CometApi
{
    public static partial class Handlers
    {
        /// <summary>
        /// A user as the server answers it: with the group its group id names.
        /// </summary>
        private static void DeriveUser(JsonObject user, JsonObject signedIn, DocumentStore store) =>
            DocumentStore.Set(user, "group", Held(store, "group", user));

        /// <summary>
        /// A group as the server answers it: the names of the users given it, joined by ", ".
        /// </summary>
        private static void DeriveGroup(JsonObject group, JsonObject signedIn, DocumentStore store) =>
            DocumentStore.Set(group, "groupUsers", string.Join(", ", store.All("user")
                .Where(u => TextOf(u, "groupId") == DocumentStore.IdOf("group", group)?.ToString()).Select(FullName)));
    }
}
