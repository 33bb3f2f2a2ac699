using Comet.Model.Models.DataSet;
using Comet.Shared.Abstractions;

namespace Comet.UiServices.Interface;

/// <summary>
/// Data sets and their values for the admin page and the question editor, and which data set rows
/// are open on the page.
/// </summary>
public interface IDataSetUiService : IUiService
{
    IObservable<List<Guid>> ExpandedDataSets { get; }

    void SetExpandedDataSets(List<Guid> expandedDataSets);

    Task<List<DataSetModel>> GetDataSetsAsync();

    /// <summary>
    /// Null when the data set was not created.
    /// </summary>
    Task<DataSetModel> CreateDataSetAsync(DataSetModel dataSet);

    Task<DataSetModel> UpdateDataSetAsync(Guid dataSetId, DataSetModel dataSet);

    Task DeleteDataSetAsync(Guid dataSetId);

    Task<DataSetValueModel> CreateDataSetValueAsync(DataSetValueModel dataSetValue);

    Task<DataSetValueModel> UpdateDataSetValueAsync(Guid dataSetValueId, DataSetValueModel dataSetValue);

    Task DeleteDataSetValueAsync(Guid dataSetValueId);
}
