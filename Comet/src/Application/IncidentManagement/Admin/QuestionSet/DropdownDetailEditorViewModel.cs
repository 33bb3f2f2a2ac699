/*
 * Backs an editor that lets a dropdown question choose which data set supplies its options.
 * InitAsync first loads the data sets from the UI service, then stores the question and the
 * parent's change callback. ValueChanged writes the chosen data set id onto that question and then
 * notifies the parent.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.DataSet;
using Comet.Model.Models.QuestionSet;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using System;

namespace Comet.Application.IncidentManagement.Admin.QuestionSet;

public class DropdownDetailEditorViewModel : ViewModelBase
{
	private readonly IDataSetUiService dataSetUiService;
	DropdownQuestionModel question;
	List<DataSetModel> dataSets = new List<DataSetModel>();
	EventCallback onChange;

	public DropdownDetailEditorViewModel(IDataSetUiService dataSetUiService)
	{
		this.dataSetUiService = dataSetUiService;
	}

	public DropdownQuestionModel Question
	{
		get => question;
		set => SetValue(ref question, value);
	}

	public List<DataSetModel> DataSets
	{
		get => dataSets;
		set => SetValue(ref dataSets, value);
	}

	public async Task InitAsync(DropdownQuestionModel question, EventCallback onChange)
	{
		DataSets = await dataSetUiService.GetDataSetsAsync();
		Question = question;
		this.onChange = onChange;
	}

	public async Task ValueChanged(ChangeEventArgs<Guid, DataSetModel> args)
	{
		// An empty Guid leaves the question's current data set as it was, but the parent is still
		// notified below.
		if (args.Value != Guid.Empty)
		{
			Question.DataSetId = args.Value;
		}
		await onChange.InvokeAsync();
	}
}
