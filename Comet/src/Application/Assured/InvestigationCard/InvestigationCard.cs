/*
 * Renders a summary card for one investigation, showing its name and status. What else appears
 * depends on whether Status equals "DRA". For "DRA", a create button is shown, but only while the
 * audit can be edited. For any other status, the card shows the investigator and a button that
 * navigates to the investigation. OnInitialized hands the view model the first Model, and
 * OnParametersSet replaces it on every parameter update. Both buttons act through the view model.
 * Dispose releases the view model's audit subscription.
 */
using System;
using Comet.Model.Audit;
using Comet.Model.Investigation;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using System.Reactive.Linq;
using System.Reactive.Disposables;

namespace Comet.Application.Assured.InvestigationCard
{
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class InvestigationCard : ComponentBase, IDisposable
    {
        [Parameter]
        public InvestigationModel Model { get; set; }
        [Parameter]
        public string CssClass { get; set; }

        [Inject]
        private InvestigationCardViewModel ViewModel { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "audit-question-card " + CssClass);
            builder.OpenComponent<SfCard>(2);
            builder.AddComponentParameter(3, "CssClass", "question-card");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardContent>(5);
                cardBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(7, "p");
                    contentBuilder.AddAttribute(8, "class", "card-description card-investigation-name");
                    // Name, status and investigator are read straight from the Model parameter, so
                    // they follow the current parameter on every render.
                    contentBuilder.AddContent(9, this.Model.Name);
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(10, "p");
                    contentBuilder.AddAttribute(11, "class", "card-description");
                    contentBuilder.AddMarkupContent(12, "<strong>Status:</strong> ");
                    contentBuilder.AddContent(13, this.Model.StatusDescription);
                    contentBuilder.CloseElement();

                    // The investigator line and the "Go To Investigation" button share this
                    // condition. The create button needs the opposite status and an editable
                    // audit. So with Status "DRA" and an archived audit, the card shows no button
                    // at all.
                    if (this.Model.Status != "DRA")
                    {
                        contentBuilder.OpenElement(14, "p");
                        contentBuilder.AddAttribute(15, "class", "card-description");
                        contentBuilder.AddMarkupContent(16, "<strong>Investigator:</strong> ");
                        contentBuilder.AddContent(17, this.Model.UserName);
                        contentBuilder.CloseElement();
                    }

                    // IsAuditEdit reads the audit that the view model last received from its
                    // CurrentAudit subscription.
                    if (this.Model.Status == "DRA" && ViewModel.IsAuditEdit)
                    {
                        contentBuilder.OpenComponent<SfButton>(18);
                        contentBuilder.AddComponentParameter(19, "IsPrimary", true);
                        contentBuilder.AddComponentParameter(20, "Content", "Create Investigation");
                        contentBuilder.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowInvestigationModal()));
                        contentBuilder.CloseComponent();
                    }

                    if (this.Model.Status != "DRA")
                    {
                        contentBuilder.OpenComponent<SfButton>(22);
                        contentBuilder.AddComponentParameter(23, "IsPrimary", false);
                        contentBuilder.AddComponentParameter(24, "Content", "Go To Investigation");
                        // The view model method is passed as a method group, so it runs against
                        // the view model's current Investigation.
                        contentBuilder.AddComponentParameter(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToInvestigation));
                        contentBuilder.CloseComponent();
                    }
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            // The style block is emitted after the card div on every render, as a sibling of the
            // card.
            builder.AddMarkupContent(26, "<style>\r\n    .completed {\r\n        color: forestgreen;\r\n    }\r\n</style>");
        }

        protected override void OnInitialized()
        {
            // Any property change in the view model, such as a new Investigation from
            // OnParametersSet, asks the component to re-render.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            // Model and CssClass are passed here once; a later Model is passed on in
            // OnParametersSet.
            ViewModel.Init(this.Model, CssClass);

            base.OnInitialized();
        }

        protected override void OnParametersSet()
        {
            // The parent's list can hand this card another investigation (no @key), so the buttons
            // act on the investigation the card shows.
            ViewModel.Investigation = this.Model;
        }

        public void Dispose()
        {
            // Disposing the view model ends its CurrentAudit subscription.
            ViewModel.Dispose();
        }
    }
}
