/*
 * Sends data set and data set value requests through IRestService, using the two route constants.
 * Reads and writes return the model from the reply, while deletes return nothing. Each call
 * catches every exception and passes it to LogException, so a failure reaches the caller as null
 * or as silence. Separately, it holds the ids of expanded data sets in a behavior subject, which
 * any component can set and observe.
 */
using Comet.Model.Models.DataSet;
using Comet.Services.Interface;
using Comet.UiServices.Interface;
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;

/// <summary>
/// Reads and writes data sets and their values; a failed write is logged and gives null, which the
/// rows show as an error.
/// </summary>
public class DataSetUiService : RestServiceBase, IDataSetUiService
{
    /// <summary>
    /// The base route for data sets; ids are appended as "/id" for updates.
    /// </summary>
    private const string url = "dataset";
    /// <summary>
    /// The base route for data set values, used the same way as the data set route.
    /// </summary>
    private const string valueUrl = "datasetvalue";
    private readonly IRestService restService;
    /// <summary>
    /// The subject starts with an empty list, so a new subscriber always gets a value at once and
    /// never waits for the first set.
    /// </summary>
    private readonly BehaviorSubject<List<Guid>> expandedDataSets = new(new List<Guid>());

    public DataSetUiService(IRestService restService, ILogger<DataSetUiService> logger)
        : base(logger) => this.restService = restService;

    public IObservable<List<Guid>> ExpandedDataSets => expandedDataSets.AsObservable();

    public void SetExpandedDataSets(List<Guid> expandedDataSets)
    {
        // The caller's list instance itself is pushed, not a copy, so changing it afterwards
        // changes what subscribers already hold.
        this.expandedDataSets.OnNext(expandedDataSets);
    }

    public async Task<List<DataSetModel>> GetDataSetsAsync()
    {
        try
        {
            return await restService.GetAllAsync<DataSetModel>(url);
        }
        catch (Exception e)
        {
            // Unlike the rest services, LogException is called here without a method name.
            this.LogException(e);
            return null;
        }
    }

    public async Task<DataSetModel> CreateDataSetAsync(DataSetModel dataSet)
    {
        try
        {
            // The data set is posted as the body, and the created record is read back.
            return await restService.PostAsync<DataSetModel>(url, dataSet);
        }
        catch (Exception e)
        {
            this.LogException(e);
            return null;
        }
    }

    public async Task<DataSetModel> UpdateDataSetAsync(Guid dataSetId, DataSetModel dataSet)
    {
        try
        {
            // For an id in the default Guid format this gives a path such as
            // "dataset/3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            return await restService.PutAsync<DataSetModel>($"{url}/{dataSetId}", dataSet);
        }
        catch (Exception e)
        {
            this.LogException(e);
            return null;
        }
    }

    public async Task DeleteDataSetAsync(Guid dataSetId)
    {
        try
        {
            // The id is passed apart from the route, and a failure is only logged.
            await restService.DeleteAsync(url, dataSetId);
        }
        catch (Exception e)
        {
            this.LogException(e);
        }
    }

    public async Task<DataSetValueModel> CreateDataSetValueAsync(DataSetValueModel dataSetValue)
    {
        try
        {
            // A value is created on its own route, not nested under its data set's route.
            return await restService.PostAsync<DataSetValueModel>(valueUrl, dataSetValue);
        }
        catch (Exception e)
        {
            this.LogException(e);
            return null;
        }
    }

    public async Task<DataSetValueModel> UpdateDataSetValueAsync(Guid dataSetValueId, DataSetValueModel dataSetValue)
    {
        try
        {
            // The path is built the same way as for data sets, but on the value route.
            return await restService.PutAsync<DataSetValueModel>($"{valueUrl}/{dataSetValueId}", dataSetValue);
        }
        catch (Exception e)
        {
            this.LogException(e);
            return null;
        }
    }

    public async Task DeleteDataSetValueAsync(Guid dataSetValueId)
    {
        try
        {
            await restService.DeleteAsync(valueUrl, dataSetValueId);
        }
        catch (Exception e)
        {
            // A failed value delete is logged and otherwise silent, so callers cannot tell it from
            // one that succeeded.
            this.LogException(e);
        }
    }
}
