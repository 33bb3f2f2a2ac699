/*
 * Caches consequence records fetched over REST and pushes each fresh list to UI subscribers.
 * Create and update call the REST service, then reload the whole list; after a delete, subscribers
 * keep the old list until LoadConsequences runs again.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Model.Consequence;
using Comet.Shared.Abstractions;
using Comet.Reliability.Services.Interfaces;
using Comet.RestServices.Interfaces;

namespace Comet.Reliability.Services;

public class ConsequencesUiService : IConsequencesUiService, IUiService
{
    private readonly IConsequenceRestService consequenceRestService;
    
    /// <summary>
    /// Buffer size 1 replays only the latest list to late subscribers; nothing is emitted before
    /// the first load.
    /// </summary>
    private readonly ReplaySubject<IEnumerable<ConsequenceModel>> consequencesSubject = 
        new ReplaySubject<IEnumerable<ConsequenceModel>>(1);

    public ConsequencesUiService(IConsequenceRestService consequenceRestService)
    {
        this.consequenceRestService = consequenceRestService;
    }

    /// <summary>
    /// AsObservable hides the subject so callers cannot push lists themselves.
    /// </summary>
    public IObservable<IEnumerable<ConsequenceModel>> Consequences => consequencesSubject.AsObservable();

    public async Task LoadConsequences()
    {
        var consequences = await consequenceRestService.GetAllAsync(); 
        consequencesSubject.OnNext(consequences);
    }

    public async Task CreateConsequence(ConsequenceUpdateModel consequence)
    {
        await consequenceRestService.PostAsync(consequence);
        // Reload only after the post completes so the emitted list includes the new record.
        await LoadConsequences();
    }

    public async Task UpdateConsequence(Guid consequenceId, ConsequenceUpdateModel consequence)
    {
        await consequenceRestService.PutAsync(consequenceId, consequence);
        await LoadConsequences();
    }

    public Task<ConsequenceUpdateModel> GetConsequenceById(Guid consequenceId)
    {
        return consequenceRestService.GetByIdAsync(consequenceId);
    }

    public async Task DeleteConsequence(Guid consequenceId)
    {
        await consequenceRestService.DeleteAsync(consequenceId);
    }
}
