/*
 * Draws the case team dialog in code with Syncfusion components and leaves all state to the
 * injected CaseTeamModalViewModel. On initialization it subscribes to the view model's
 * PropertyChanged to re-render, then loads the view model with the case id and read-only flag.
 * Editable mode renders a user picker with an Add button, plus one row per member with a delete
 * icon; read-only mode renders a paged grid of members. The Close button closes the dialog through
 * ModalDialogReference, and disposing the component disposes the view model.
 */
namespace Comet.Application.IncidentManagement.CaseTeamModal
{
    using System;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Comet.DialogSystem;
    using Comet.Model.Models.CaseUser;
    using Comet.Model.User;
    using Comet.Shared;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Syncfusion.Blazor.Buttons;
    using Syncfusion.Blazor.DropDowns;
    using Syncfusion.Blazor.Grids;
    using Syncfusion.Blazor.Inputs;
    using Syncfusion.Blazor.Popups;

    [Layout(typeof(MainLayout))]
    public class CaseTeamModal : ComponentBase, IDisposable
    {
        [Inject]
        private CaseTeamModalViewModel ViewModel { get; set; }

        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public Guid CaseId { get; set; }

        [Parameter]
        public bool ReadOnly { get; set; }
        protected override async Task OnInitializedAsync()
        {
            /* Callback that is invoked when the state of the component is changed */
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            // The handler is attached before InitAsync, so changes the view model raises while
            // loading already trigger a re-render. InvokeAsync runs StateHasChanged on the
            // renderer's context, whichever thread raised the event.
            await ViewModel.InitAsync(CaseId, ReadOnly);
        }

