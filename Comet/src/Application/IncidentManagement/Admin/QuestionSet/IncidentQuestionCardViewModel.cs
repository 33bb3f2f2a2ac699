/*
 * Holds the question shown on one question card and passes the card's actions up to its parent
 * through callbacks stored by Init. Delete hands the current question to the delete callback, and
 * a type change hands over the new type value paired with that question.
 */
using System;
using System.Threading.Tasks;
using Comet.Model.Models.QuestionSet;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.Admin.QuestionSet;

public class IncidentQuestionCardViewModel : ViewModelBase
{
	EventCallback<QuestionModel> onDeleteCallback;
	EventCallback<(string value, QuestionModel question)> onChangeTypeCallback;
	private QuestionModel question;

	public QuestionModel Question
    {
		get => question;
		set => SetValue(ref question, value);
    }

	/// <summary>
	/// Must run before Delete or OnQuestionTypeChanged so that they reach the parent's handlers.
	/// </summary>
	public void Init(EventCallback<QuestionModel> onDeleteCallback, EventCallback<(string value, QuestionModel question)> onChangeTypeCallback)
	{
		this.onDeleteCallback = onDeleteCallback;
		this.onChangeTypeCallback = onChangeTypeCallback;
	}

	public void OnParametersSet(QuestionModel question)
    {
		Question = question;
	}

	public async Task Delete()
	{
		await onDeleteCallback.InvokeAsync(Question);
	}

	public async void OnQuestionTypeChanged(string value)
	{
		await onChangeTypeCallback.InvokeAsync((value, Question));
	}
}
