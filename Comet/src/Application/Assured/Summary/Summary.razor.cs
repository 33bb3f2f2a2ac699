/*
 * Shows and edits one audit's summary page, with its render tree built in C# instead of markup.
 * The injected view model holds all data and flags, and every value shown is read from it. The
 * lifecycle methods load the audit named by the route, reload it when the route id changes, and
 * re-render whenever the view model raises PropertyChanged. BuildRenderTree chooses a spinner, a
 * warning or the form. The form is built from nested RenderFragment helpers for cards, rows,
 * columns and inputs, and each helper wraps its output in a region so its own sequence numbers can
 * start at 0.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Comet.Shared;
using Comet.Shared.Components;
using Comet.Shared.Components.AutoSaveTextField;
using Comet.Shared.Components.Locations;
using Comet.Shared.Components.Spinner;
using Comet.Model.Models.User;
using Comet.Model.AuditType;
using Comet.Model.AuditFunction;
using Comet.Model.ScoringSet;
using Comet.Model.AuditVendor;
using Route = Microsoft.AspNetCore.Components.RouteAttribute;

namespace Comet.Application.Assured.Summary
{
    /// <summary>
    /// The guid route constraint means only GUID-shaped segments reach this page, and the matched
    /// segment is bound to AuditId.
    /// </summary>
    [Authorize]
    [Layout(typeof(AuditLayout))]
    [@Route("/assured/audit-summary/{AuditId:guid}")]
    public class Summary : ComponentBase, IAsyncDisposable
    {
        #region ViewModel
        /// <summary>
        /// Every render reads from this view model, and the component disposes it in DisposeAsync.
        /// </summary>
        [Inject]
        private AuditSummaryViewModel ViewModel { get; set; }
        #endregion

        #region Parameters
        [Parameter] public Guid AuditId { get; set; }
        #endregion Parameters

        #region Lifecycle Methods
        /// <summary>
        /// Holds the id whose data the view model currently holds, so a parameter pass with an
        /// unchanged AuditId (for example, a parent re-render) does not reload.
        /// </summary>
        private Guid loadedAuditId;

        /// <summary>
        /// Runs once per component instance. Later route changes are handled in
        /// OnParametersSetAsync.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the renderer's dispatcher, which Blazor requires
            // when the event is raised outside it.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            // This is set before the await. Blazor calls OnParametersSetAsync after this method
            // finishes, so that first call sees equal ids and does not run InitAsync a second
            // time.
            loadedAuditId = AuditId;
            await ViewModel.InitAsync(AuditId);
        }

        /// <summary>
        /// Blazor reuses the same instance when only the route id changes, and OnInitializedAsync
        /// does not run again. For example, going from /assured/audit-summary/A to /B gives AuditId
        /// B and loadedAuditId A, so A's dirty edits are saved and B is loaded.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (AuditId != loadedAuditId)
            {
                // The previous audit's unsaved header edits are saved, as leaving the page does.
                if (ViewModel.IsAnyTrackedPropertyDirty())
                {
                    // This must run before InitAsync, while the view model still holds the
                    // previous audit's state.
                    await ViewModel.SaveAudit();
                }

                loadedAuditId = AuditId;
                await ViewModel.InitAsync(AuditId);
            }
        }

        /// <summary>
        /// The view model is the page's only resource, so disposing the page disposes it.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await ViewModel.DisposeAsync();
        }
        #endregion

        #region Rendering
        /// <summary>
        /// Loading is checked first so the missing-sections warning does not show while data is
        /// still arriving. Each branch uses its own sequence numbers, so diffing treats the
        /// spinner, warning and form as distinct. When AuditTitleLoaded is false, nothing renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (ViewModel.Loading)
            {
                builder.OpenComponent<AuditSpinner>(0);
                builder.CloseComponent();
                return;
            }

            if (!ViewModel.AuditSectionsLoaded)
            {
                builder.OpenComponent<Warning>(1);
                builder.AddComponentParameter(2, "Title", "Oops! Looks like something went wrong");
                builder.AddComponentParameter(3, "Message", "The Audit you are trying to open does not appear to have any sections and/or questions to attach findings to. This can happen if there was a problem with the template used to create the audit.");
                builder.AddComponentParameter(4, "CssClass", "mx-auto");
                builder.CloseComponent();
                return;
            }

            if (ViewModel.AuditTitleLoaded)
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "summary-form-container content-scrolling-container summary-content-container");
                builder.OpenComponent<EditForm>(7);
                builder.AddComponentParameter(8, "EditContext", ViewModel.EditContext);
                // The EditContext argument is ignored, because EditForm cascades
                // ViewModel.EditContext and the inputs bind through the view model directly.
                builder.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(context => RenderForm));
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        private void RenderForm(RenderTreeBuilder builder)
        {
            // The validator must sit inside the EditForm to receive the cascaded EditContext it
            // validates against.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenComponent<SfCard>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderAuditSummaryCard);
            builder.CloseComponent();

            // This is a fixed spacer between the two cards.
            builder.AddMarkupContent(3, "<div class=\"mt-3\"></div>");

            builder.OpenComponent<SfCard>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderExecutiveSummaryCard);
            builder.CloseComponent();
        }

        private void RenderAuditSummaryCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddComponentParameter(1, "Title", "Audit Summary");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderHeaderButtons);
            builder.CloseComponent();

            builder.OpenComponent<CardContent>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderAuditDetails);
            builder.CloseComponent();
        }

        private void RenderHeaderButtons(RenderTreeBuilder builder)
        {
            // A spinner replaces the buttons until their enable states are known, so a button does
            // not appear and then vanish.
            if (!ViewModel.ButtonStatesLoaded)
            {
                builder.OpenComponent<CometInlineSpinner>(0);
                builder.AddComponentParameter(1, "IsPrimary", true);
                builder.CloseComponent();
                return;
            }

            // Button matrix: an audit that is not completed shows Save, plus Close only when
            // review/approve is off. A completed audit shows Reopen only when review/approve is
            // off. A completed audit with review/approve on shows no button. The sequences 2, 3
            // and 4 keep each button distinct.
            if (!ViewModel.IsCompleted)
            {
                // Save and Close are both disabled for archived or deleted audits, while Reopen
                // has its own enable flag.
                RenderButton(builder, 2, "pull-right mr-2", ViewModel.SaveAudit, ViewModel.IsArchivedOrDeleted, "Save");
                if (!ViewModel.ReviewApproveEnabled)
                {
                    RenderButton(builder, 3, "pull-right", ViewModel.CloseAudit, ViewModel.IsArchivedOrDeleted, "Close Audit");
                }
            }
            else if (!ViewModel.ReviewApproveEnabled)
            {
                RenderButton(builder, 4, "pull-right", ViewModel.ReOpenAudit, !ViewModel.ReOpenAuditButtonEnabled, "Reopen Audit");
            }
        }

        private void RenderAuditDetails(RenderTreeBuilder builder)
        {
            // Inputs bind to view model properties, while each ValidationMessage points at the
            // same-named member of ViewModel.Audit. A message therefore shows only the errors the
            // EditContext records against the Audit field.
            RenderRow(builder, 0, "row mt-1", row =>
            {
                RenderColumn(row, 0, "col-md-4", true, column =>
                {
                    RenderTextBox(column, 0, "Title*", false, ViewModel.Title, value => ViewModel.Title = value, () => ViewModel.Title);
                    RenderValidation(column, 1, () => ViewModel.Audit.Title);
                });
                RenderColumn(row, 1, "col-md-4", true, column =>
                {
                    // Lead Auditor can be edited only in edit mode and once a location is chosen.
                    RenderDropDown<ModalUserModel>(column, 0, ViewModel.Users, "Lead Auditor*", ViewModel.IsEdit && ViewModel.LocationSelected,
                        ViewModel.UserId, value => ViewModel.UserId = value, () => ViewModel.UserId, "UserId", "Fullname");
                    RenderValidation(column, 1, () => ViewModel.Audit.UserId);
                });
                RenderColumn(row, 2, "col-md-4", true, column =>
                {
                    column.OpenComponent<LocationSelector>(0);
                    column.AddComponentParameter(1, "Locations", ViewModel.Locations);
                    column.AddComponentParameter(2, "SelectedLocationId", ViewModel.LocationId);
                    // Unlike the other fields, the location also needs IsReadOnly to be false.
                    column.AddComponentParameter(3, "Enabled", ViewModel.IsEdit && !ViewModel.IsReadOnly);
                    // The cast selects the Task-returning overload, so the handler is awaited.
                    // Passing this as the receiver re-renders the page once the handler completes.
                    column.AddComponentParameter(4, "SelectedLocationIdChanged", EventCallback.Factory.Create<Guid?>(this, new Func<Guid?, Task>(ViewModel.OnSelectedLocationIdChanged)));
                    column.AddComponentParameter(5, "Placeholder", "Location*");
                    column.CloseComponent();
                    RenderValidation(column, 6, () => ViewModel.Audit.LocationId);
                });
            });

            RenderRow(builder, 1, "row mt-1", row =>
            {
                RenderColumn(row, 0, "col-md-4", true, column =>
                {
                    RenderDropDown<AuditTypeModel>(column, 0, ViewModel.AuditTypes, "Type*", ViewModel.IsEdit,
                        ViewModel.AuditTypeId, value => ViewModel.AuditTypeId = value, () => ViewModel.AuditTypeId, "AuditTypeId", "Name");
                    RenderValidation(column, 1, () => ViewModel.Audit.AuditTypeId);
                });
                RenderColumn(row, 1, "col-md-4", true, column =>
                {
                    RenderDropDown<AuditFunctionModel>(column, 0, ViewModel.AuditFunctions, "Function*", ViewModel.IsEdit,
                        ViewModel.AuditFunctionId, value => ViewModel.AuditFunctionId = value, () => ViewModel.AuditFunctionId, "AuditFunctionId", "Name");
                    RenderValidation(column, 1, () => ViewModel.Audit.AuditFunctionId);
                });
                // This column is not wrapped in a paragraph, so the tooltip wraps the dropdown
                // directly.
                RenderColumn(row, 2, "col-md-4", false, column =>
                {
                    column.OpenComponent<SfTooltip>(0);
                    column.AddComponentParameter(1, "ID", "tooltip");
                    // The tooltip attaches to the element with id score-disabled. The div below
                    // gets that id only when the dropdown is disabled, so the explanation appears
                    // only then; otherwise its id is empty and the selector matches nothing.
                    column.AddComponentParameter(2, "Target", "#score-disabled");
                    column.AddComponentParameter(3, "Content", ViewModel.ScoreDisabledMessage);
                    column.AddAttribute(4, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.OpenElement(0, "div");
                        tooltip.AddAttribute(1, "id", ViewModel.ScoresDropdownDisabled ? "score-disabled" : "");
                        // Sequence 2 follows the div's id attribute at 1 inside the same element.
                        RenderDropDown<ScoreModel>(tooltip, 2, ViewModel.Scores, "Audit Score", ViewModel.IsEdit && !ViewModel.ScoresDropdownDisabled,
                            ViewModel.ScoreId, value => ViewModel.ScoreId = value, () => ViewModel.ScoreId, "ScoreId", "Name");
                        tooltip.CloseElement();
                    }));
                    column.CloseComponent();
                    RenderValidation(column, 5, () => ViewModel.Audit.ScoreId);
                });
            });

            RenderRow(builder, 2, "row mt-1", row =>
            {
                RenderColumn(row, 0, "col-md-4", true, column =>
                {
                    // Auditees has no validation message, unlike its neighbours.
                    RenderTextBox(column, 0, "Auditees", false, ViewModel.Auditees, value => ViewModel.Auditees = value, () => ViewModel.Auditees);
                });
                RenderColumn(row, 1, "col-md-4", true, column =>
                {
                    RenderDropDown<AuditVendorModel>(column, 0, ViewModel.AuditVendors, "Vendor", ViewModel.IsEdit,
                        ViewModel.AuditVendorId, value => ViewModel.AuditVendorId = value, () => ViewModel.AuditVendorId, "AuditVendorId", "Name");
                    RenderValidation(column, 1, () => ViewModel.Audit.AuditVendorId);
                });
                // These two empty col-md-2 cells complete the twelve-column grid: 4 + 4 + 2 + 2 =
                // 12.
                row.AddMarkupContent(2, "<div class=\"col-md-2\"></div>\r\n<div class=\"col-md-2\"></div>");
            });

            RenderRow(builder, 3, "row mt-1", row =>
            {
                RenderColumn(row, 0, "col-md-6", true, column =>
                {
                    // The objective and scope use multiline boxes and split the row into halves.
                    RenderTextBox(column, 0, "Audit Objective", true, ViewModel.Objective, value => ViewModel.Objective = value, () => ViewModel.Objective);
                    RenderValidation(column, 1, () => ViewModel.Audit.Objective);
                });
                RenderColumn(row, 1, "col-md-6", true, column =>
                {
                    RenderTextBox(column, 0, "Audit Scope", true, ViewModel.Scope, value => ViewModel.Scope = value, () => ViewModel.Scope);
                    RenderValidation(column, 1, () => ViewModel.Audit.Scope);
                });
            });
        }

        /// <summary>
        /// The executive summary is saved by AutoSaveTextField through the view model's SaveField
        /// delegate, not through the header's Save button.
        /// </summary>
        private void RenderExecutiveSummaryCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddComponentParameter(1, "Title", "Executive Summary");
            builder.CloseComponent();

            builder.OpenComponent<CardContent>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                RenderRow(content, 0, "row", row =>
                {
                    RenderColumn(row, 0, "col-md-12", false, column =>
                    {
                        column.OpenComponent<AutoSaveTextField>(0);
                        // SaveField is called on every render, so the field gets a delegate for
                        // the Summary field from the view model.
                        column.AddComponentParameter(1, "OnSave", ViewModel.SaveField("Summary"));
                        // Read-only is the inverse of edit mode, matching how the header inputs
                        // use IsEdit.
                        column.AddComponentParameter(2, "Readonly", !ViewModel.IsEdit);
                        column.AddComponentParameter(3, "RichTextEditor", true);
                        column.AddComponentParameter(4, "Value", ViewModel.Summary);
                        column.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Summary = value));
                        column.CloseComponent();
                    });
                });
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each call opens a region at the caller's sequence, so the inner numbers 0 to 5 can
        /// repeat across buttons. onClick returns a Task, so the click is awaited before the page
        /// re-renders.
        /// </summary>
        private void RenderButton(RenderTreeBuilder builder, int sequence, string cssClass, Func<Task> onClick, bool disabled, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<SfButton>(0);
            builder.AddComponentParameter(1, "CssClass", cssClass);
            builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddComponentParameter(3, "Disabled", disabled);
            builder.AddComponentParameter(4, "IsPrimary", true);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Enabled always follows ViewModel.IsEdit here, whereas dropdowns take their own enable
        /// flag from the caller.
        /// </summary>
        private void RenderTextBox(RenderTreeBuilder builder, int sequence, string placeholder, bool multiline, string value,
            Action<string> valueChanged, Expression<Func<string>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<SfTextBox>(0);
            // When multiline is false, Multiline is not set at all, so the component keeps its
            // default. The unused sequence 1 does no harm.
            if (multiline)
            {
                builder.AddComponentParameter(1, "Multiline", true);
            }
            builder.AddComponentParameter(2, "Placeholder", placeholder);
            builder.AddComponentParameter(3, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(4, "Enabled", ViewModel.IsEdit);
            builder.AddComponentParameter(5, "Value", value);
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
            // ValueExpression tells the text box which field it edits, so it can notify the
            // EditContext and show validation state for that field.
            builder.AddComponentParameter(7, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The value type is Guid?, so null means nothing is selected. valueField and textField
        /// name the TItem properties used as the stored key and the displayed text.
        /// </summary>
        private void RenderDropDown<TItem>(RenderTreeBuilder builder, int sequence, IEnumerable<TItem> dataSource, string placeholder, bool enabled,
            Guid? value, Action<Guid?> valueChanged, Expression<Func<Guid?>> valueExpression, string valueField, string textField)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<SfDropDownList<Guid?, TItem>>(0);
            builder.AddComponentParameter(1, "DataSource", dataSource);
            builder.AddComponentParameter(2, "Placeholder", placeholder);
            builder.AddComponentParameter(3, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(4, "Enabled", enabled);
            builder.AddComponentParameter(5, "Value", value);
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, valueChanged));
            builder.AddComponentParameter(7, "ValueExpression", valueExpression);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(fields =>
            {
                // The field settings map each item's valueField to the selected Guid? and its
                // textField to the label.
                fields.OpenComponent<DropDownListFieldSettings>(0);
                fields.AddComponentParameter(1, "Value", valueField);
                fields.AddComponentParameter(2, "Text", textField);
                fields.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The method is static because it uses no instance state, and T is inferred from the
        /// expression passed in, such as Guid? or string.
        /// </summary>
        private static void RenderValidation<T>(RenderTreeBuilder builder, int sequence, Expression<Func<T>> field)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<ValidationMessage<T>>(0);
            builder.AddComponentParameter(1, "For", field);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The content is a RenderFragment delegate, and AddContent invokes it inside the div, so
        /// callers nest rows and columns as lambdas.
        /// </summary>
        private static void RenderRow(RenderTreeBuilder builder, int sequence, string cssClass, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            builder.AddContent(2, content);
            builder.CloseElement();
            builder.CloseRegion();
        }

        private static void RenderColumn(RenderTreeBuilder builder, int sequence, string cssClass, bool wrapInParagraph, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            // The two branches use different sequences (3 and 4), so a change in wrapping is
            // diffed as different content and not patched in place.
            if (wrapInParagraph)
            {
                builder.OpenElement(2, "p");
                builder.AddContent(3, content);
                builder.CloseElement();
            }
            else
            {
                builder.AddContent(4, content);
            }
            builder.CloseElement();
            builder.CloseRegion();
        }
        #endregion
    }
}