        public void Dispose()
        {
           // Releases the injected view model together with the component.
           ViewModel?.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Builds by hand what a Razor file would: a modal, draggable dialog 500 wide. Its
            // template holds a fixed "Case Team" header and the content from BuildContent,
            // followed by a button bar from BuildDialogButtons. Each sequence number is fixed to
            // its source position, which Blazor's diffing relies on to match frames between
            // renders.
            builder.OpenComponent<SfDialog>(0);
            builder.AddAttribute(1, "Width", "500");
            builder.AddAttribute(2, "IsModal", true);
            builder.AddAttribute(3, "AllowDragging", true);
            builder.AddAttribute(4, "ChildContent", new RenderFragment(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<DialogTemplates>(5);
                dialogBuilder.AddAttribute(6, "Header", new RenderFragment(headerBuilder => headerBuilder.AddContent(7, "Case Team")));
                dialogBuilder.AddAttribute(8, "Content", new RenderFragment(BuildContent));
                dialogBuilder.CloseComponent();
                dialogBuilder.OpenComponent<DialogButtons>(116);
                dialogBuilder.AddAttribute(117, "ChildContent", new RenderFragment(BuildDialogButtons));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            // Branches on the view model's ReadOnly flag rather than on the parameter directly.
            // Editable mode shows the picker and member rows; read-only mode shows the grid.
            if (!ViewModel.ReadOnly)
            {
                BuildTeamEditor(builder);
            }
            else
            {
                BuildTeamGrid(builder);
            }
        }

        private void BuildTeamEditor(RenderTreeBuilder builder)
        {
            // Passed to the dropdown as ValueExpression so form validation can identify the bound
            // field. Together with Value and ValueChanged below, it forms the two-way binding to
            // ViewModel.UserId.
            Expression<Func<Guid?>> userIdExpression = () => ViewModel.UserId;

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "row");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-md-1 align-content-end");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "h-50");
            builder.OpenComponent<SfTooltip>(18);
            builder.AddAttribute(19, "Content", "Case team members will have full access to this case until they are removed. Please note that if your organisation has granted access to legally privileged cases to all System Administrators they will have access even if they have not been added to the team.");
            builder.AddAttribute(20, "ChildContent", new RenderFragment(tooltipBuilder =>
                tooltipBuilder.AddMarkupContent(21, "<i class=\"fas fa-info-circle info-icon mr-2\"></i>")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col-md-8");
            builder.OpenComponent<SfDropDownList<Guid?, UserModel>>(26);
            // The picker lists FilteredUsers, while the member rows below resolve names against
            // AllUsers. Typed filter text is passed to OnFilteringUsers.
            builder.AddAttribute(27, "DataSource", ViewModel.FilteredUsers);
            builder.AddAttribute(28, "Placeholder", "User");
            builder.AddAttribute(29, "FloatLabelType", FloatLabelType.Always);
            builder.AddAttribute(30, "SortOrder", SortOrder.Ascending);
            builder.AddAttribute(31, "AllowFiltering", true);
            builder.AddAttribute(32, "Value", ViewModel.UserId);
            builder.AddAttribute(33, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => ViewModel.UserId = value));
            builder.AddAttribute(34, "ValueExpression", userIdExpression);
            builder.AddAttribute(35, "ChildContent", new RenderFragment(dropDownBuilder =>
            {
                dropDownBuilder.OpenComponent<DropDownListFieldSettings>(36);
                // Shows each UserModel by its FullnameEmailAddress property and uses its UserId as
                // the selected value.
                dropDownBuilder.AddAttribute(37, "Text", "FullnameEmailAddress");
                dropDownBuilder.AddAttribute(38, "Value", "UserId");
                dropDownBuilder.CloseComponent();
                dropDownBuilder.OpenComponent<DropDownListEvents<Guid?, UserModel>>(40);
                dropDownBuilder.AddAttribute(41, "Filtering", EventCallback.Factory.Create<FilteringEventArgs>(this, new Func<FilteringEventArgs, Task>(ViewModel.OnFilteringUsers)));
                dropDownBuilder.CloseComponent();
            }));
            // Gives the view model the rendered dropdown instance so it can work with the control
            // directly. Blazor fills the reference only after the component has rendered.
            builder.AddComponentReferenceCapture(42, value => ViewModel.UserDropdown = (SfDropDownList<Guid?, UserModel>)value);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "col-md-3 d-flex");
            builder.OpenComponent<SfButton>(47);
            builder.AddAttribute(48, "Content", "Add");
            builder.AddAttribute(49, "IsPrimary", true);
            // Add is disabled while AddButtonDisabled is true; a click runs AddCaseTeamUser.
            builder.AddAttribute(50, "Disabled", ViewModel.AddButtonDisabled);
            builder.AddAttribute(51, "CssClass", "e-block mt-auto");
            builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ViewModel.AddCaseTeamUser)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            // One row per current member, each iteration reusing the same sequence numbers. SetKey
            // on UserId lets the diff match rows to members, so removing one row does not rebind
            // the others. Blazor rejects duplicate keys among siblings, so each UserId may appear
            // only once in CaseUsers.
            foreach (CaseUserModel caseUser in ViewModel.CaseUsers)
            {
                builder.OpenElement(53, "div");
                builder.AddAttribute(54, "class", "row");
                builder.SetKey(caseUser.UserId);
                builder.AddMarkupContent(56, "<div class=\"col-md-1\"></div>");

                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "col-md-8");
                builder.OpenComponent<SfDropDownList<Guid?, UserModel>>(60);
                builder.AddAttribute(61, "CssClass", "no-dropdown-icon");
                builder.AddAttribute(62, "DataSource", ViewModel.AllUsers);
                // A read-only dropdown over AllUsers turns the stored UserId into the user's
                // display text, without offering a choice.
                builder.AddAttribute(63, "Value", new Guid?(caseUser.UserId));
                builder.AddAttribute(64, "FloatLabelType", FloatLabelType.Never);
                builder.AddAttribute(65, "Readonly", true);
                builder.AddAttribute(66, "ChildContent", new RenderFragment(dropDownBuilder =>
                {
                    dropDownBuilder.OpenComponent<DropDownListFieldSettings>(67);
                    dropDownBuilder.AddAttribute(68, "Text", "FullnameEmailAddress");
                    dropDownBuilder.AddAttribute(69, "Value", "UserId");
                    dropDownBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(71, "div");
                builder.AddAttribute(72, "class", "col-md-3 flex-container");
                builder.OpenElement(74, "span");
                builder.AddAttribute(75, "class", "far fa-trash primary-text delete-icon");
                // The lambda captures this iteration's caseUser, because C# gives each foreach
                // iteration its own variable, so each icon deletes its own member.
                builder.AddAttribute(76, "onclick", new Func<Task>(() => ViewModel.DeleteCaseTeamUser(caseUser.UserId)));
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }
        }

        private void BuildTeamGrid(RenderTreeBuilder builder)
        {
            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "row mt-4");
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "col-md-12");
            builder.OpenComponent<SfGrid<CaseUserModel>>(84);
            // The grid shows CaseUsers ten to a page; for example, 23 members span three pages.
            // Clicks on command buttons go to CommandClickHandler.
            builder.AddAttribute(85, "DataSource", ViewModel.CaseUsers);
            builder.AddAttribute(86, "AllowPaging", true);
            builder.AddAttribute(87, "AllowSorting", true);
            builder.AddAttribute(88, "ChildContent", new RenderFragment(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridPageSettings>(89);
                gridBuilder.AddAttribute(90, "PageSize", 10);
                gridBuilder.CloseComponent();
                gridBuilder.OpenComponent<GridEditSettings>(92);
                gridBuilder.AddAttribute(93, "AllowDeleting", true);
                gridBuilder.CloseComponent();
                gridBuilder.OpenComponent<GridEvents<CaseUserModel>>(95);
                gridBuilder.AddAttribute(96, "CommandClicked", EventCallback.Factory.Create<CommandClickEventArgs<CaseUserModel>>(this, new Func<CommandClickEventArgs<CaseUserModel>, Task>(ViewModel.CommandClickHandler)));
                gridBuilder.CloseComponent();
                gridBuilder.OpenComponent<GridColumns>(98);
                gridBuilder.AddAttribute(99, "ChildContent", new RenderFragment(BuildGridColumns));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildGridColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(100);
            // Field is a nested path that reads Fullname from each CaseUserModel's User.
            builder.AddAttribute(101, "Field", "User.Fullname");
            builder.AddAttribute(102, "HeaderText", "User Name");
            builder.AddAttribute(103, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.CloseComponent();

            // The Actions column with its Remove icon is added only when the view model is not
            // read-only.
            if (!ViewModel.ReadOnly)
            {
                builder.OpenComponent<GridColumn>(104);
                builder.AddAttribute(105, "HeaderText", "Actions");
                builder.AddAttribute(106, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                builder.AddAttribute(107, "Width", "120");
                builder.AddAttribute(108, "ChildContent", new RenderFragment(columnBuilder =>
                {
                    columnBuilder.OpenComponent<GridCommandColumns>(109);
                    columnBuilder.AddAttribute(110, "ChildContent", new RenderFragment(commandBuilder =>
                    {
                        commandBuilder.OpenComponent<GridCommandColumn>(111);
                        // CommandButtonType.None attaches no built-in grid action, so a click only
                        // raises CommandClicked, which is handled by CommandClickHandler.
                        commandBuilder.AddAttribute(112, "Type", CommandButtonType.None);
                        commandBuilder.AddAttribute(113, "ButtonOption", new CommandButtonOptions { IconCss = "far fa-trash", CssClass = "e-link investigation-team-action-btn" });
                        commandBuilder.AddAttribute(114, "Title", "Remove");
                        commandBuilder.CloseComponent();
                    }));
                    columnBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        private void BuildDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogButton>(118);
            builder.AddAttribute(119, "Content", "Close");
            // Close is bound as a method group on ModalDialogReference while rendering, so the
            // parameter must be set before the dialog first renders.
            builder.AddAttribute(120, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ModalDialogReference.Close)));
            builder.CloseComponent();
        }
    }
}
