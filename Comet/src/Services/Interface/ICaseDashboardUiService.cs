using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.Case;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Case Dashboard Ui Service
    /// </summary>
    public interface ICaseDashboardUiService : IUiService
    {
        /// <summary>
        /// Gets Case Data Values
        /// </summary>
        IObservable<List<CaseModel>> CaseDataSubject { get; }
        /// <summary>
        /// Gets New Case Data Filter Values
        /// </summary>
        IObservable<List<CaseModel>> NewCaseDataFilterSubject { get; }
        /// <summary>
        /// Gets Case Filter Values
        /// </summary>
        IObservable<string> CaseFilterSubject { get; }
        /// <summary>
        /// Gets Case Data 
        /// </summary>
        /// <returns></returns>
        Task GetCaseData();
        /// <summary>
        /// Archives Case 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task ArchiveCase(Guid id);
        /// <summary>
        /// Sets Case Filter
        /// </summary>
        /// <param name="filter"></param>
        void SetCaseFilter(string filter);
    }
}
