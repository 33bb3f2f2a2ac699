/*
 * Runs DataAnnotations validation one property at a time on real model instances. Each attribute
 * therefore sees the property's siblings through the validation context and reports the message
 * configured on that model. Each test sets only the properties an attribute looks at. It compares
 * the full list of messages, which is empty when the value passes.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Investigation;
using Comet.Model.InvestigationTask;
using Comet.Model.Models.Audit;
using Comet.Model.Models.QuestionSet;
using Comet.Model.Report;
using Xunit;

namespace Comet.Tests.Model;

/// <summary>
/// The validation attributes of Comet.Common.Attributes, run the way a form runs them: on a
/// property of the model class that carries them, with the message that class asks for.
/// </summary>
public class ValidationAttributeTests
{
    private static readonly DateTime Day = new DateTime(2024, 3, 5);

    /// <summary>
    /// Reads the property's current value by reflection and validates only that member. The whole
    /// model is the context object, which is what lets a two-date attribute compare against the
    /// other property.
    /// </summary>
    private static List<string> ValidateProperty(object model, string propertyName)
    {
        var value = model.GetType().GetProperty(propertyName).GetValue(model);
        var results = new List<ValidationResult>();
        Validator.TryValidateProperty(value, new ValidationContext(model) { MemberName = propertyName }, results);
        return results.Select(r => r.ErrorMessage).ToList();
    }

    /// <summary>
    /// Null and Guid.Empty both fail with the same message; any other GUID passes.
    /// </summary>
    public static TheoryData<string, string> NonEmptyGuidCases => new()
    {
        { null, "This field is required" },
        { Guid.Empty.ToString(), "This field is required" },
        { "6f1c2d8e-0000-4000-8000-000000000001", null },
    };

    [Theory]
    [MemberData(nameof(NonEmptyGuidCases))]
    public void RequiresNonEmptyGuid_RejectsNullAndEmpty_WithTheResourceMessage(string userId, string expectedError)
    {
        // A null string leaves the nullable UserId unset rather than being parsed.
        var task = new InvestigationTaskUpdateModel { UserId = userId == null ? null : Guid.Parse(userId) };

        var errors = ValidateProperty(task, nameof(InvestigationTaskUpdateModel.UserId));

        Assert.Equal(expectedError == null ? Array.Empty<string>() : new[] { expectedError }, errors);
    }

    [Fact]
    public void RequiresNonEmptyGuid_UsesTheGivenErrorMessage()
    {
        // Guid.Empty here must produce the approval model's own message instead of the default
        // one.
        var approval = new AuditApprovalModel { ApproverUserId = Guid.Empty };

        var errors = ValidateProperty(approval, nameof(AuditApprovalModel.ApproverUserId));

        Assert.Equal(new[] { "Please select an approver." }, errors);
    }

    [Theory]
    [InlineData(-1, "Incident Date should not be greater than Investigation Date and Investigation Event Date")]
    [InlineData(0, null)]
    public void DateLessThan_RejectsADateBeforeTheOtherDate(int daysAfterIncident, string expectedError)
    {
        // An investigation date one day before the incident fails; the same day passes, so equal
        // dates are allowed.
        var investigation = new InvestigationUpdateModel { IncidentDate = Day, InvestigationDate = Day.AddDays(daysAfterIncident) };

        var errors = ValidateProperty(investigation, nameof(InvestigationUpdateModel.InvestigationDate));

        Assert.Equal(expectedError == null ? Array.Empty<string>() : new[] { expectedError }, errors);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void DateLessThan_PassesWhenEitherDateIsMissing(bool targetMissing, bool otherMissing)
    {
        // To is a day before From, which fails when both are set; with either one null the
        // comparison is skipped.
        var filter = new AssuredStatisticsFilterModel
        {
            From = otherMissing ? null : Day,
            To = targetMissing ? null : Day.AddDays(-1)
        };

        Assert.Empty(ValidateProperty(filter, nameof(AssuredStatisticsFilterModel.To)));
    }

    [Theory]
    [InlineData(1, "Please ensure the To Date is not less than the From Date")]
    [InlineData(0, null)]
    public void DateMoreThan_RejectsADateAfterTheOtherDate_WithItsError(int daysAfterTo, string expectedError)
    {
        // From one day after To fails, and the same day passes.
        var filter = new AssuredStatisticsFilterModel { To = Day, From = Day.AddDays(daysAfterTo) };

        var errors = ValidateProperty(filter, nameof(AssuredStatisticsFilterModel.From));

        Assert.Equal(expectedError == null ? Array.Empty<string>() : new[] { expectedError }, errors);
    }

    [Theory]
    [InlineData("CRT", false, "Please add a Consequence")]
    [InlineData("CRT", true, null)]
    [InlineData("GRD", false, null)]
    public void ConsequenceRequired_OnlyForAChart(string sidType, bool hasConsequence, string expectedError)
    {
        // A consequence is required only when SIDType is CRT; with GRD a missing one passes.
        var investigation = new InvestigationUpdateModel
        {
            SIDType = sidType,
            ConsequenceId = hasConsequence ? Guid.NewGuid() : null
        };

        var errors = ValidateProperty(investigation, nameof(InvestigationUpdateModel.ConsequenceId));

        Assert.Equal(expectedError == null ? Array.Empty<string>() : new[] { expectedError }, errors);
    }

    [Theory]
    [InlineData(true, null)]
    [InlineData(false, "The Data Set field is required.")]
    public void ValidateComplexObject_ValidatesEachQuestionOfTheSet(bool dataSetChosen, string expectedError)
    {
        // The nested question's Guid.Empty DataSetId counts as no data set chosen, and its message
        // is reported on the set's Questions property.
        var questionSet = new QuestionSetModel
        {
            Name = "Set",
            Questions = new List<QuestionModel>
            {
                new DropdownQuestionModel
                {
                    Name = "Question",
                    Description = "Guidance",
                    Type = "DRO",
                    DataSetId = dataSetChosen ? Guid.NewGuid() : Guid.Empty
                }
            }
        };

        var errors = ValidateProperty(questionSet, nameof(QuestionSetModel.Questions));

        Assert.Equal(expectedError == null ? Array.Empty<string>() : new[] { expectedError }, errors);
    }
}
