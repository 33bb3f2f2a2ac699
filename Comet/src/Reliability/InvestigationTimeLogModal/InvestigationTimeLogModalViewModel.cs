/*
 * Holds the text of one investigation's time log for a dialog. InitAsync records the investigation
 * and the dialog, subscribes to the service's TimeLog stream and then requests that
 * investigation's log. Each pushed log replaces the held model and the text. SaveTimeLog copies
 * the text into the held model, updates the log if it has an id or creates it if the id is empty,
 * and then closes the dialog. A log must have arrived through OnNextTimeLog before saving.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Model.InvestigationTimeLog;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Reliability.InvestigationTimeLogModal;

public class InvestigationTimeLogModalViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationTimeLogUiService investigationTimeLogUiService;

    private readonly CompositeDisposable subscriptionSink = new();

    private Guid investigationId;

    private InvestigationTimeLogModel timeLog;

    private string timeLogContent;

    private ModalDialogReference modalDialogReference;

    public InvestigationTimeLogModalViewModel(IInvestigationTimeLogUiService investigationTimeLogUiService)
    {
        this.investigationTimeLogUiService = investigationTimeLogUiService;
    }

    public string TimeLogContent
    {
        get => timeLogContent;
        set => SetValue(ref timeLogContent, value);
    }

    /// <summary>
    /// Ends the TimeLog subscription made in InitAsync.
    /// </summary>
    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public async Task InitAsync(Guid investigationId, ModalDialogReference modalDialogReference)
    {
        this.investigationId = investigationId;
        this.modalDialogReference = modalDialogReference;

        subscriptionSink.Add(investigationTimeLogUiService.TimeLog.Subscribe(OnNextTimeLog));

        await investigationTimeLogUiService.LoadTimeLogAsync(investigationId);
    }

    public async Task SaveTimeLog()
    {
        timeLog.Content = TimeLogContent;
        // An empty id marks a log that is not stored yet, such as the one OnNextTimeLog builds
        // when none exists.
        if (timeLog.InvestigationTimeLogId != Guid.Empty)
        {
            await investigationTimeLogUiService.UpdateTimeLogAsync(timeLog);
        }
        else
        {
            await investigationTimeLogUiService.CreateTimeLogAsync(timeLog);
        }

        modalDialogReference.Close();
    }

    private void OnNextTimeLog(InvestigationTimeLogModel timeLog)
    {
        // With no stored log, a new one tied to this investigation is made so Save can create it,
        // and the box is emptied.
        this.timeLog = timeLog ?? new InvestigationTimeLogModel { InvestigationId = investigationId };
        // Reads the incoming parameter, not the field, so a missing log gives null text instead of
        // the new model's content.
        TimeLogContent = timeLog?.Content;
    }
}
