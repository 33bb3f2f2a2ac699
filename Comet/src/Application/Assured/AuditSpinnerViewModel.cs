/*
 * Mirrors the audit state service's IsLoading stream into a bindable IsLoading property for a
 * spinner. Init subscribes, each pushed value is copied into the property, and Dispose ends the
 * subscription.
 */
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Reactive.Disposables;

namespace Comet.Application.Assured
{
    public class AuditSpinnerViewModel : ViewModelBase, IDisposable
    {
        #region Private

        private readonly IAuditStateUiService auditStateUiService;
        private CompositeDisposable subscriptionSink = new CompositeDisposable();
        #endregion

        #region Properties

        public bool IsLoading
        {
            get => isLoading;
            set => SetValue(ref isLoading, value);
        }
        private bool isLoading;


        #endregion

        #region Constructor

        public AuditSpinnerViewModel(IAuditStateUiService auditStateUiService)
        {
            this.auditStateUiService = auditStateUiService;
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public void Init()
        {
            // The subscription lives in subscriptionSink, so Dispose is what stops further
            // updates.
            subscriptionSink.Add(auditStateUiService.IsLoading.Subscribe(OnNextCurrentAudit));
        }

       

        private void OnNextCurrentAudit(bool isLoading)
        {
            IsLoading = isLoading;
        }

        #endregion

    }
}
