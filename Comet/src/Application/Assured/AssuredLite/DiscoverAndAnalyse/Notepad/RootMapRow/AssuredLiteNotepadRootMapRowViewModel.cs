/*
 * Backs one notepad row. It copies the row's root map fields, shows the audit note from the
 * current finding whose Code matches the row, and loads the row's CometLite note to set the check
 * switch. Init subscribes to the current finding stream and has to run before SetState, because
 * SetState reads the finding that subscription stores. Checking the switch adds a note, and
 * unchecking deletes it after a yes/no prompt. Both also update the checked sub-category on the
 * notepad service and then refresh the investigation.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Comet.Application.CometLite.Models;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Helpers;
using Comet.Model;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Models.CometLiteNote;
using Comet.Model.NotepadRootMap;
using DiscoverAndAnalyseResources = Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse.DiscoverAndAnalyse;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Buttons;
using static Comet.Common.Constants.RootCauseConstant;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.Notepad.RootMapRow;

public class AssuredLiteNotepadRootMapRowViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly ICometLiteNotepadUiService cometLiteNotepadUiService;
    private readonly ICometModalUiService cometModalUiService;

    private string code;
    /// <summary>
    /// Id of this row's stored CometLite note, or Guid.Empty when there is none. It goes into every
    /// edit model and is the id passed to the cascade delete.
    /// </summary>
    private Guid cometLiteNoteId;
    private string details;
    private Guid eventId;
    private string evidence;
    private string guidance;
    private bool isChecked;
    /// <summary>
    /// Set from the root map in SetState and used both to fetch this row's note and in the edit
    /// model.
    /// </summary>
    private Guid notepadRootMapId;
    private string title;
    private string auditNoteEvidence;
    private string auditNoteAccordionCssClass;
    private InfluenceEnum.Influence auditNoteInfluence;
    private AuditSectionQuestionFindingModel currentFinding;
    /// <summary>
    /// Holds the CurrentFinding subscription made in Init, and Dispose ends it.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
    /// <summary>
    /// Extra attributes for the rendering markup, here a fixed top margin.
    /// </summary>
    public Dictionary<string, object> Attributes { get; set; } = new() { { "style", "margin-top: 0.5rem;" } };


    public AssuredLiteNotepadRootMapRowViewModel(IInvestigationStateUiService investigationStateUiService, ICometLiteNotepadUiService cometLiteNotepadUiService, ICometModalUiService cometModalUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.cometLiteNotepadUiService = cometLiteNotepadUiService;
        this.cometModalUiService = cometModalUiService;
    }

    public string Code
    {
        get => code;
        set => SetValue(ref code, value);
    }

    public string Details
    {
        get => details;
        set => SetValue(ref details, value);
    }

    public string Evidence
    {
        get => evidence;
        set => SetValue(ref evidence, value);
    }

    public string Guidance
    {
        get => guidance;
        set => SetValue(ref guidance, value);
    }

    public bool IsChecked
    {
        get => isChecked;
        set => SetValue(ref isChecked, value);
    }

    public string Title
    {
        get => title;
        set => SetValue(ref title, value);
    }

    public string AuditNoteEvidence
    {
        get => auditNoteEvidence;
        set => SetValue(ref auditNoteEvidence, value);
    }

    public AuditSectionQuestionFindingModel CurrentFinding
    {
        get => currentFinding;
        set => SetValue(ref currentFinding, value, true);
    }

    public string AuditNoteAccordionCssClass
    {
        get => auditNoteAccordionCssClass;
        set => SetValue(ref auditNoteAccordionCssClass, value);
    }

    
    public InfluenceEnum.Influence AuditNoteInfluence
    {
        get => auditNoteInfluence;
        set => SetValue(ref auditNoteInfluence, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init(Guid eventId)
    {
        this.eventId = eventId;
        // Each finding pushed by the state service replaces CurrentFinding and recomputes the
        // audit note fields for this row.
        subscriptionSink.Add(investigationStateUiService.CurrentFinding.Subscribe(OnNextCurrentFinding));
    }

    private void OnNextCurrentFinding(AuditSectionQuestionFindingModel incomingCurrentFinding)
    {
        CurrentFinding = incomingCurrentFinding;
        SetAuditNotepadState(CurrentFinding);
    }

    public async Task SetState(NotepadRootMapModel rootMap, Guid eventId)
    {
        this.eventId = eventId;
        // The root map fields must be set first. The audit note lookup matches on Code, and the
        // note fetch uses notepadRootMapId.
        SetNotepadRootMapState(rootMap);
        SetAuditNotepadState(CurrentFinding);
        await SetCometLiteNoteState();
    }

    private void SetNotepadRootMapState(NotepadRootMapModel rootMap)
    {
        notepadRootMapId = rootMap.NotepadRootMapId;
        Code = rootMap.Code;
        Guidance = rootMap.Guidance;
        Title = rootMap.Title;
        Details = rootMap.SubQuestion;
    }

    private void SetAuditNotepadState(AuditSectionQuestionFindingModel currentFinding)
    {
        // A finding whose AuditFindingNotes is null or empty clears the audit note fields.
        if (currentFinding.AuditFindingNotes?.Any() ?? false)
        {
            SetAuditNotePropsWithCorrespondingNoteFromFinding();
        }
        else
        {
            SetAuditNoteToEmpty();
        }
    }

    private void SetAuditNotePropsWithCorrespondingNoteFromFinding()
    {
        // Matching is by Code, and the first match wins if codes repeat. With no match, the
        // evidence is "" and the influence is None.
        var auditNote = CurrentFinding.AuditFindingNotes.Where(x => x.Code == Code).FirstOrDefault();
        AuditNoteEvidence = auditNote?.Evidence ?? "";
        // "no-note" only appears when the finding has notes but this row's note is missing or has
        // no evidence. For example, notes with codes A and B and a row with code C give "no-note".
        // SetAuditNoteToEmpty uses "" instead.
        AuditNoteAccordionCssClass = string.IsNullOrEmpty(AuditNoteEvidence) ? "no-note" : "";
        AuditNoteInfluence = auditNote?.Influence ?? InfluenceEnum.Influence.None; 
    }

    private void SetAuditNoteToEmpty()
    {
        AuditNoteEvidence = "";
        AuditNoteAccordionCssClass = "";
        AuditNoteInfluence = InfluenceEnum.Influence.None;
    }

    private async Task SetCometLiteNoteState()
    {
        var response = await GetCometLiteNote(eventId, notepadRootMapId); 
        ToggleCometLiteNoteSwitchAccordingToCurrentNoteData(response);
    }

    private async Task<CometLiteNoteModel> GetCometLiteNote(Guid eventId, Guid notepadRootMapId)
    {
        return await cometLiteNotepadUiService.GetCometLiteNoteForNotepadRow(eventId, notepadRootMapId);
    }

    private void ToggleCometLiteNoteSwitchAccordingToCurrentNoteData(CometLiteNoteModel note)
    {
        // A note only counts as existing when one is returned and its id is not Guid.Empty. A
        // model with an empty id clears the row just as null does.
        if (note != null && note.CometLiteNoteId != Guid.Empty)
        {
            SetCometLiteNoteToTrue(note);
        }
        else
        {
            SetCometLiteNoteToFalse();
        }         
    }

    private void SetCometLiteNoteToTrue(CometLiteNoteModel note)
    {
        SetLocalCometLitePropsToResponseData(note);
        // Also marks the row's sub-category as checked on the notepad service, so the category
        // reflects a note loaded from storage.
        CheckNotepadSubCategoryOnStateService();
    }

    private void SetCometLiteNoteToFalse()
    {
        ClearLocalCometLiteNoteProps();
        UncheckNotepadSubCategoryOnStateService();
    }
    
    public string GetAccordionBackgroundCss()
    {
        // The background depends on the evidence text, but IsAccordionDisabled depends on the
        // influence. So evidence with influence None gives the normal background on a disabled
        // accordion.
        if (string.IsNullOrEmpty(AuditNoteEvidence))
        {
            return "accordion-background disabled";
        }
        return "accordion-background";
    }

    public bool IsAccordionDisabled()
    {
        return AuditNoteInfluence == InfluenceEnum.Influence.None;
    }

    public async Task HandleCheck(ChangeEventArgs<bool> args)
    {
        if (args.Checked)
        {
            // IsChecked is set before the add so the switch shows as on straight away. The
            // returned id is kept so a later uncheck deletes this note.
            IsChecked = true;
            var editModel = GetCometLiteEditModelFromLocalProps();
            cometLiteNoteId = await cometLiteNotepadUiService.AddCometLiteNote(editModel);
            CheckNotepadSubCategoryOnStateService();
        }
        else if (await ShowDeleteConfirmationModal())
        {
            await cometLiteNotepadUiService.CascadeDeleteCometLiteNote(cometLiteNoteId);
            IsChecked = false;
            Evidence = string.Empty;
            UncheckNotepadSubCategoryOnStateService();
        }
        // The refresh runs in all three cases, including when the delete is declined.
        await investigationStateUiService.RefreshInvestigationAsync();
    }

    public async Task SendModelForEvaluation()
    {
        // The model carries the current Evidence text and cometLiteNoteId, which is Guid.Empty
        // when the row has no note.
        var composedModel = GetCometLiteEditModelFromLocalProps();
        await cometLiteNotepadUiService.CreateUpdateOrDeleteCometLiteNote(composedModel);
        await investigationStateUiService.RefreshInvestigationAsync();
    }

    private CometLiteNoteEditModel GetCometLiteEditModelFromLocalProps()
    {
        return new CometLiteNoteEditModel
        {
            CometLiteNoteId = cometLiteNoteId,
            NotepadRootMapId = notepadRootMapId,
            InvestigationEventId = eventId,
            Code = Code,
            Evidence = Evidence
        };
    }

    private void SetLocalCometLitePropsToResponseData(CometLiteNoteModel note)
    {
        IsChecked = true;
        cometLiteNoteId = note.CometLiteNoteId;
        Evidence = note.Evidence;
    }

    private void ClearLocalCometLiteNoteProps()
    {
        IsChecked = false;
        cometLiteNoteId = Guid.Empty;
        Evidence = string.Empty;
    }


    private void CheckNotepadSubCategoryOnStateService()
    {
        // The sub-category key comes from Code through SetSubCategoryFromNotepadCode in
        // RootCauseConstant, and true records it as checked.
        cometLiteNotepadUiService.UpdateCheckedNotepadSubCategories(new KeyValuePair<string, bool>(SetSubCategoryFromNotepadCode(Code), true));
    }

    private void UncheckNotepadSubCategoryOnStateService()
    {
        cometLiteNotepadUiService.UpdateCheckedNotepadSubCategories(new KeyValuePair<string, bool>(SetSubCategoryFromNotepadCode(Code), false));
    }

    private async Task<bool> ShowDeleteConfirmationModal()
    {
        // HandleCheck deletes when this returns true, so a true value here is the yes answer
        // despite the variable's name.
        var cancel = await cometModalUiService.ConfirmYesNoAsync($"{DiscoverAndAnalyseResources.DeleteNotes} {Title}", DiscoverAndAnalyseResources.DeleteNotesText);
        return cancel;
    }
}
