using System.Reactive.Disposables;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.ViewModels
{
    /// <summary>
    /// Abstract class, base class for InvestigationEventTileCreateViewModel, adding and editing
    /// </summary>
    public abstract class InvestigationEventTileCreateViewModelBase : ViewModelBase, IDisposable
    {
        private int charsLeft;
        private string description;
        private bool isAddingNew;

        protected CompositeDisposable SubscriptionSink { get; } = new CompositeDisposable();

        protected InvestigationEventTileCreateViewModelBase(
            IInvestigationStateUiService investigationStateUiService)
        {
            InvestigationStateUiService = investigationStateUiService;
        }

        /// <summary>
        /// The remaining characters left for the description.
        /// </summary>
        public int CharsLeft
        {
            get => charsLeft;
            set => SetValue(ref charsLeft, value);
        }

        public string Description
        {
            get => description;
            set => SetValue(ref description, value);
        }

        public bool IsAddingNew
        {
            get => isAddingNew;
            set => SetValue(ref isAddingNew, value);
        }

        /// <summary>
        /// A new dictionary is built on every read; it passes Limit to the text box as its
        /// maxlength attribute so the browser enforces the same limit used for CharsLeft.
        /// </summary>
        public Dictionary<string, object> TextBoxAtt => new Dictionary<string, object>
        {
            {"maxlength", $"{Limit}"}
        };

        /// <summary>
        /// The maximum amount of charachters allowed for the description.
        /// </summary>
        protected abstract int Limit { get; }

        protected IInvestigationStateUiService InvestigationStateUiService { get; }

        /// <summary>
        /// The current investigations unique identifier
        /// </summary>
        protected Guid ParentId { get; private set; }

        /// <summary>
        /// Sets the AddingNew property to true and remaining characters left to the Limit.
        /// </summary>
        public void AddNew()
        {
            IsAddingNew = true;
            // CharsLeft starts at the full Limit because a new entry begins with no description.
            CharsLeft = Limit;
        }

        /// <summary>
        /// Cleanup any subscriptions once this class is no longer needed.
        /// </summary>
        public void Dispose()
        {
            SubscriptionSink.Dispose();
        }

        /// <summary>
        /// Sets the ParentId
        /// </summary>
        public void Init(Guid parentId)
        {
            ParentId = parentId;
        }

        /// <summary>
        /// Fires when the description updates, evaluates the new Description and the characters left 
        /// to the limit.
        /// </summary>
        public void OnDescriptionUpdate(ChangeEventArgs args)
        {
            // A null value leaves both Description and CharsLeft unchanged.
            if (args.Value is null) return;
            var currentInput = (string) args.Value;
            if (Description != currentInput)
                Description = currentInput;
            // For example, with a Limit of 250 and 40 characters typed, CharsLeft is 210;
            // Description is never null here, because it was just set from a non-null input.
            CharsLeft = Limit - Description.Length;
        }
    }
}
