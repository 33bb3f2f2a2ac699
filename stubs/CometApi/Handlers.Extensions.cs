// Stand-in for the COMET REST API server: the Expert Extensions an investigation reads (another program makes them).
using System.Text.Json.Nodes;

namespace CometApi
{
    public static partial class Handlers
    {
        /// <summary>
        /// The guidance questions of an extension investigation, as its side bar lists them: each answer it holds (of the route's
        /// store), read as the question answered, with the answer's id, its notes and whether it was considered.
        /// </summary>
        private static Task<IResult> ConsiderationsAsync(HttpContext context, DocumentStore store, Route route, Guid id)
        {
            return Task.FromResult(Results.Json(Select(store, route.Store, Keys(context, route), route, context).Select(answer =>
            {
                var question = Held(store, "extensioncategoryquestion", answer) ?? new JsonObject();
                DocumentStore.Set(question, "answerId", DocumentStore.IdOf(route.Store, answer)?.ToString());
                DocumentStore.Set(question, "answerNotes", Field(answer, "notes"));
                DocumentStore.Set(question, "considered", Field(answer, "considered"));
                return question;
            }).ToList(), Json));
        }
    }
}
