using Comet.Common.Enums;
using Comet.Model.Models.Case;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;

/// <summary>
/// Provides functionality for managing case dashboard data and filtering within the application.
/// </summary>
public class CaseDashboardUiService : ICaseDashboardUiService
{
    // Service responsible for accessing case data through REST API calls
    private readonly ICaseRestService caseRestService;

    // ReplaySubject to hold and replay the latest list of cases
    private readonly ReplaySubject<List<CaseModel>> caseDataSubject = new(1);

    // ReplaySubject to hold and replay the latest case filter type
    private readonly ReplaySubject<string> caseFilterSubject = new(1);

    // ReplaySubject to hold and replay the latest filtered list of new cases
    private readonly ReplaySubject<List<CaseModel>> newCaseDataFilterSubject = new(1);

    /// <summary>
    /// Constructs a new instance of the <see cref="CaseDashboardUiService"/> class.
    /// </summary>
    /// <param name="caseRestService">The REST service used to retrieve case data.</param>
    public CaseDashboardUiService(ICaseRestService caseRestService)
    {
        this.caseRestService = caseRestService;
    }

    /// <summary>
    /// Gets an observable stream of the case data.
    /// </summary>
    public IObservable<List<CaseModel>> CaseDataSubject => caseDataSubject.AsObservable();

    /// <summary>
    /// Gets an observable sequence of new case data filtered for new reports and manager review.
    /// </summary>
    public IObservable<List<CaseModel>> NewCaseDataFilterSubject => newCaseDataFilterSubject.AsObservable();

    /// <summary>
    /// Gets an observable sequence representing the currently selected case filter type.
    /// </summary>
    public IObservable<string> CaseFilterSubject => caseFilterSubject.AsObservable();

    /// <summary>
    /// Retrieves case data for charts and populates the internal case data subjects.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task GetCaseData()
    {
        var result = await caseRestService.GetCasesForCharts();

        // On a null result neither subject is pushed, so subscribers keep the previous lists and
        // are not told of any change.
        if (result != null)
        {
            // Notify all case data subscribers
            caseDataSubject.OnNext(result);

            // Filter and notify new case subscribers
            var newCaseDataFilterAsync = new List<CaseModel>();

            foreach (var resultCase in result)
            {
                // Only New and ManagerReview cases count as new here. Other statuses stay in the
                // full list but are left out of this filtered stream.
                if (resultCase.Status == CaseStatusEnum.Status.New || resultCase.Status ==                CaseStatusEnum.Status.ManagerReview)
                {
                    newCaseDataFilterAsync.Add(resultCase);
                }
            }

            // The filtered list is pushed even when it is empty, so a screen that last showed
            // pending cases sees them clear.
            newCaseDataFilterSubject.OnNext(newCaseDataFilterAsync);
        }
    }

    /// <summary>
    /// Sets the selected filter for cases within the application.
    /// </summary>
    /// <param name="filter">The filter string to apply, typically representing a case status or category.</param>
    public void SetCaseFilter(string filter)
    {
        // Only the latest filter is replayed to new subscribers. The string is passed on as given
        // and not checked.
        caseFilterSubject.OnNext(filter);
    }

    /// <summary>
    /// Archives a case by its ID and refreshes the case data.
    /// </summary>
    /// <param name="id">The ID of the case to archive.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task ArchiveCase(Guid id)
    {
        await caseRestService.ArchiveCase(id);
        // Reloading after archiving pushes fresh values to both the full and the filtered stream.
        await GetCaseData();
    }
}
