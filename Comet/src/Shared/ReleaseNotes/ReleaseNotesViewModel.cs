/*
 * Holds the list of release notes for the release notes page and opens the detail modal for one of
 * them. InitAsync loads the list, and until it completes ReleaseNotes is null. Showing a single
 * version's notes is handed to the modal service.
 */
using Comet.Model.Models.ReleaseNote;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Shared.ReleaseNotes
{
	public class ReleaseNotesViewModel : ViewModelBase
	{
		private readonly IReleaseNotesUiService releaseNotesUiService;
		private readonly ICometModalUiService cometModalUiService;
		private List<ReleaseNoteModel> releaseNotes;

		public ReleaseNotesViewModel(
			IReleaseNotesUiService releaseNotesUiService,
			ICometModalUiService cometModalUiService)
		{
			this.releaseNotesUiService = releaseNotesUiService;
			this.cometModalUiService = cometModalUiService;
		}

		public List<ReleaseNoteModel> ReleaseNotes
		{
			get => releaseNotes;
			set => SetValue(ref releaseNotes, value, true);
		}

		public async Task InitAsync()
		{
			ReleaseNotes = await releaseNotesUiService.GetAllReleaseNotesAsync();
		}

		public async Task ShowVersionReleaseNoteModal(ReleaseNoteModel releaseNote)
		{
			await cometModalUiService.ShowVersionReleaseNoteModal(releaseNote);
		}
	}
}
