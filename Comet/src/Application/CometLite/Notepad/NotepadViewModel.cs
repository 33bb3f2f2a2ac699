/*
 * Keeps the notepad's root-map rows for the selected tab. InitAsync records the event and
 * subscribes to the current investigation to capture its id. It then loads the categorised lists
 * for that id, calls InstantiateCheckedNotepadSupCategories, and subscribes to the current tab,
 * where each emission sets the tab index and picks that tab's list. ResetState reloads and
 * refilters only when the event changes, while SetRootMapTab sends a new tab through the root-map
 * service so the update arrives via the subscription. Both subscriptions live in one composite
 * disposable released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Model.Investigation;
using Microsoft.AspNetCore.Components;
using Comet.Model.NotepadRootMap;
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.Notepad
{
    public class NotepadViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly ICometLiteNotepadUiService cometLiteNotepadUiService;
        private readonly ICometLiteRootMapUiService cometLiteRootMapUiService;
        private readonly IToastUiService toastUiService;
        
        /// <summary>
        /// One list of root maps per tab, in tab order, or null after a failed load.
        /// </summary>
        private List<List<NotepadRootMapModel>> categorisedNotepadRootMaps;
        private Guid eventId;
        
        /// <summary>
        /// Collects the investigation and tab subscriptions so one Dispose call ends both.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable subscriptionSink = new();
        
        public NotepadViewModel(
            IInvestigationStateUiService investigationStateUiService,
            ICometLiteRootMapUiService cometLiteRootMapUiService,
            ICometLiteNotepadUiService cometLiteNotepadUiService,
            IToastUiService toastUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.cometLiteRootMapUiService = cometLiteRootMapUiService;
            this.cometLiteNotepadUiService = cometLiteNotepadUiService;
            this.toastUiService = toastUiService;
            // Starts non-null so the view has a list to bind before the first tab is handled.
            NotepadRootMapsCategory = new List<NotepadRootMapModel>();
        }
        
        public Guid EventId
        {
            get => eventId;
            set => SetValue(ref eventId, value);
        }

        private bool hasEventIdAndRootMaps;
        public bool HasEventIdAndRootMaps
        {
            get => hasEventIdAndRootMaps;
            set => SetValue(ref hasEventIdAndRootMaps, value);
        }
        
        private List<NotepadRootMapModel> notepadRootMapsCategory;
        public List<NotepadRootMapModel> NotepadRootMapsCategory
        {
            get => notepadRootMapsCategory;
            set => SetValue(ref notepadRootMapsCategory, value, true);
        }
        
        private CometTabIndexEnum.CometTabIndex rootMapTab;
        public CometTabIndexEnum.CometTabIndex RootMapTab
        {
            get => rootMapTab;
            set => SetValue(ref rootMapTab, value);
        }
        
        private int rootMapTabIndex;
        public int RootMapTabIndex
        {
            get => rootMapTabIndex;
            set => SetValue(ref rootMapTabIndex, value);
        }

        /// <summary>
        /// Set only by the current-investigation subscription; LoadNotepadRootMaps uses whatever it
        /// holds at call time, which is Guid.Empty if nothing has been emitted yet.
        /// </summary>
        private Guid investigationId;
        
        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public void FilterNotepadRootMaps()
        {
            // Indexes the per-tab lists by the current tab number, so the tab enum values must
            // line up with the list order; this throws if the tab is out of range, and an empty
            // category is used if the lists failed to load.
            NotepadRootMapsCategory = categorisedNotepadRootMaps?[RootMapTabIndex] ?? new List<NotepadRootMapModel>();
            // True only with a non-empty list and a real event; for example, three rows with an
            // empty event id still give false.
            HasEventIdAndRootMaps = NotepadRootMapsCategory?.Any() == true && EventId != Guid.Empty;
        }

        public async Task InitAsync(Guid eventId)
        {
            EventId = eventId;
            // Subscribed before loading, so if the observable emits on subscription,
            // investigationId is set before the lists are fetched.
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));

            await LoadNotepadRootMaps();
            
            // Made before the rows can show: the tab subscription below renders them at once, and a row
            // reporting its tick before the map exists blocks its thread for good.
            cometLiteNotepadUiService.InstantiateCheckedNotepadSupCategories();

            // Subscribed last, so every tab emission runs OnNextCurrentTab against lists that are
            // already loaded.
            subscriptionSink.Add(cometLiteRootMapUiService.CurrentTab.Subscribe(OnNextCurrentTab));
        }
        
        public async Task LoadNotepadRootMaps()
        {
            // Replaces all the lists on each call, keyed only by the investigation id and not by
            // the event id.
            categorisedNotepadRootMaps = await cometLiteNotepadUiService.GetCategorisedNotepadRootMaps(investigationId);
            if (categorisedNotepadRootMaps == null)
            {
                toastUiService.ShowError("Error - The Notepad RootMaps Failed to Load!", "Please refresh the page and if the problem persists contact support@helpdesk.example");
            }
        }

        public void OnNextCurrentTab(CometTabIndexEnum.CometTabIndex incomingTab)
        {
            // The enum's integer value is the list index; a tab whose value is 2 selects the third
            // list.
            RootMapTabIndex = (int)incomingTab;
            RootMapTab = incomingTab;
            
            FilterNotepadRootMaps();
        }

        public async Task ResetState(Guid eventId)
        {
            // Skips the reload when the id is unchanged, which covers the call made right after
            // InitAsync.
            if (eventId != EventId)
            {
                EventId = eventId;
                await LoadNotepadRootMaps();
                // Refilters against the tab already held, because the lists were replaced without
                // a tab change.
                FilterNotepadRootMaps();
            }
        }

        public void SetRootMapTab(int selectedIndex)
        {
            // Only notifies the service; RootMapTab and RootMapTabIndex change if the service
            // publishes the tab back through CurrentTab.
            cometLiteRootMapUiService.LoadCurrentTab((CometTabIndexEnum.CometTabIndex)selectedIndex);
        }
        
        private void OnNextCurrentInvestigation(InvestigationModel incomingCurrentInvestigation)
        {
            // Overwrites the stored id on each emission without reloading, so the lists follow a
            // new investigation only on the next LoadNotepadRootMaps.
            investigationId = incomingCurrentInvestigation.InvestigationId;
        }
    }
}
