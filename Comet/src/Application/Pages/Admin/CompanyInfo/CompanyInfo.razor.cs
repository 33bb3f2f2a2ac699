/*
 * A Blazor admin page for editing company contact details, with the whole form written as C#
 * render-tree code. On startup it subscribes to the injected view model's PropertyChanged event so
 * that any change re-renders the page, and then awaits the view model's initialization. Rendering
 * runs down a chain: BuildRenderTree opens the EditForm, RenderFormContent adds validation and a
 * card, RenderCardContent adds the header and body, and RenderFields emits ten text fields and a
 * Save button. Each field is built by RenderTextField, which binds a text box two ways to one
 * property of CompanyInfoUpdateModel and shows that property's validation messages.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Comet.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Inputs;

namespace Comet.Application.Pages.Admin.CompanyInfo
{
    [HasPermission(global::Comet.Common.Permissions.InvestigatePermissions.EditCompanyInfo)]
    [Layout(typeof(AdminLayout))]
    [Route("/admin/companyinfo")]
    public class CompanyInfo : ComponentBase
    {
        /// <summary>
        /// Shared state for every render method: it supplies the EditContext, the bound update
        /// model, the extra multiline attributes and the save action.
        /// </summary>
        [Inject]
        private CompanyInfoViewModel ViewModel { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // The handler is attached before InitAsync runs, so changes raised during
            // initialization also re-render the page. InvokeAsync moves StateHasChanged onto the
            // renderer's context in case the event fires from another thread.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };
            // Blazor can render while this await is still pending, so the render methods may first
            // read values before they are loaded; PropertyChanged then triggers a fresh render.
            await ViewModel.InitAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "EditContext", ViewModel.EditContext);
            // The EditContext argument is ignored because the fields read ViewModel directly; the
            // fragment just hands its builder to RenderFormContent.
            builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => RenderFormContent));
            builder.CloseComponent();
        }

        private void RenderFormContent(RenderTreeBuilder builder)
        {
            // Attaches to the EditForm's cascaded EditContext, so the ValidationMessage components
            // show errors from data annotations on the bound model.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<SfCard>(1);
            // Each RenderFragment gets its own builder frame, so sequence numbers inside
            // RenderCardContent can start again at 0.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderCardContent);
            builder.CloseComponent();
        }

        private void RenderCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddAttribute(1, "Title", "Edit Company Information");
            builder.CloseComponent();
            builder.OpenComponent<CardContent>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderFields);
            builder.CloseComponent();
        }

        private void RenderFields(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-md-12");

            // Sequences 4 to 13 each open a region in RenderTextField, so the inner numbers 0 to
            // 10 repeat safely in every field. For example, field 5 owns its own frames 0 to 10.
            RenderTextField(builder, 4, "Company Name*",
                ViewModel.CompanyInfoUpdateModel.ContactCompany,
                value => ViewModel.CompanyInfoUpdateModel.ContactCompany = value,
                () => ViewModel.CompanyInfoUpdateModel.ContactCompany);
            // Only the address is multiline, and only a multiline field also receives
            // ViewModel.AdditionalAttributes.
            RenderTextField(builder, 5, "Company Contact Address",
                ViewModel.CompanyInfoUpdateModel.ContactAddress,
                value => ViewModel.CompanyInfoUpdateModel.ContactAddress = value,
                () => ViewModel.CompanyInfoUpdateModel.ContactAddress,
                multiline: true);
            RenderTextField(builder, 6, "Contact Number*",
                ViewModel.CompanyInfoUpdateModel.ContactNumber,
                value => ViewModel.CompanyInfoUpdateModel.ContactNumber = value,
                () => ViewModel.CompanyInfoUpdateModel.ContactNumber);
            RenderTextField(builder, 7, "Secondary Contact Number",
                ViewModel.CompanyInfoUpdateModel.SecondaryContactNumber,
                value => ViewModel.CompanyInfoUpdateModel.SecondaryContactNumber = value,
                () => ViewModel.CompanyInfoUpdateModel.SecondaryContactNumber);
            RenderTextField(builder, 8, "Company Email Address*",
                ViewModel.CompanyInfoUpdateModel.ContactEmail,
                value => ViewModel.CompanyInfoUpdateModel.ContactEmail = value,
                () => ViewModel.CompanyInfoUpdateModel.ContactEmail);
            RenderTextField(builder, 9, "Company Website*",
                ViewModel.CompanyInfoUpdateModel.ContactWebsite,
                value => ViewModel.CompanyInfoUpdateModel.ContactWebsite = value,
                () => ViewModel.CompanyInfoUpdateModel.ContactWebsite);
            RenderTextField(builder, 10, "Person of Contact",
                ViewModel.CompanyInfoUpdateModel.ContactName,
                value => ViewModel.CompanyInfoUpdateModel.ContactName = value,
                () => ViewModel.CompanyInfoUpdateModel.ContactName);
            RenderTextField(builder, 11, "Role of Contact",
                ViewModel.CompanyInfoUpdateModel.ContactRole,
                value => ViewModel.CompanyInfoUpdateModel.ContactRole = value,
                () => ViewModel.CompanyInfoUpdateModel.ContactRole);
            RenderTextField(builder, 12, "Contact Information Introduction",
                ViewModel.CompanyInfoUpdateModel.ContactIntro,
                value => ViewModel.CompanyInfoUpdateModel.ContactIntro = value,
                () => ViewModel.CompanyInfoUpdateModel.ContactIntro);
            RenderTextField(builder, 13, "Additional Contact Information",
                ViewModel.CompanyInfoUpdateModel.AdditionalInfo,
                value => ViewModel.CompanyInfoUpdateModel.AdditionalInfo = value,
                () => ViewModel.CompanyInfoUpdateModel.AdditionalInfo);

            builder.OpenElement(14, "p");
            builder.AddAttribute(15, "class", "text-right");
            builder.OpenComponent<SfButton>(16);
            // Because the callback is created with this as its receiver, the page re-renders once
            // the save task finishes.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => ViewModel.UpdateCompanyInfo())));
            builder.AddAttribute(18, "IsPrimary", true);
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Save")));
            builder.CloseComponent();
            builder.CloseElement();

            // Closes the col-md-12 div first and then the row div, the reverse of the order they
            // were opened.
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The value is read at render time and the setter writes edits back to the model. The same
        /// expression serves as ValueExpression and as the ValidationMessage target, so both
        /// resolve to the same field of the EditContext.
        /// </summary>
        private void RenderTextField(RenderTreeBuilder builder, int sequence, string placeholder, string value,
            Action<string> setter, Expression<Func<string>> field, bool multiline = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "p");
            builder.OpenComponent<SfTextBox>(1);
            builder.AddAttribute(2, "Placeholder", placeholder);
            builder.AddAttribute(3, "FloatLabelType", FloatLabelType.Always);
            // Sequences 4 and 5 are emitted only for multiline fields. Because the numbers are
            // fixed, the render diff still lines up whether those frames are present or absent.
            if (multiline)
            {
                builder.AddAttribute(4, "Multiline", true);
                // Each key/value pair becomes its own attribute on the SfTextBox.
                builder.AddMultipleAttributes(5, (IEnumerable<KeyValuePair<string, object>>)ViewModel.AdditionalAttributes);
            }
            builder.AddAttribute(6, "Value", value);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            builder.AddAttribute(8, "ValueExpression", field);
            builder.CloseComponent();
            builder.OpenComponent<ValidationMessage<string>>(9);
            builder.AddAttribute(10, "For", field);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
