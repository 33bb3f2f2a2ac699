/*
 * Declares an expert extension UI contract: observable lists of category-question answers and
 * witness-interview notes, plus async loaders that each take the extension investigation id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.ExtensionCategoryQuestion;
using Comet.Model.ExtensionInfoItemNote;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services.Interfaces
{
    public interface IExpertExtensionUiService : IUiService
    {
        IObservable<List<ExtensionCategoryQuestionModel>> Answers { get; }
        IObservable<List<ExtensionInfoItemNoteModel>> WitnessInterviews { get; } 
            
        Task LoadQuestionData(Guid extensionInvestigationId);
            
        Task LoadAnswers(Guid extensionInvestigationId); 
        Task LoadWitnessInterviews(Guid extensionInvestigationId);     
        
        /// <summary>
        /// Takes only the extension investigation id, with no question or answer id, and returns
        /// nothing.
        /// </summary>
        Task ToggleAnswerConsidered(Guid extensionInvestigationId);
    }
}
