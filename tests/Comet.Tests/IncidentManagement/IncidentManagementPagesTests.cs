using Xunit;
using Comet.Application.IncidentManagement.Admin.HoursWorked.HoursWorkedTable;
using Comet.Application.IncidentManagement.Admin.QuestionSet;
using Comet.Application.IncidentManagement.Admin.RiskMatrixCategory.RiskMatrixCategoryDialog;
using Comet.Application.IncidentManagement.Admin.RiskMatrixCategory.RiskMatrixCateogoryModal;
using Comet.Application.IncidentManagement.CreateCaseActionModal;
using Comet.Application.IncidentManagement.Dashboard.CasesTable;
using Comet.Application.IncidentManagement.Workflow.Step3;
using Comet.DialogSystem.Services;
using Comet.Model.Location;
using Comet.Model.Models.Case;
using Comet.Model.Models.Paging;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;

namespace Comet.Tests.IncidentManagement
{
    /// <summary>
    /// The jobs of the incident management pages, driven through their view models over the API stand-in.
    /// </summary>
    public class IncidentManagementPagesTests : IncidentManagementTestContext
    {
        public IncidentManagementPagesTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task RiskMatrixCategory_AddedThroughItsDialog()
        {
            await this.SignInAsync();
            var dialog = this.Service<IModalDialogService>().Show<RiskMatrixCategoryModal>();
            var viewModel = this.Service<RiskMatrixCategoryModalViewModel>();
            viewModel.Init(dialog, null);

            viewModel.RiskMatrixCategory.Name = "Environment";
            viewModel.RiskMatrixCategory.Abbreviation = "ENV";
            await viewModel.SaveAsync();

            Assert.True(dialog.DialogResult.IsCompleted);
            Assert.Contains(this.Records("riskmatrixcategory"), c => Text(c, "name") == "Environment" && Text(c, "abbreviation") == "ENV");
        }

        [Fact]
        public async Task HoursWorked_EnteredForTheMonthAreSaved()
        {
            await this.SignInAsync();
            var location = new LocationTreeModel { LocationId = Guid.NewGuid(), Name = "North site" };
            var month = new DateOnly(2024, 3, 1);
            var affectedPartyId = Guid.NewGuid();
            var viewModel = this.Service<HoursWorkedTableViewModel>();
            viewModel.OnParametersSet(location, month);
            await viewModel.InitAsync(EventCallback<bool>.Empty);
            await this.Service<Comet.UiServices.Interface.IHoursWorkedUiService>().LoadHoursWorked(location.LocationId, month);

            var hours = viewModel.GetHoursWorkedUpdateModel(affectedPartyId);
            hours.Hours = 1200;
            await viewModel.OnHoursEntered(hours);
            await viewModel.Save();

            Assert.Contains(this.Records("hoursworked"), h => Text(h, "locationId") == location.LocationId.ToString() && Text(h, "affectedPartyId") == affectedPartyId.ToString() && Text(h, "hours") == "1200");
            Assert.Contains(viewModel.HoursWorked, h => h.AffectedPartyId == affectedPartyId && h.Hours == 1200);
        }

        [Fact]
        public async Task QuestionSet_CreatedAndReopenedForEditing()
        {
            await this.SignInAsync();
            var viewModel = this.Service<QuestionSetViewModel>();
            await viewModel.Init(Guid.Empty);

            viewModel.QuestionSet.Name = "Vehicle incidents";
            viewModel.AddQuestion();
            await viewModel.Save();

            var stored = Assert.Single(this.Records("questionset"), q => Text(q, "name") == "Vehicle incidents");
            Assert.False(viewModel.IsNewQuestionSet);
            Assert.Equal(Text(stored, "questionSetId"), viewModel.QuestionSet.QuestionSetId.ToString());
        }

        [Fact]
        public async Task Dashboard_PagesTheCasesOfItsKind()
        {
            await this.SignInAsync();
            this.Seed("case", Guid.NewGuid(), new CaseModel { CaseId = Guid.NewGuid(), Name = "Open case" });
            this.Seed("case", Guid.NewGuid(), new CaseModel { CaseId = Guid.NewGuid(), Name = "Archived case", IsArchived = true });
            var viewModel = this.Service<CasesTableViewModel>();
            viewModel.Init(false, false);

            var page = await viewModel.GetPagedCases(new PagedRequestModel { Skip = 0, Take = 10 });

            Assert.Contains(page.Items, c => c.Name == "Open case");
            Assert.DoesNotContain(page.Items, c => c.Name == "Archived case");
        }

        [Fact]
        public async Task CaseAction_CreatedThroughItsDialogAndTracked()
        {
            await this.SignInAsync();
            var caseId = Guid.NewGuid();
            this.Seed("case", caseId, new CaseModel { CaseId = caseId, Name = "Forklift near miss" });
            var actions = this.Service<CaseActionsViewModel>();
            await actions.InitAsync(caseId);
            var dialog = this.Service<IModalDialogService>().Show<CreateCaseActionDialog>();
            var create = this.Service<CreateCaseActionViewModel>();
            await create.InitAsync(dialog, caseId);

            create.CreateCaseAction.Name = "Mark the walkway";
            // The seed administrator as the assignee.
            create.CreateCaseAction.AssigneeId = Guid.Parse("5f0c3a52-8d1e-4b7a-9c61-2e4f8a9b0d13");
            create.CreateCaseAction.DueDate = DateTime.Today.AddDays(7);
            await create.AddCaseAction();

            Assert.True(dialog.DialogResult.IsCompleted);
            Assert.Contains(this.Records("caseaction"), a => Text(a, "caseId") == caseId.ToString() && Text(a, "name") == "Mark the walkway");
            Assert.Contains(actions.CaseActions, a => a.Name == "Mark the walkway");
        }
    }
}
