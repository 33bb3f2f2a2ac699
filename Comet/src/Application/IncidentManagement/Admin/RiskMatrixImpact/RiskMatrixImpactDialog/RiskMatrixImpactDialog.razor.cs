/*
 * Backs the dialog that creates or edits a risk matrix impact, which ties a category and a
 * severity to an impact text. Init must run first: it loads severities and categories through
 * their UI services, subscribes to both streams so the option lists follow the services, and
 * builds the form model plus the EditContext that SaveAsync validates. When an existing impact is
 * passed, its id is kept and the form edits a new update model copied from it, not the passed
 * object. Without one, the form starts from an empty update model. SaveAsync validates, then
 * updates or creates depending on whether an id was kept, and closes the dialog only after a valid
 * save.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Comet.DialogSystem;
using Comet.Model;
using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrixImpact;
using Comet.Model.RiskMatrixSeverity;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Shared.Abstractions;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixImpact.RiskMatrixImpactDialog;

public class RiskMatrixImpactModalViewModel(
    IRiskMatrixImpactUiService riskMatrixImpactUiService,
    IRiskMatrixSeverityUiService riskMatrixSeverityUiService,
    IRiskMatrixCategoryUiService riskMatrixCategoryUiService
    ) : ViewModelBase, IDisposable
{
    private bool isLoading;
    /// <summary>
    /// Set only when Init gets an existing impact; its presence makes SaveAsync update instead of
    /// create.
    /// </summary>
    private Guid? impactId;
    private ModalDialogReference modalDialogReference;
    private RiskMatrixImpactUpdateModel riskMatrixImpact;
    private List<RiskMatrixCategoryModel> riskMatrixCategories;
    private List<RiskMatrixSeverityModel> riskMatrixSeverities;

    private readonly CompositeDisposable subscriptionSink = new();
    /// <summary>
    /// Extra attributes for an input field, limiting its length to 250 characters.
    /// </summary>
    public Dictionary<string, object> htmlAttribute = new Dictionary<string, object>() { { "maxlength", "250" } };

    public EditContext EditContext { get; private set; }

    public List<RiskMatrixCategoryModel> RiskMatrixCategories
    {
        get => riskMatrixCategories;
        set => SetValue(ref riskMatrixCategories, value, raisePropertyChanged: true);
    }
    
    public List<RiskMatrixSeverityModel> RiskMatrixSeverities
    {
        get => riskMatrixSeverities;
        set => SetValue(ref riskMatrixSeverities, value, raisePropertyChanged: true);
    }
    
    public RiskMatrixImpactUpdateModel RiskMatrixImpact
    {
        get => riskMatrixImpact;
        set => SetValue(ref riskMatrixImpact, value, raisePropertyChanged: true);
    }

    public bool IsLoading
    {
        get => isLoading;
        set => SetValue(ref isLoading, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task Init(ModalDialogReference modalDialogReference, RiskMatrixImpactModel riskMatrixImpact)
    {
        // IsLoading stays true from here until the form model and EditContext exist.
        IsLoading = true;
        
        // Here the loads run before subscribing, unlike on the category page. Lists emitted during
        // these loads reach the handlers only if the streams hand a current value to new
        // subscribers.
        await riskMatrixSeverityUiService.LoadCurrentRiskMatrixSeveritiesAsync();
        await riskMatrixCategoryUiService.LoadRiskMatrixCategoriesAsync();
        
        subscriptionSink.Add(riskMatrixSeverityUiService
            .CurrentRiskMatrixSeverities
            .Subscribe(OnNextRiskMatrixSeverities));
        
        subscriptionSink.Add(riskMatrixCategoryUiService
            .RiskMatrixCategories
            .Subscribe(OnNextRiskMatrixCategories));

        this.modalDialogReference = modalDialogReference;

        if (riskMatrixImpact != null)
        {
            impactId = riskMatrixImpact.RiskMatrixImpactId;
            this.RiskMatrixImpact = new RiskMatrixImpactUpdateModel
            {
                RiskMatrixCategoryId = riskMatrixImpact.RiskMatrixCategoryId,
                RiskMatrixSeverityId = riskMatrixImpact.RiskMatrixSeverityId,
                Impact = riskMatrixImpact.Impact
            };
        }
        
        else
        {
            this.RiskMatrixImpact = new RiskMatrixImpactUpdateModel();
        }

        // The EditContext is bound to this exact instance, so assigning a new RiskMatrixImpact
        // later would leave validation on the old object.
        EditContext = new EditContext(RiskMatrixImpact);
        IsLoading = false;
    }

    private void OnNextRiskMatrixSeverities(List<RiskMatrixSeverityModel> incomingCurrentSeverities)
    {
        RiskMatrixSeverities = incomingCurrentSeverities;
    }
    
    private void OnNextRiskMatrixCategories(List<RiskMatrixCategoryModel> incomingCurrentCategories)
    {
        RiskMatrixCategories = incomingCurrentCategories;
    }
    
    public async Task SaveAsync()
    {
        // If validation fails, nothing is saved and the dialog stays open.
        if (EditContext.Validate())
        {
            if (impactId.HasValue)
            {
                await riskMatrixImpactUiService.UpdateRiskMatrixImpact(impactId.Value, RiskMatrixImpact);
            }
            else
            {
                await riskMatrixImpactUiService.CreateRiskMatrixImpact(RiskMatrixImpact);
            }
            // Close runs only after the service call returns; if that call throws, the dialog
            // stays open.
            modalDialogReference.Close();
        }
    }
}
