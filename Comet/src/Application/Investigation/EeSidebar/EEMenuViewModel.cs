/*
 * Holds the bindable state for the expert extension menu. InitAsync subscribes to the answers,
 * witness-interview and current-investigation streams, then asks the expert extension service to
 * load question data for the given id. Incoming answers are split by stage code into four category
 * lists. Interview notes and investigation names are copied into properties whose setters go
 * through SetValue. All subscriptions sit in one CompositeDisposable that Dispose releases, while
 * the scroll and close methods pass straight through to JavaScript and the toolbar service.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.ExtensionCategoryQuestion;
using Comet.Model.ExtensionInfoItemNote;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

using Comet.Shared.Abstractions;

using Microsoft.JSInterop;


using Comet.Services.Interface;

namespace Comet.Application.Investigation.EeSidebar;

public class EEMenuViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IExpertExtensionUiService expertExtensionUiService;
    private readonly IInvestigationToolbarUiService investigationToolbarUiService;
    private readonly IJSRuntime jSRuntime;

    public EEMenuViewModel(IInvestigationStateUiService investigationStateUiService, IExpertExtensionUiService expertExtensionUiService, IInvestigationToolbarUiService investigationToolbarUiService, IJSRuntime jSRuntime)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.expertExtensionUiService = expertExtensionUiService;
        this.investigationToolbarUiService = investigationToolbarUiService;
        this.jSRuntime = jSRuntime;
    }


    /// <summary>
    /// Collects every subscription made in InitAsync so that Dispose can end them together; calling
    /// InitAsync twice adds a second set of subscriptions.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();


    private List<ExtensionCategoryQuestionModel> answers;
    private List<ExtensionInfoItemNoteModel> witnessInterviews;
    public List<ExtensionInfoItemNoteModel> WitnessInterviews { get => witnessInterviews; set => SetValue(ref witnessInterviews, value); }
    /// <summary>
    /// Private because it only keeps the latest list so the category filters below can read it.
    /// </summary>
    private List<ExtensionCategoryQuestionModel> Answers { get => answers; set => SetValue(ref answers, value); }

    private List<ExtensionCategoryQuestionModel> sceneManagement;
    public List<ExtensionCategoryQuestionModel> SceneManagement { get => sceneManagement; set => SetValue(ref sceneManagement, value); }

    private List<ExtensionCategoryQuestionModel> equipment;
    public List<ExtensionCategoryQuestionModel> Equipment { get => equipment; set => SetValue(ref equipment, value); }

    private List<ExtensionCategoryQuestionModel> personnel;
    public List<ExtensionCategoryQuestionModel> Personnel { get => personnel; set => SetValue(ref personnel, value); }

    private List<ExtensionCategoryQuestionModel> documents;
    public List<ExtensionCategoryQuestionModel> Documents { get => documents; set => SetValue(ref documents, value); }

    private string investigationName;
    private string extensionInvestigationName;
    /// <summary>
    /// Reads and writes the investigationName field.
    /// </summary>
    public string ExtensionName { get => investigationName; set => SetValue(ref investigationName, value); }
    public string ExtensionInvestigationName { get => extensionInvestigationName; set => SetValue(ref extensionInvestigationName, value); }
    private bool isLoading;
    public bool IsLoading { get => isLoading; set => SetValue(ref isLoading, value); }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    /// <summary>
    /// Subscribing before the load call means the handlers are already attached when
    /// LoadQuestionData runs.
    /// </summary>
    public async Task InitAsync(Guid extensionInvestigationId)
    {
        subscriptionSink.Add(expertExtensionUiService.Answers.Subscribe(OnNextAnswers));
        subscriptionSink.Add(expertExtensionUiService.WitnessInterviews.Subscribe(OnNextWitnessInterviews));
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe((x) => OnNextCurrentInvestigation(x)));
        await GetConsiderations(extensionInvestigationId);
    }
    public async Task GetConsiderations(Guid extensionInvestigationId)
    {
        await expertExtensionUiService.LoadQuestionData(extensionInvestigationId);
    }

    private void OnNextAnswers(List<ExtensionCategoryQuestionModel> incomingAnswers)
    {
        // IsLoading is raised and lowered within this one synchronous call, around the regrouping.
        IsLoading = true;
        Answers = incomingAnswers;
        // A null or empty list gives four empty lists rather than null. Otherwise each list keeps
        // the answers whose stage equals its code exactly, and answers with any other code appear
        // in none. For example, stages SCM, SCM, DOC give SceneManagement 2 items, Documents 1,
        // and Equipment and Personnel none.
        this.SceneManagement = Answers?.Any() == true ? Answers.Where(x => x.ExtensionCategoryStage == "SCM").ToList() : new List<ExtensionCategoryQuestionModel>();
        this.Equipment = Answers?.Any() == true ? Answers.Where(x => x.ExtensionCategoryStage == "EQM").ToList() : new List<ExtensionCategoryQuestionModel>();
        this.Personnel = Answers?.Any() == true ? Answers.Where(x => x.ExtensionCategoryStage == "PRF").ToList() : new List<ExtensionCategoryQuestionModel>();
        this.Documents = Answers?.Any() == true ? Answers.Where(x => x.ExtensionCategoryStage == "DOC").ToList() : new List<ExtensionCategoryQuestionModel>();
        IsLoading = false;
    }

    private void OnNextWitnessInterviews(List<ExtensionInfoItemNoteModel> incomingWitnessInterviews)
    {
        WitnessInterviews = incomingWitnessInterviews;
    }

    private void OnNextCurrentInvestigation(Model.Investigation.InvestigationModel incomingCurrentInvestigation)
    {
        // Copied from each published investigation, so the names follow whichever investigation is
        // current.
        ExtensionName = incomingCurrentInvestigation.ExtensionName;
        ExtensionInvestigationName = incomingCurrentInvestigation.ExtensionInvestigationName;
    }


    /// <summary>
    /// Calls a page-level JavaScript function by name and passes the stepper element's id; both
    /// functions must be defined in the page scripts.
    /// </summary>
    public async Task ScrollLeft()
    {
        await jSRuntime.InvokeVoidAsync("scrollLeft", "investigation-stepper");
    }
    public async Task ScrollRight()
    {
        await jSRuntime.InvokeVoidAsync("scrollRight", "investigation-stepper");
    }

    /// <summary>
    /// Only asks the toolbar service to toggle; the sidebar's visibility comes back through that
    /// service's EeSidebarOpen stream, which EeSidebarViewModel observes.
    /// </summary>
    public void CloseSidebar()
    {
        investigationToolbarUiService.ToggleEeSidebar();
    }
}
