using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Model.ScoringSet;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class ScoringSetUiService : IScoringSetUiService, IUiService
{
  private readonly IScoringSetRestService scoringSetRestService;
  /// <summary>
  /// Replays only the latest list, so any new subscriber or FirstOrDefaultAsync call gets the
  /// current list at once and never waits for the next change.
  /// </summary>
  private readonly ReplaySubject<List<ScoringSetModel>> scoringSetsSubject = new(1);
  private readonly ReplaySubject<ScoringSetModel> currentScoringSetSubject = new(1);

  public ScoringSetUiService(IScoringSetRestService scoringSetRestService)
  {
    this.scoringSetRestService = scoringSetRestService;
  }

  /// <summary>
  ///   The scoring sets
  /// </summary>
  public IObservable<List<ScoringSetModel>> ScoringSets => scoringSetsSubject.AsObservable();

  /// <summary>
  ///   The current scoring set
  /// </summary>
  public IObservable<ScoringSetModel> CurrentScoringSet => currentScoringSetSubject.AsObservable();

  /// <summary>
  ///   Adds the provided scoring set
  /// </summary>
  /// <param name="scoringSet">The scoring set to add</param>
  /// <returns>A task for any activity that may be processed</returns>
  public async Task<ScoringSetModel> AddScoringSetAsync(ScoringSetModel scoringSet)
  {
    var response = await scoringSetRestService.PostAsync(scoringSet);
    if (response != null)
    {
      // Copies the cached list rather than mutating it, so subscribers holding the old list see no
      // change; an empty list stands in if none was ever published.
      var currentScoringSets = new List<ScoringSetModel>((await scoringSetsSubject.FirstOrDefaultAsync()) ?? new List<ScoringSetModel>());
      currentScoringSets.Add(response);
      // Every list published after a change is re-sorted by Name, so the new item never stays at
      // the end.
      scoringSetsSubject.OnNext(currentScoringSets.OrderBy(s => s.Name).ToList());
      // The newly created set becomes the current selection.
      currentScoringSetSubject.OnNext(response);
    }

    return response;
  }

  /// <summary>
  ///   Updates the provided scoring set
  /// </summary>
  /// <param name="scoringSet">The scoring set to update</param>
  /// <returns>A task for any activity that may be processed</returns>
  public async Task<ScoringSetModel> UpdateScoringSetAsync(ScoringSetModel scoringSet)
  {
    var response = await scoringSetRestService.PutAsync(scoringSet.ScoringSetId, scoringSet);
    if (response != null)
    {
      var currentScoringSets = new List<ScoringSetModel>((await scoringSetsSubject.FirstOrDefaultAsync()) ?? new List<ScoringSetModel>());
      var index = currentScoringSets.FindIndex(s => s.ScoringSetId == response.ScoringSetId);
      // A set missing from the cached list is appended rather than dropped, so the list still ends
      // up holding the server's copy.
      if (index == -1)
      {
        currentScoringSets.Add(response);
      }
      else
      {
        currentScoringSets[index] = response;
      }

      scoringSetsSubject.OnNext(currentScoringSets.OrderBy(s => s.Name).ToList());
      currentScoringSetSubject.OnNext(response);
    }

    return response;
  }

  /// <summary>
  ///   Deletes the scoring set with the provided Id
  /// </summary>
  /// <param name="scoringSetId">The Id of the scoring set to delete</param>
  /// <returns>A task for any activity that may be processed</returns>
  public async Task DeleteScoringSetAsync(Guid scoringSetId)
  {
    // After deletion the whole list is reloaded from the server instead of removing the entry
    // locally.
    await scoringSetRestService.DeleteAsync(scoringSetId);
    var result = await scoringSetRestService.GetAllAsync();

    scoringSetsSubject.OnNext(result.OrderBy(s => s.Name).ToList());
    // Selects the last set of the server's order, not of the sorted list; an empty ScoringSetModel
    // is published when none remain.
    currentScoringSetSubject.OnNext(result.LastOrDefault() ?? new ScoringSetModel());
  }

  /// <summary>
  ///   Initializes the currently active scoring set
  /// </summary>
  /// <returns>A task for any activity that may be processed</returns>
  public async Task InitAsync()
  {
    await LoadAllScoringSetsAsync();
    // Assumes a list was published by the load above; with no list at all, FirstOrDefault here
    // would be called on null.
    var existingScoringSets = await scoringSetsSubject.FirstOrDefaultAsync();
    currentScoringSetSubject.OnNext(existingScoringSets.FirstOrDefault() ?? new ScoringSetModel());
  }

  /// <summary>
  ///   Sets the currently selected scoring set
  /// </summary>
  /// <param name="selected">The scoring set to display</param>
  /// <returns>A task for any activity that may be processed</returns>
  public async Task SetCurrentScoringSetAsync(ScoringSetModel selected)
  {
    var existingScoringSets = await scoringSetsSubject.FirstOrDefaultAsync();
    // Matching by ScoringSetId means the selection is always the cached instance, not the caller's
    // object.
    var currentScoringSet = existingScoringSets.FirstOrDefault(s => s.ScoringSetId == selected.ScoringSetId);
    currentScoringSetSubject.OnNext(currentScoringSet ?? new ScoringSetModel());
  }

  /// <summary>
  /// Loads current scoring set data
  /// </summary>
  /// <returns>A task for any activity that may be processed</returns>
  public async Task LoadCurrentScoringSetAsync()
  {
    var currentScoringSet = await currentScoringSetSubject.FirstOrDefaultAsync();
    if (currentScoringSet != null)
    {
      var currentScoringSets = await scoringSetsSubject.FirstOrDefaultAsync();
      if (currentScoringSets != null)
      {
        // IndexOf uses the model's equality, so the current set must still be present in the
        // cached list for a refresh to happen.
        var index = currentScoringSets.IndexOf(currentScoringSet);
        if (index > -1)
        {
          var response = await scoringSetRestService.GetByIdAsync(currentScoringSet.ScoringSetId);
          // Works on a copy so earlier subscribers keep the list they were given.
          currentScoringSets = [.. currentScoringSets];
          currentScoringSets[index] = response;
          scoringSetsSubject.OnNext(currentScoringSets);
          currentScoringSetSubject.OnNext(response);
        }
      }
    }
  }

  /// <summary>
  /// Loads all scoring sets from the service
  /// </summary>
  /// <returns>A task for any activity that may be processed</returns>
  public async Task LoadAllScoringSetsAsync()
  {
    var result = await scoringSetRestService.GetAllAsync();
    // Published in the server's order, unlike the Name-sorted lists from add, update and delete.
    scoringSetsSubject.OnNext(result);
  }

  /// <summary>
  /// Gets an existing scoring set by its Id
  /// </summary>
  /// <param name="scoringSetId">The Id of the scoring set</param>
  /// <returns>A task containing the scoring set</returns>
  public async Task<ScoringSetModel> GetScoringSetByIdAsync(Guid scoringSetId)
  {
    return await scoringSetRestService.GetByIdAsync(scoringSetId);
  }
}
