/*
 * Holds the display state for one audit question card and passes its user actions to injected
 * services. A caller first hands the question model and display flags to SetState, which stores
 * the model and copies its name, text and completed flag into bindable properties. The action
 * methods then read that stored model. ToggleCompleted asks the question service whether
 * completion is allowed before toggling through the audit state service. DeleteQuestion asks for a
 * yes/no confirmation before deleting, and ShowQuestionModal opens the question modal with the
 * current editing-disabled flag.
 */
using Comet.Application.Assured.QuestionFindingSideBar;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.QuestionCard;

public class QuestionCardViewModel : ViewModelBase
{
    private readonly Comet.Services.Interface.IAuditStateUiService auditStateUiService;
    private readonly Comet.Application.Assured.Services.Interfaces.IAssuredModalUiService assuredModalUiService;
    private readonly Comet.Services.Interface.IQuestionUiService questionUiService;
    private readonly Comet.Services.Interface.ICometModalUiService cometModalUiService;

    /// <summary>
    /// Set only by SetState. ToggleCompleted, DeleteQuestion and ShowQuestionModal dereference it,
    /// so calling any of them before SetState throws.
    /// </summary>
    private Comet.Model.AuditSectionQuestion.AuditSectionQuestionModel question;
    private string cssClass;
    private bool showComplete;
    private bool canDelete;
    private bool complete;
    private string name;
    private string questionString;
    private bool questionEditingDisabled;
    /// <summary>
    /// True only after the most recent ToggleCompleted call was refused by validation, so the view
    /// can show that the question can't be completed.
    /// </summary>
    private bool questionCantComplete;

    public QuestionCardViewModel(
        Comet.Services.Interface.IAuditStateUiService auditStateUiService,
        Comet.Application.Assured.Services.Interfaces.IAssuredModalUiService assuredModalUiService,
        Comet.Services.Interface.IQuestionUiService questionUiService,
        Comet.Services.Interface.ICometModalUiService cometModalUiService)
    {
        this.auditStateUiService = auditStateUiService;
        this.assuredModalUiService = assuredModalUiService;
        this.questionUiService = questionUiService;
        this.cometModalUiService = cometModalUiService;
    }

    public string CssClass
    {
        get => cssClass;
        set => SetValue(ref cssClass, value);
    }

    public bool ShowComplete
    {
        get => showComplete;
        set => SetValue(ref showComplete, value);
    }

    public bool CanDelete
    {
        get => canDelete;
        set => SetValue(ref canDelete, value);
    }

    public bool Completed
    {
        get => complete;
        set => SetValue(ref complete, value);
    }

    public bool QuestionEditingDisabled
    {
        get => questionEditingDisabled;
        set => SetValue(ref questionEditingDisabled, value);
    }

    public string Name
    {
        get => name;
        set => SetValue(ref name, value);
    }

    public string QuestionString
    {
        get => questionString;
        set => SetValue(ref questionString, value);
    }

    public bool QuestionCantComplete
    {
        get => questionCantComplete;
        set => SetValue(ref questionCantComplete, value);
    }

    public void SetState(Comet.Model.AuditSectionQuestion.AuditSectionQuestionModel question, string cssClass, bool showComplete, bool canDelete, bool questionEditingDisabled)
    {
        this.question = question;
        CssClass = cssClass;
        ShowComplete = showComplete;
        CanDelete = canDelete;
        // Name, QuestionString and Completed are copies taken at this moment and don't follow
        // later changes to the model until SetState runs again. A null question throws here.
        Name = question.Name;
        QuestionString = question.Question;
        Completed = question.Completed;
        QuestionEditingDisabled = questionEditingDisabled;
    }

    public async Task ToggleCompleted()
    {
        // Clears a refusal left over from an earlier attempt, so the flag reflects only this call.
        QuestionCantComplete = false;
        if (await this.questionUiService.ValidateQuestionCanBeCompleted(question.AuditSectionQuestionId))
        {
            // Completed is not updated here and keeps the value SetState last copied.
            await this.auditStateUiService.ToggleQuestionCompletedAsync(question);
        }
        else
        {
            QuestionCantComplete = true;
        }
    }

    public async Task DeleteQuestion()
    {
        if (await cometModalUiService.ConfirmYesNoAsync("Delete Question", "Are you sure you want to delete this question?"))
        {
            await auditStateUiService.DeleteAuditSectionQuestionAsync(question.AuditSectionQuestionId);
        }
    }

    public Task ShowQuestionModal()
    {
        return assuredModalUiService.ShowQuestionModal(question, QuestionEditingDisabled);
    }
}
