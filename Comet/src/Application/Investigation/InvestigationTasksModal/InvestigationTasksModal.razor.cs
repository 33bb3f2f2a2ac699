/*
 * Shows an investigation's tasks in a fixed modal dialog holding a paged, sortable grid, with a
 * Close button that dismisses it through the dialog reference. Initialization hooks the view
 * model's change notifications to re-rendering and loads the tasks for InvestigationId. Each grid
 * row shows Complete and Delete buttons when the task is open and editing is allowed, and
 * otherwise a "completed by" label with the completer's name.
 */
using System;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Model.InvestigationTask;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;
using GridResources = Comet.Resources.Common.Common;
using SidGridResources = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

namespace Comet.Application.Investigation.InvestigationTasksModal
{
	[Layout(typeof(Comet.Shared.MainLayout))]
	public class InvestigationTasksModal : ComponentBase
    {
        [Inject] private InvestigationTasksModalViewModel ViewModel { get; set; }

        /// <summary>
        /// Supplied by the dialog system; the Close button calls its Close method to dismiss the
        /// modal.
        /// </summary>
        [Parameter] public ModalDialogReference? ModalDialogReference { get; set; }
        [Parameter] public Guid InvestigationId { get; set; }

		protected override async Task OnInitializedAsync()
		{
            // Marshals re-rendering onto the dispatcher so task changes made in the view model
            // refresh the grid.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
			await ViewModel.InitAsync(InvestigationId);
			await base.OnInitializedAsync();
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// Visible is fixed at true, so the dialog stays open while the component exists; with
			// Escape disabled, dismissal goes through the Close button.
			builder.OpenComponent<SfDialog>(0);
			builder.AddComponentParameter(1, "IsModal", true);
			builder.AddComponentParameter(2, "Visible", true);
			builder.AddComponentParameter(3, "Width", "1000px");
			builder.AddComponentParameter(4, "MinHeight", "600px");
			builder.AddComponentParameter(5, "CloseOnEscape", false);
			builder.AddComponentParameter(6, "AllowDragging", true);
			builder.AddAttribute(7, "ChildContent", (RenderFragment)(dialogBuilder =>
			{
				dialogBuilder.OpenComponent<DialogTemplates>(8);
				dialogBuilder.AddAttribute(9, "Header", (RenderFragment)(headerBuilder =>
					headerBuilder.AddContent(10, SidGridResources.InvestigationTasks)));
				dialogBuilder.AddAttribute(11, "Content", (RenderFragment)RenderTasksGrid);
				dialogBuilder.CloseComponent();

				dialogBuilder.OpenComponent<DialogButtons>(64);
				dialogBuilder.AddAttribute(65, "ChildContent", (RenderFragment)RenderDialogButtons);
				dialogBuilder.CloseComponent();
			}));
			builder.CloseComponent();
		}

		private void RenderTasksGrid(RenderTreeBuilder builder)
		{
			builder.OpenComponent<SfGrid<InvestigationTaskModel>>(12);
			// Tasks is read on every render, so a re-render after a change notification gives the
			// grid the current list.
			builder.AddComponentParameter(13, "DataSource", ViewModel.Tasks);
			builder.AddComponentParameter(14, "AllowPaging", true);
			builder.AddComponentParameter(15, "AllowSorting", true);
			builder.AddAttribute(16, "ChildContent", (RenderFragment)(gridBuilder =>
			{
				gridBuilder.OpenComponent<GridPageSettings>(17);
				// Ten rows per page, so 23 tasks give three pages.
				gridBuilder.AddComponentParameter(18, "PageSize", 10);
				gridBuilder.CloseComponent();

				gridBuilder.OpenComponent<GridColumns>(20);
				gridBuilder.AddAttribute(21, "ChildContent", (RenderFragment)RenderColumns);
				gridBuilder.CloseComponent();
			}));
			builder.CloseComponent();
		}

