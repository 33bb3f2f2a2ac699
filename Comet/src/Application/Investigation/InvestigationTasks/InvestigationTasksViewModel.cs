/*
 * Holds the form state for creating a task tied to either an investigation event or an event data
 * item, along with the investigation's users and a read-only flag. Init stores the ids, subscribes
 * to the users stream and to the selected-event stream that matches the initial event's type, then
 * asks the toolbar service to load the users. CreateTask validates the form, stamps the task with
 * its foreign keys, sends it to the task service and resets the form. Complete and delete calls go
 * straight to the task service. A CompositeDisposable holds the subscriptions until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model;
using Comet.Model.Interface;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.InvestigationTask;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Shared.Abstractions;
using Comet.Application.Investigation.Services.Interfaces;

namespace Comet.Application.Investigation.InvestigationTasks
{
    public class InvestigationTasksViewModel: ViewModelBase, IDisposable
    {
        private readonly IInvestigationTaskUiService investigationTaskUiService;
        private readonly IInvestigationToolbarUiService investigationToolbarUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;

        private IInvestigationEventModel currentEvent;
        private Guid investigationId;
        private InvestigationTaskUpdateModel task;
        private EditContext editTaskContext;
        private List<Comet.Model.User.UserModel> users;
        private bool isReadOnly;

        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        /// <summary>
        /// Attribute dictionary meant to be splatted onto a button so that it renders with
        /// type="submit".
        /// </summary>
        public Dictionary<string, object> SubmitButtonAtt = new Dictionary<string, object>()
        {{ "type", "submit" }};

        public InvestigationTasksViewModel(IInvestigationTaskUiService investigationTaskUiService, IInvestigationToolbarUiService investigationToolbarUiService, IInvestigationStateUiService investigationStateUiService)
        {
            this.investigationTaskUiService = investigationTaskUiService;
            this.investigationToolbarUiService = investigationToolbarUiService;
            this.investigationStateUiService = investigationStateUiService;
            // Calling ResetTask here means Task and EditTaskContext are non-null before Init runs
            // or the view first renders.
            ResetTask();
        }

        public IInvestigationEventModel Event
        {
            get => currentEvent;
            set => this.SetValue(ref currentEvent, value);
        }

        public InvestigationTaskUpdateModel Task
        {
            get => task;
            set => this.SetValue(ref task, value);
        }

        public List<Comet.Model.User.UserModel> Users
        {
            get => users;
            set => this.SetValue(ref users, value);
        }

        public EditContext EditTaskContext
        {
            get => editTaskContext;
            set => this.SetValue(ref editTaskContext, value, false);
        }

        public bool IsReadOnly
        {
            get => isReadOnly;
            set => this.SetValue(ref isReadOnly, value, false);
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public async Task Init(Guid investigationId, IInvestigationEventModel investigationEventModel, bool isReadOnly)
        {
            this.investigationId = investigationId;
            IsReadOnly = isReadOnly;

            Event = investigationEventModel;

            subscriptionSink.Add(investigationToolbarUiService.InvestigationUsers.Subscribe(OnNextInvestigationUsers));
            // The stream is chosen by the runtime type of the initial event and is fixed for the
            // view model's life. A null event is not an InvestigationEventModel, so it also
            // subscribes to SelectedEventData.
            subscriptionSink.Add(investigationEventModel is InvestigationEventModel ? investigationStateUiService.SelectedEvent.Subscribe(OnNextSelectedEvent) : investigationStateUiService.SelectedEventData.Subscribe(OnNextSelectedEventData));
            // Subscribing before the load lets OnNextInvestigationUsers observe the users this
            // load publishes.
            await investigationToolbarUiService.LoadInvestigationUsers(this.investigationId);
        }

        public async Task CompleteTask(Guid id, InvestigationTaskModel task)
        {
            await investigationTaskUiService.CompleteAsync(id, task);
        }

        public async Task CreateTask()
        {
            // Validation runs against the EditContext built over the current Task. On failure
            // nothing is sent, and the entered values stay in place.
            var isValid = EditTaskContext.Validate();

            if (!isValid)
            {
                return;
            }

            Task.InvestigationId = investigationId;
            Task.Completed = false;

            // Only one foreign key is set, and it depends on the event's type. If Event is neither
            // type, for example null, the method returns without creating a task or resetting the
            // form.
            if (Event is InvestigationEventModel)
            {
                Task.InvestigationEventId = Event.PK;
            }
            else if (Event is InvestigationEventDataModel)
            {
                Task.InvestigationEventDataId = Event.PK;
            }
            else
            {
                return;
            }

            await investigationTaskUiService.CreateTaskAsync(Task);

            // The reset runs only after CreateTaskAsync completes. If that call throws, the form
            // keeps its values.
            ResetTask();
        }

        public async Task DeleteTask(Guid id)
        {
            await investigationTaskUiService.DeleteAsync(id, investigationId);
        }

        private void OnNextSelectedEvent(InvestigationEventModel eventModel)
        {
            Event = eventModel;
        }

        private void OnNextSelectedEventData(InvestigationEventDataModel eventModel)
        {
            Event = eventModel;
        }

        public void ResetTask()
        {
            Task = new InvestigationTaskUpdateModel
            {
                Date = DateTime.Now
            };
            // The EditContext must wrap the new Task instance. Otherwise validation and field
            // state would still refer to the discarded object.
            EditTaskContext = new EditContext(Task);
        }

        private void OnNextInvestigationUsers(IEnumerable<Comet.Model.InvestigationUser.InvestigationUserModel> investigationUsers)
        {
            // Each investigation user is projected to its User.
            Users = investigationUsers.Select(x => x.User).ToList();
        }
    }
}
