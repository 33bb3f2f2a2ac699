using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Application.Investigation.HumanFactorsAnalysis;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.PerformanceFactor;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Human Factor Analysis Ui Service
    /// </summary>
    public interface IHumanFactorAnalysisUiService : IUiService
    {
        /// <summary>
        /// Gets Human Factors
        /// </summary>
        IObservable<List<InvestigationCometFactorNavModel>> HumanFactors { get; }
        /// <summary>
        /// Gets Performance Factors
        /// </summary>
        IObservable<List<PerformanceFactorModel>> PerformanceFactors { get; }
        /// <summary>
        /// Gets Selected Performance Factors
        /// </summary>
        IObservable<List<PerformanceFactorModel>> SelectedPerformanceFactors { get; }
        /// <summary>
        /// Gets Current Human Factor 
        /// </summary>
        IObservable<InvestigationCometFactorNavModel> CurrentHumanFactor { get; }
        /// <summary>
        /// Gets PIF Tab
        /// </summary>
        IObservable<int> PifTab { get; }
        /// <summary>
        /// Gets Failure Stage Tab
        /// </summary>
        IObservable<int> FailureStageTab { get; }
        /// <summary>
        /// Gets HF Post Model
        /// </summary>
        IObservable<HFPostModel> HfPostModel { get; }
        /// <summary>
        /// Human Factor Analysis Service Initializing
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task InitAsync(Guid investigationId);
        /// <summary>
        /// Load Current Human Factor 
        /// </summary>
        /// <param name="selectedHumanFactor"></param>
        void LoadCurrentHumanFactor(InvestigationCometFactorNavModel selectedHumanFactor);
        /// <summary>
        /// Load Current Human Factor by Id
        /// </summary>
        /// <param name="humanFactorId"></param>
        /// <returns></returns>
        Task LoadCurrentHumanFactorById(Guid humanFactorId);
        /// <summary>
        /// Updates Human Factor
        /// </summary>
        /// <param name="cometFactorId"></param>
        /// <param name="cometFactor"></param>
        /// <returns></returns>
        Task<InvestigationCometFactorModel> UpdateHumanFactor(Guid cometFactorId, InvestigationCometFactorNavModel cometFactor);
        /// <summary>
        /// Handles PIF Update
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task HandlePifUpdate(Guid investigationId);
        /// <summary>
        /// Load Selected Performance Factors
        /// </summary>
        /// <param name="selectedPerformanceFactorsModels"></param>
        void LoadSelectedPerformanceFactors(List<PerformanceFactorModel> selectedPerformanceFactorsModels);
        /// <summary>
        /// Load PIF Tabs
        /// </summary>
        /// <param name="currentTab"></param>
        void LoadPifTab(int currentTab);
        /// <summary>
        /// Load Failure Stage Tabs
        /// </summary>
        /// <param name="currentTab"></param>
        void LoadFailureStageTab(int currentTab);
        /// <summary>
        /// Triggers Failure Stage
        /// </summary>
        void FailureStageTabChanged();
        /// <summary>
        /// Removes Failure Stage
        /// </summary>
        /// <returns></returns>
        Task RemoveFailureStage();


    }
}