		private void RenderColumns(RenderTreeBuilder builder)
		{
			builder.OpenComponent<GridColumn>(22);
			// The grid binds columns by property name, so these Field strings must match
			// InvestigationTaskModel properties.
			builder.AddComponentParameter(23, "Field", "Task");
			builder.AddComponentParameter(24, "HeaderText", SidGridResources.Task);
			builder.AddComponentParameter(25, "TextAlign", TextAlign.Right);
			builder.CloseComponent();

			builder.OpenComponent<GridColumn>(27);
			builder.AddComponentParameter(28, "Field", "AssignedTo");
			builder.AddComponentParameter(29, "HeaderText", SidGridResources.Assigned);
			builder.AddComponentParameter(30, "TextAlign", TextAlign.Right);
			builder.AddComponentParameter(31, "Width", "200");
			builder.CloseComponent();

			builder.OpenComponent<GridColumn>(33);
			builder.AddComponentParameter(34, "Field", "Date");
			builder.AddComponentParameter(35, "HeaderText", SidGridResources.Date);
			builder.AddComponentParameter(36, "TextAlign", TextAlign.Right);
			builder.AddComponentParameter(37, "Width", "80");
			// The template replaces the default cell text; the row arrives as object and is cast
			// back to the task model.
			builder.AddAttribute(38, "Template", (RenderFragment<object>)(context => dateBuilder =>
			{
				var task = context as InvestigationTaskModel;
				dateBuilder.AddContent(39, task.Date.ToString(FormatConstants.DateFormat));
			}));
			builder.CloseComponent();

			builder.OpenComponent<GridColumn>(41);
			builder.AddComponentParameter(42, "HeaderText", SidGridResources.Actions);
			builder.AddComponentParameter(43, "Width", "220");
			// This column has no Field, so its content comes entirely from the template.
			builder.AddAttribute(44, "Template", (RenderFragment<object>)(context => actionsBuilder =>
				RenderTaskActions(actionsBuilder, context as InvestigationTaskModel)));
			builder.CloseComponent();
		}

		private void RenderTaskActions(RenderTreeBuilder builder, InvestigationTaskModel task)
		{
			// Any task that isn't both open and editable, including open tasks when IsEdit is
			// false, falls through to the "completed by" text.
			if (!task.Completed && ViewModel.IsEdit)
			{
				builder.OpenElement(45, "div");

				builder.OpenComponent<SfButton>(46);
				builder.AddComponentParameter(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
					async () => await ViewModel.CompleteTask(task.InvestigationTaskId, task)));
				builder.AddComponentParameter(48, "CssClass", "e-link task-action-btn");
				builder.AddComponentParameter(49, "IconCss", "far fa-check-square");
				builder.AddAttribute(50, "ChildContent", (RenderFragment)(contentBuilder =>
					contentBuilder.AddContent(51, SidGridResources.Complete)));
				builder.CloseComponent();

				builder.OpenComponent<SfButton>(53);
				builder.AddComponentParameter(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
					async () => await ViewModel.DeleteTask(task.InvestigationTaskId)));
				builder.AddComponentParameter(55, "CssClass", "e-link task-action-btn");
				builder.AddComponentParameter(56, "IconCss", "far fa-trash");
				builder.AddAttribute(57, "ChildContent", (RenderFragment)(contentBuilder =>
					contentBuilder.AddContent(58, GridResources.Delete)));
				builder.CloseComponent();

				builder.CloseElement();
				return;
			}

			builder.OpenElement(59, "span");
			builder.AddContent(60, SidGridResources.CompletedBy);
			builder.AddContent(61, " ");
			builder.AddContent(62, task.CompletedBy);
			builder.CloseElement();
		}

		private void RenderDialogButtons(RenderTreeBuilder builder)
		{
			builder.OpenComponent<DialogButton>(66);
			// Close is passed as a method group, so clicking invokes it on the reference held at
			// render time.
			builder.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
			builder.AddComponentParameter(68, "IsPrimary", true);
			builder.AddComponentParameter(69, "Content", GridResources.Close);
			builder.CloseComponent();
		}
	}
}
