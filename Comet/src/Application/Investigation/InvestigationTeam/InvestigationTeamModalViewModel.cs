/*
 * Holds the state behind the investigation team dialog. InitAsync records the investigation id,
 * subscribes to the toolbar service's user stream, and then asks the service to load that
 * investigation's users and the role list. Each pushed user list is stored in InvestigationUsers,
 * and the first non-null list sets ModalIsLoaded, which the dialog waits on before rendering.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.InvestigationUser;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Disposables;

namespace Comet.Application.Investigation.InvestigationTeam
{
    public class InvestigationTeamModalViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationToolbarUiService investigationToolbarUiService;
        /// <summary>
        /// Collects the subscription so that Dispose can end it in one call.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        
        private Guid investigationId;

        private IEnumerable<InvestigationUserModel> investigationUsers;
        public IEnumerable<InvestigationUserModel> InvestigationUsers
        {
            get => investigationUsers;
            set => SetValue(ref investigationUsers, value);
        }
        
        private bool modalIsLoaded;
        public bool ModalIsLoaded
        {
            get => modalIsLoaded;
            set => SetValue(ref modalIsLoaded, value);
        }

        public InvestigationTeamModalViewModel(IInvestigationToolbarUiService investigationToolbarUiService)
        {
            this.investigationToolbarUiService = investigationToolbarUiService;
        }
        
        public async Task InitAsync(Guid investigationId)
        {
            this.investigationId = investigationId;
            // Subscribing before loading means a list that the load pushes through the stream
            // reaches OnNextInvestigationUsers.
            this.subscriptionSink.Add(this.investigationToolbarUiService.InvestigationUsers.Subscribe(OnNextInvestigationUsers));
            await SetState();
        }

        /// <summary>
        /// Runs the two loads in sequence, users for the stored investigation id first and then
        /// roles; it is public, so it can be called again to reload.
        /// </summary>
        public async Task SetState()
        {
            await this.investigationToolbarUiService.LoadInvestigationUsers(investigationId);
            await this.investigationToolbarUiService.LoadInvestigationUserRoles();
        }
        
        
        private void OnNextInvestigationUsers(IEnumerable<InvestigationUserModel> investigationUsers)
        {
            InvestigationUsers = investigationUsers;
            // A null push leaves ModalIsLoaded unchanged, and once it is true nothing here sets it
            // back to false.
            if(InvestigationUsers != null)
            { ModalIsLoaded = true; }
        }
        
        public void Dispose()
        {
            this.subscriptionSink?.Dispose();
        }
    }
}
