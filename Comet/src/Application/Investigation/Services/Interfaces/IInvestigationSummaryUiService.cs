/*
 * Declares investigation summary actions: saving, closing with CometFactor navigation models and
 * settings, reopening, a combined save-and-validate that returns a bool, and uploading terms of
 * reference as multipart content.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Comet.Model.Investigation;

using Comet.Model.InvestigationCometFactor;
using Comet.Model.Models.Setting;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services.Interfaces
{
    public interface IInvestigationSummaryUiService : IUiService
    {
        Task SaveInvestigation(InvestigationModel? investigation);
        Task CloseInvestigation(InvestigationModel investigation, List<InvestigationCometFactorNavModel> cometFactors, SettingCollection settings);

        Task ReOpenInvestigation(InvestigationModel investigation);

        /// <summary>
        /// investigation may be null here and in SaveInvestigation, but CloseInvestigation requires
        /// one.
        /// </summary>
        Task<bool> SaveAndValidate(InvestigationModel? investigation,
            List<InvestigationCometFactorNavModel> cometFactors, SettingCollection settings, bool draftReport);
        
        Task UploadTermsOfReference(Guid investigationId,
            MultipartFormDataContent content);
    }
}
