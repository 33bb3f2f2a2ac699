/*
 * Holds the state of the root cause review page: the investigation, its comet factors, the
 * selected factor and root cause, and a form model for the root cause details. InitAsync
 * subscribes to two service streams that feed the investigation and factor list into properties,
 * then asks the services to load data for the id. SelectRootCause must run before SaveDetails,
 * because it builds the details model and EditContext that SaveDetails validates before it sends
 * the update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model.Investigation;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using Comet.Model.InvestigationCometFactor;
using Comet.Common.Constants;
using Comet.Model.Resources.ValidationMessages;
using Comet.Model.InvestigationRootCause;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Services.Interface;

namespace Comet.Application.Investigation.RootCauseReview;

public class RootCauseReviewViewModel : ViewModelBase, IDisposable
{
	private readonly IRootCauseUiService rootCauseUiService;
	private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
	private InvestigationModel? investigation;
    private List<InvestigationCometFactorNavModel>? cometFactors;
	private InvestigationCometFactorNavModel? selectedCometFactor;
	private InvestigationRootCauseModel? selectedRootCause;
    private RCDetailsModel? rCDetails;
	private EditContext? detailsEditContext;
	private Guid investigationId;
	private bool hasLoaded;
	/// <summary>
	/// Collects every subscription made in InitAsync so that Dispose can end them together.
	/// </summary>
	private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

	public RootCauseReviewViewModel(IRootCauseUiService rootCauseUiService, IInvestigationStateUiService investigationStateUiService, IInvestigationCometFactorUiService investigationCometFactorUiService)
	{
		this.rootCauseUiService = rootCauseUiService;
		this.investigationStateUiService = investigationStateUiService;
		this.investigationCometFactorUiService = investigationCometFactorUiService;
	}

	public InvestigationModel? Investigation
	{
		get => investigation;
		set => SetValue(ref investigation, value, false);
	}

    public List<InvestigationCometFactorNavModel>? CometFactors
    {
        get => cometFactors;
        set => SetValue(ref cometFactors, value, false);
    }

	public InvestigationCometFactorNavModel? SelectedCometFactor
	{
		get => selectedCometFactor;
		set => SetValue(ref selectedCometFactor, value);
	}

	public InvestigationRootCauseModel? SelectedRootCause
	{
		get => selectedRootCause;
		set => SetValue(ref selectedRootCause, value);
	}

    public RCDetailsModel? RCDetails
    {
        get => rCDetails;
        set => SetValue(ref rCDetails, value);
    }

	public EditContext? DetailsEditContext
	{
		get => detailsEditContext;
		set => SetValue(ref detailsEditContext, value);
	}

	public bool HasLoaded
	{
		get => hasLoaded;
		set => SetValue(ref hasLoaded, value, false);
	}

	public async Task InitAsync(Guid investigationId)
	{
		this.investigationId = investigationId;
		
		// The handlers are subscribed before the loads below, so they are in place before the
		// services are asked for data for this id.
		subscriptionSink.Add(this.rootCauseUiService.CometFactors.Subscribe(OnNextCometFactors));
		subscriptionSink.Add(this.investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        await investigationStateUiService.InitAsync(investigationId);
        await investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);
		// Set only after both awaited loads finish, so an exception from either load leaves it
		// false.
		HasLoaded = true;
	}

	public async Task LoadCometFactors()
	{
        await investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);
    }

	public List<InvestigationRootCauseModel> SortCometFactorRootCauses(List<InvestigationRootCauseModel> rootCausesToSort)
	{
		// Orders by each RootCause's position in RootCauseConstant.GetRootCauseList and returns a
		// new list. A value missing from that list gets IndexOf -1 and sorts first, and OrderBy is
		// stable, so equal positions keep their input order.
		return rootCausesToSort.OrderBy(x => Array.IndexOf(RootCauseConstant.GetRootCauseList, x.RootCause)).ToList();
	}
	public void SelectRootCause(InvestigationRootCauseModel rc)
	{
        SelectedRootCause = rc;

        // Reset RCDetailsModel
        RCDetails = new RCDetailsModel();
        if (rc.Details != null)
        {
            RCDetails.Details = rc.Details;
        }
        // The EditContext is tied to this model instance, so it must be recreated whenever
        // RCDetails is replaced.
        DetailsEditContext = new EditContext(RCDetails);
    }

	public async Task SaveDetails()
	{
		// Throws if SelectRootCause has not run. Required rejects null, empty or whitespace-only
		// text, and in that case nothing is saved.
		if (DetailsEditContext!.Validate())
		{
			// Trimming happens after validation, so the stored details lose any leading or
			// trailing spaces.
			SelectedRootCause!.Details = RCDetails!.Details.Trim();

			var updated = await rootCauseUiService.UpdateRootCauseAsync(SelectedRootCause);
			if (updated != null)
			{
				// The selection is cleared only on a non-null result, so a null return keeps the
				// root cause selected with its entered text.
				SelectedRootCause = null;
			}
		}
	}

	public void SelectCometFactor(InvestigationCometFactorNavModel selectedCometFactor) {
        SelectedCometFactor = selectedCometFactor;
    }

	private void OnNextCometFactors(List<InvestigationCometFactorNavModel>? cometFactors)
	{
		// A null emission becomes an empty list, so readers of CometFactors get an empty list
		// rather than null after any emission.
		this.CometFactors = cometFactors ?? new List<InvestigationCometFactorNavModel>();
	}

	private void OnNextInvestigation(InvestigationModel? incomingInvestigation)
    {
    	this.Investigation = incomingInvestigation;
    }

	public class RCDetailsModel
    {
        [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "RequiredErrorDetails")] 
        public string Details { get; set; }
    }

    public void Dispose()
    {
        // Ends both service subscriptions. The page calls this from its own Dispose.
        subscriptionSink.Dispose();
    }
}
