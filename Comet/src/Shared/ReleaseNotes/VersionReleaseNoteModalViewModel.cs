/*
 * Backs the modal that shows one version's release notes. Init copies the version, date, items and
 * summary into observable properties, builds the title and date from resource prefixes, and then
 * parses the HTML summary into plain-text bullet items. GetIcon picks a CSS class for each item.
 * HandleSummaryClick asks the browser to scroll to the matching content.
 */
using Comet.Model.Models.ReleaseNote;
using Comet.Shared.Abstractions;
using HtmlAgilityPack;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Threading.Tasks;
using ReleaseNoteResources = Comet.Resources.ReleaseNotes.ReleaseNotes;

namespace Comet.Shared.ReleaseNotes
{
	public class VersionReleaseNoteModalViewModel : ViewModelBase
	{
		private readonly IJSRuntime jsRuntime;

		private ReleaseNoteModel releaseNote;
		private string version;
		private string title;
		private string date;
		private string summary;
		private List<string> summaryItems;
		private List<ReleaseNoteItemModel> items;

		public VersionReleaseNoteModalViewModel(IJSRuntime jSRuntime)
		{
			this.jsRuntime = jSRuntime;
			// ReleaseNote and Items start as empty objects, so bindings see non-null values before
			// Init runs.
			ReleaseNote = new ReleaseNoteModel();
			Items = new List<ReleaseNoteItemModel>();
		}

		public ReleaseNoteModel ReleaseNote
		{
			get => releaseNote;
			set => SetValue(ref releaseNote, value);
		}

		public List<ReleaseNoteItemModel> Items
		{
			get => items;
			set => SetValue(ref items, value, true);
		}

		public string Version
		{
			get => version;
			set => SetValue(ref version, value);
		}

		public string Title
		{
			get => title;
			set => SetValue(ref title, value);
		}

		public string Date
		{
			get => date;
			set => SetValue(ref date, value);
		}

		public string Summary
		{
			get => summary;
			set => SetValue(ref summary, value);
		}

		public List<string> SummaryItems
		{
			get => summaryItems;
			set => SetValue(ref summaryItems, value);
		}

		public void Init(ReleaseNoteModel releaseNote)
		{
			Version = releaseNote.Version;
			// Version is assigned first because the title reads the Version property. For example,
			// version "2.1" gives the resource text followed by " 2.1".
			Title = $"{ReleaseNoteResources.ReleaseNotesVersion} {Version}";
			Date = $"{ReleaseNoteResources.Date} {releaseNote.Date}";
			Items = releaseNote.Items;
			Summary = releaseNote.Summary;
			ExtractSummaryItems();
		}

		private void ExtractSummaryItems()
		{
			HtmlDocument htmlDocument = new HtmlDocument();
			htmlDocument.LoadHtml(Summary ?? string.Empty);

			var summaryItems = new List<string>();
			// The XPath //li matches list items at any depth, so "<ul><li>A</li><li>B</li></ul>"
			// yields ["A", "B"]. SelectNodes returns null when nothing matches, and in that case
			// an empty list is kept.
			var listItems = htmlDocument.DocumentNode.SelectNodes("//li");
			if (listItems != null)
			{
				foreach (HtmlNode item in listItems)
				{
					summaryItems.Add(item.InnerText);
				}
			}

			SummaryItems = summaryItems;
		}

		public string GetIcon(ReleaseNoteItemModel item)
		{
			// The comparison is exact and case-sensitive. Only "Feature" gets the feature icon;
			// any other type, including null, gets the bug-fix icon.
			if (item.Type == "Feature") return "icon feature";
			return "icon bug-fix";
		}

		public async Task HandleSummaryClick(int id)
		{
			await jsRuntime.InvokeVoidAsync("window.scrollToContentById", id);
		}
	}
}
