/*
 * Renders a location picker whose form depends on an injected LocationSelectorViewModel. When
 * multiple selection is allowed it shows a filterable multi-select bound to a Guid array,
 * otherwise a filterable single drop-down bound to a nullable Guid, and until the view model
 * reports Ready it shows a disabled, empty drop-down. Parameters reach the view model twice: once
 * through Init in OnInitialized, together with the change callbacks and binding expressions, and
 * again through SetParameters on every parameter update. Selection changes from the controls go to
 * view model handlers rather than straight to the parent, and any PropertyChanged raised by the
 * view model triggers a re-render.
 */
namespace Comet.Shared.Components.Locations
{
    public class LocationSelector : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The integer given to each builder call is a sequence number the renderer uses to
            // diff trees, so each must stay unique and fixed for its call site; the branches
            // therefore use separate ranges (3–18, 19–34, 35–41, 42–51).
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "location-select");
            __builder.AddAttribute(2, "b-jlu1yl3z9p");
            // The multi-select is chosen only when the view model is Ready and AllowMultiSelect is
            // set; with AllowMultiSelect true but Ready false, the disabled placeholder in the
            // last branch is shown instead.
            if (this.ViewModel.Ready && AllowMultiSelect)
            {
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "class", "col-md-9 location-field");
                __builder.AddAttribute(5, "b-jlu1yl3z9p");
                __builder.OpenComponent<Syncfusion.Blazor.DropDowns.SfMultiSelect<System.Guid[], Comet.Model.Location.LocationTreeModel>>(6);
                // The data source is the view model's Locations rather than this component's
                // Locations parameter, so the listed items are whatever Init and SetParameters
                // leave in the view model.
                __builder.AddComponentParameter(7, "DataSource", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<Comet.Model.Location.LocationTreeModel>>((System.Collections.Generic.IEnumerable<Comet.Model.Location.LocationTreeModel>)this.ViewModel.Locations));
                __builder.AddComponentParameter(8, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Guid[]>(this.ViewModel.SelectedLocationIds));
                __builder.AddComponentParameter(9, "FloatLabelType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(FloatLabelType));
                __builder.AddComponentParameter(10, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Placeholder));
                // The clear button is hidden and typing filters the list, the same settings the
                // single-select branch uses.
                __builder.AddComponentParameter(11, "ShowClearButton", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder.AddComponentParameter(12, "AllowFiltering", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                __builder.AddComponentParameter(13, "Enabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(this.Enabled));
                // Value changes go to the view model's SelectedLocationIdsChanged handler, not to
                // this component's parameter of the same name; the parent's callback was handed to
                // the view model in Init.
                __builder.AddComponentParameter(14, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Guid[]>>(
                Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Guid[]>(this, this.ViewModel.SelectedLocationIdsChanged)));
                __builder.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<Syncfusion.Blazor.DropDowns.MultiSelectFieldSettings>(16);
                    // "Name" and "LocationId" are property names on LocationTreeModel that the
                    // control looks up by string, so renaming those properties must be mirrored
                    // here and in the single-select field settings.
                    __builder2.AddComponentParameter(17, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("Name"));
                    __builder2.AddComponentParameter(18, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("LocationId"));
                    __builder2.CloseComponent();
                }
                ));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            else if (this.ViewModel.Ready)
            {
                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "class", "col-md-9 location-field");
                __builder.AddAttribute(21, "b-jlu1yl3z9p");
                __builder.OpenComponent<Syncfusion.Blazor.DropDowns.SfDropDownList<System.Nullable<System.Guid>, Comet.Model.Location.LocationTreeModel>>(22);
                __builder.AddComponentParameter(23, "DataSource", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<Comet.Model.Location.LocationTreeModel>>((System.Collections.Generic.IEnumerable<Comet.Model.Location.LocationTreeModel>)this.ViewModel.Locations));
                // Single-select binds the nullable SelectedLocationId, where null means no
                // location is chosen; the Guid array is not used in this branch.
                __builder.AddComponentParameter(24, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Guid>>(this.ViewModel.SelectedLocationId));
                __builder.AddComponentParameter(25, "FloatLabelType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(FloatLabelType));
                __builder.AddComponentParameter(26, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Placeholder));
                __builder.AddComponentParameter(27, "ShowClearButton", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder.AddComponentParameter(28, "AllowFiltering", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                __builder.AddComponentParameter(29, "Enabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(this.Enabled));
                // As in the multi-select branch, changes are routed through the view model's
                // SelectedLocationIdChanged handler.
                __builder.AddComponentParameter(30, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Nullable<System.Guid>>>(
                Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<System.Guid>>(this, this.ViewModel.SelectedLocationIdChanged)));
                __builder.AddAttribute(31, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<Syncfusion.Blazor.DropDowns.DropDownListFieldSettings>(32);
                    __builder2.AddComponentParameter(33, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("Name"));
                    __builder2.AddComponentParameter(34, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("LocationId"));
                    __builder2.CloseComponent();
                }
                ));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            else
            {
                // Shown while the view model is not Ready: no data source or value is passed and
                // Enabled is forced false, so only the placeholder and float label appear.
                __builder.OpenElement(35, "div");
                __builder.AddAttribute(36, "class", "col-md-9 location-field");
                __builder.AddAttribute(37, "b-jlu1yl3z9p");
                __builder.OpenComponent<Syncfusion.Blazor.DropDowns.SfDropDownList<System.Nullable<System.Guid>, Comet.Model.Location.LocationTreeModel>>(38);
                __builder.AddComponentParameter(39, "Enabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder.AddComponentParameter(40, "FloatLabelType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(FloatLabelType));
                __builder.AddComponentParameter(41, "Placeholder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Placeholder));
                __builder.CloseComponent();
                __builder.CloseElement();
            }

            // The optional Select button takes col-md-3 beside the field's col-md-9 in the same
            // row.
            if (this.ShowSelectButton)
            {
                __builder.OpenElement(42, "div");
                __builder.AddAttribute(43, "class", "col-md-3 location-button mt-auto");
                __builder.AddAttribute(44, "b-jlu1yl3z9p");
                __builder.OpenElement(45, "button");
                __builder.AddAttribute(46, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.SelectButtonClicked));
                // Disabled when the view model is not Ready or Enabled is false, matching the
                // state of the drop-down; clicks go to the view model's SelectButtonClicked.
                __builder.AddAttribute(47, "disabled", !this.ViewModel.Ready || !this.Enabled);
                __builder.AddAttribute(48, "class", "e-btn e-control e-flat e-lib");
                __builder.AddAttribute(49, "type", "button");
                __builder.AddAttribute(50, "b-jlu1yl3z9p");
                // Button text comes from a resource string, not a literal.
                __builder.AddContent(51, Comet.Resources.InvestigateModule.Investigation.Summary.Summary.Select);
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }
        /// <summary>
        /// Locations from the parent, passed to the view model in Init and again on each parameter
        /// update; they are never rendered directly.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public System.Collections.Generic.IEnumerable<Comet.Model.Location.LocationModel> Locations { get; set; }

        /// <summary>
        /// EditContext cascaded from an enclosing form; it is null when there is none and is handed
        /// to the view model unchanged.
        /// </summary>
        [Microsoft.AspNetCore.Components.CascadingParameter] protected Microsoft.AspNetCore.Components.Forms.EditContext InputEditContext { get; set; }

        /// <summary>
        /// Single-select value; the callback and expression that follow belong to it, and the Guid
        /// array trio below plays the same role for multi-select.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public System.Nullable<System.Guid> SelectedLocationId { get; set; }

        /// <summary>
        /// The binding expressions and both change callbacks reach the view model through Init
        /// only; SetParameters receives the values but not these.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public System.Linq.Expressions.Expression<System.Func<System.Nullable<System.Guid>>> SelectedLocationIdExpression { get; set; }

        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback<System.Nullable<System.Guid>> SelectedLocationIdChanged { get; set; }

        [Microsoft.AspNetCore.Components.Parameter] public System.Guid[] SelectedLocationIds { get; set; }

        [Microsoft.AspNetCore.Components.Parameter] public System.Linq.Expressions.Expression<System.Func<System.Guid[]>> SelectedLocationIdsExpression { get; set; }

        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback<System.Guid[]> SelectedLocationIdsChanged { get; set; }

        /// <summary>
        /// Decides which control BuildRenderTree renders and is also passed to Init; SetParameters
        /// does not take it, so the view model keeps the value it had at Init.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public bool AllowMultiSelect { get; set; }

        /// <summary>
        /// Read only in Init, so a later change from the parent is not passed on.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public bool AllowArchived { get; set; }

        [Microsoft.AspNetCore.Components.Parameter] public bool ShowSelectButton { get; set; }

        /// <summary>
        /// Placeholder text is used in all three branches, including the disabled one.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public string Placeholder { get; set; }

        protected override void OnInitialized()
        {
            // The view model may raise PropertyChanged off the renderer's dispatcher, and
            // StateHasChanged called there directly throws, so the re-render goes through
            // InvokeAsync; subscribing before Init also catches changes raised during Init.
            this.ViewModel.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                InvokeAsync(StateHasChanged);
            };
            // Init receives every parameter, including callbacks and expressions that are never
            // passed again.
            this.ViewModel.Init(this.InputEditContext, this.Locations, this.SelectedLocationId, this.SelectedLocationIds, this.AllowMultiSelect, this.AllowArchived, this.SelectedLocationIdChanged, this.SelectedLocationIdsChanged, this.SelectedLocationIdExpression, this.SelectedLocationIdsExpression);
        }

        protected override void OnParametersSet()
        {
            // Runs after OnInitialized on first render and again whenever the parent re-renders
            // with parameters, keeping the view model's edit context, locations and selected
            // values current.
            this.ViewModel.SetParameters(InputEditContext, Locations, SelectedLocationId, SelectedLocationIds, false);
        }

        /// <summary>
        /// All render state, such as Ready, Locations and the selections, is read from this
        /// injected instance.
        /// </summary>
        [Microsoft.AspNetCore.Components.Inject] private LocationSelectorViewModel ViewModel { get; set; }

        /// <summary>
        /// Defaults to true; when false both the drop-down and the Select button are disabled.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public bool Enabled { get; set; } = true;

        /// <summary>
        /// Defaults to Always, so the label stays floated above the field even when nothing is
        /// selected.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public Syncfusion.Blazor.Inputs.FloatLabelType FloatLabelType { get; set; } = Syncfusion.Blazor.Inputs.FloatLabelType.Always;
    }
}
