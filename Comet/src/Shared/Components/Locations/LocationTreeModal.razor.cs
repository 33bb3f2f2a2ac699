/*
 * Shows a draggable modal dialog in which the user picks one or more locations from a tree, backed
 * by an injected LocationTreeModalViewModel. The dialog reference, initial locations and initial
 * selection are handed to the view model once in OnInitialized, and a spinner replaces the tree
 * while the view model reports IsLoading. The tree's selection is written straight into the view
 * model's SelectedLocationIds, Ok calls the view model's Save and Cancel calls the dialog
 * reference's Cancel. Each PropertyChanged from the view model re-renders the dialog.
 */
namespace Comet.Shared.Components.Locations
{
    public class LocationTreeModal : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Popups.SfDialog>(0);
            __builder.AddComponentParameter(1, "Width", "800");
            __builder.AddComponentParameter(2, "IsModal", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            // Visible is a constant true, so the dialog is shown whenever this component is
            // rendered.
            __builder.AddComponentParameter(3, "Visible", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddComponentParameter(4, "AllowPrerender", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
            __builder.AddComponentParameter(5, "AllowDragging", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<Syncfusion.Blazor.Popups.DialogTemplates>(7);
                __builder2.AddAttribute(8, "Header", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(9, "Select Location");
                }
                ));
                __builder2.AddAttribute(10, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    // IsLoading is read from the view model on each render; the re-render that
                    // swaps the spinner for the tree comes from the PropertyChanged subscription
                    // in OnInitialized.
                    if (this.ViewModel.IsLoading)
                    {
                        __builder3.OpenComponent<Syncfusion.Blazor.Spinner.SfSpinner>(11);
                        __builder3.AddComponentParameter(12, "Size", "60");
                        __builder3.AddComponentParameter(13, "Visible", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                        __builder3.AddComponentParameter(14, "CssClass", "e-spinner-overlay");
                        __builder3.CloseComponent();
                    }
                    else
                    {
                        __builder3.OpenComponent<Comet.Shared.Components.Locations.LocationTree>(15);
                        // The tree gets the view model's Locations and selection rather than this
                        // component's parameters, while AllowMultiSelect comes straight from the
                        // parameter on every render.
                        __builder3.AddComponentParameter(16, "Locations", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Comet.Model.Location.LocationTreeModel>>(this.ViewModel.Locations));
                        __builder3.AddComponentParameter(17, "AllowMultiSelect", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(this.AllowMultiSelect));
                        __builder3.AddComponentParameter(18, "ExpandToSelectedLocation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                        __builder3.AddComponentParameter(19, "SelectedLocationIds", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Guid[]>(this.ViewModel.SelectedLocationIds));
                        // Two-way binding: when the tree reports a new Guid array the lambda
                        // stores it in ViewModel.SelectedLocationIds, and because the callback is
                        // created against this component, the dialog re-renders after the
                        // assignment.
                        __builder3.AddComponentParameter(20, "SelectedLocationIdsChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Guid[]>>(
                        Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Guid[]>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
                        this.ViewModel.SelectedLocationIds = __value, this.ViewModel.SelectedLocationIds))));
                        __builder3.CloseComponent();
                    }
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(21, "\r\n    ");
                __builder2.OpenComponent<Syncfusion.Blazor.Popups.DialogButtons>(22);
                __builder2.AddAttribute(23, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<Syncfusion.Blazor.Popups.DialogButton>(24);
                    __builder3.AddComponentParameter(25, "Content", "Cancel");
                    // Cancel goes to the dialog reference directly and does not call the view
                    // model's Save.
                    __builder3.AddComponentParameter(26, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(
                    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.ModalDialogReference.Cancel)));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(27, "\r\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Popups.DialogButton>(28);
                    __builder3.AddComponentParameter(29, "Content", "Ok");
                    __builder3.AddComponentParameter(30, "IsPrimary", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                    // Ok invokes the view model's Save, which was given the ModalDialogReference
                    // in Init.
                    __builder3.AddComponentParameter(31, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(
                    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.ViewModel.Save)));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
        /// <summary>
        /// Dialog handle supplied by the caller, used by the Cancel button and handed to the view
        /// model in Init.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public Comet.DialogSystem.ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// Initial selection, read only in OnInitialized; later changes from the parent do not
        /// reach the view model.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public System.Guid[] SelectedLocationIds { get; set; }

        /// <summary>
        /// Initial locations, also read only in OnInitialized; the tree renders the view model's
        /// copy.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public System.Collections.Generic.List<Comet.Model.Location.LocationTreeModel> Locations { get; set; }

        [Microsoft.AspNetCore.Components.Parameter] public bool AllowMultiSelect { get; set; }

        [Microsoft.AspNetCore.Components.Parameter] public System.Collections.Generic.List<System.Guid> SelectedLocationIdsChanged { get; set; }

        protected override void OnInitialized()
        {
            // The view model may raise PropertyChanged off the renderer's dispatcher, so the
            // re-render goes through InvokeAsync; subscribing before Init also catches changes
            // raised during Init.
            this.ViewModel.PropertyChanged += async (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                await InvokeAsync(StateHasChanged);
            };
            // The only place parameters are handed to the view model; no OnParametersSet override
            // forwards later values.
            this.ViewModel.Init(ModalDialogReference, this.Locations, this.SelectedLocationIds);
        }

        /// <summary>
        /// Holds the loading flag, the locations shown and the current selection that
        /// BuildRenderTree reads.
        /// </summary>
        [Microsoft.AspNetCore.Components.Inject] private LocationTreeModalViewModel ViewModel { get; set; }
    }
}
