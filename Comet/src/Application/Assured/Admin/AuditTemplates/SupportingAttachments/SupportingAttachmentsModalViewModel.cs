/*
 * Backs a modal that manages a template's supporting attachments, both uploaded files and
 * hyperlinks. InitAsync stores the template id, subscribes AuditReferenceFiles to the
 * reference-file service's stream, and then triggers the first load, so InitAsync must run before
 * the upload, delete and link operations that rely on that id. Each change goes through the
 * reference-file service and then reloads the template; link changes also reload the reference
 * list. Dispose ends the stream subscription.
 */
using System.Reactive.Disposables;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Comet.Model.AuditReferenceFile;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.Uploader;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.Assured.Admin.AuditTemplates.SupportingAttachments
{
	public class SupportingAttachmentsModalViewModel : ViewModelBase, IDisposable, ISupportingAttachmentsModalViewModel
	{
		private readonly IAuditReferenceFileUiService auditReferenceFileUiService;
		private readonly IAuditTemplateUiService auditTemplateUiService;
		private readonly IJSRuntime jsRuntime;
		private readonly INavigationUiService navigationUiService;

		public SupportingAttachmentsModalViewModel(IAuditReferenceFileUiService auditReferenceFileUiService,
												IAuditTemplateUiService auditTemplateUiService, IJSRuntime jsRuntime, INavigationUiService navigationUiService)
		{
			this.auditReferenceFileUiService = auditReferenceFileUiService;
			this.auditTemplateUiService = auditTemplateUiService;
			this.jsRuntime = jsRuntime;
			this.navigationUiService = navigationUiService;
			// The EditContext wraps this exact model instance, which OnLinkAdd fills in before
			// validating. Replacing AuditReferenceFile without building a new EditContext would
			// leave validation running against the old object.
			auditReferenceFile = new AuditReferenceFileModel();
			EditContext = new EditContext(AuditReferenceFile);
		}

		/// <summary>
		/// Holds the subscription made in InitAsync. Each further InitAsync call adds another
		/// subscription, and all of them are released only by Dispose.
		/// </summary>
		private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

		#region Properties

		/// <summary>
		/// Set only by InitAsync and Guid.Empty until then; every service call below passes it as
		/// the template scope.
		/// </summary>
		private Guid auditTemplateId;

		private string linkName;
		public string LinkName
		{
			get => linkName;
			set => SetValue(ref linkName, value);
		}

		private string hyperLink;
		public string HyperLink
		{
			get => hyperLink;
			set => SetValue(ref hyperLink, value);
		}

		private List<AuditReferenceFileModel> auditReferenceFiles;
		public List<AuditReferenceFileModel> AuditReferenceFiles
		{
			get => auditReferenceFiles;
			set => SetValue(ref auditReferenceFiles, value, raisePropertyChanged: true);
		}

		private AuditReferenceFileModel auditReferenceFile;
		public AuditReferenceFileModel AuditReferenceFile
		{
			get => auditReferenceFile;
			set => SetValue(ref auditReferenceFile, value);
		}

		private bool showInvalidLinkError = false;
		public bool ShowInvalidLinkError
		{
			get => showInvalidLinkError;
			set => SetValue(ref showInvalidLinkError, value);
		}

		private EditContext editContext;
		public EditContext EditContext
		{
			get => editContext;
			set => SetValue(ref editContext, value);
		}
		#endregion

		#region Initialization

		public async Task InitAsync(Guid auditTemplateId)
		{
			this.auditTemplateId = auditTemplateId;

			// Subscribing before SetState means a list published as a result of that load reaches
			// OnNextAuditReferenceFiles.
			subscriptionSink.Add(auditReferenceFileUiService.ReferenceFiles.Subscribe(OnNextAuditReferenceFiles));

			await SetState();
		}

		private async Task SetState()
		{
			await auditReferenceFileUiService.LoadRerferenceFilesByAuditTemplateId(auditTemplateId);
		}

		#endregion

		/// <summary>
		/// Replaces the whole list through the property setter, so the view is notified by
		/// reference change rather than by in-place edits.
		/// </summary>
		private void OnNextAuditReferenceFiles(List<AuditReferenceFileModel> auditReferenceFiles)
		{
			AuditReferenceFiles = auditReferenceFiles;
		}

		#region Supporting Attachments

		public async Task<byte[]> GetFileByteAsync(Guid id)
		{
			return await auditReferenceFileUiService.DownloadFileByte(id);
		}

		/// <summary>
		/// The whole file is read into memory and handed to the browser script. The anonymous
		/// object's property names are what the script receives, so renaming them changes the
		/// payload.
		/// </summary>
		public async Task DownloadDocument(Guid id, string fileName, string fileType)
		{
			var file = await GetFileByteAsync(id);
			await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = file, FileName = fileName, Type = fileType });
		}

		/// <summary>
		/// Only the template is reloaded here; unlike DeleteLink, this method does not call
		/// LoadRerferenceFilesByAuditTemplateId.
		/// </summary>
		public async Task DeleteDocument(Guid auditReferenceFileId)
		{
			await auditReferenceFileUiService.DeleteFile(auditReferenceFileId, auditTemplateId);
			await auditTemplateUiService.LoadTemplateAsync(auditTemplateId);
		}

		public async Task OnFileUpload(UploadFormEventArgs args)
		{
			await auditReferenceFileUiService.UploadFile(auditTemplateId, args.Content);
			await auditTemplateUiService.LoadTemplateAsync(auditTemplateId);
		}

		public async Task OnLinkAdd()
		{
			// Cleared first so that a later valid attempt hides an error shown by an earlier one.
			ShowInvalidLinkError = false;
			// The fields are copied into the model before either check because the EditContext
			// validates this model, not LinkName or HyperLink.
			AuditReferenceFile.Name = LinkName;
			AuditReferenceFile.Hyperlink = HyperLink;
			AuditReferenceFile.AuditTemplateId = auditTemplateId;
			AuditReferenceFile.Type = "hyperlink";

			// The service check controls the error flag. If EditContext validation fails instead,
			// the flag stays false and any messages come from the edit context.
			if (auditReferenceFileUiService.ValidateLink(HyperLink))
			{
				if (EditContext.Validate())
				{
					// The inputs are cleared only after both checks pass; the model already holds
					// the copied values, and the same model instance is reused for the next add.
					LinkName = string.Empty;
					HyperLink = string.Empty;
					await auditReferenceFileUiService.AddLink(AuditReferenceFile);
					await auditReferenceFileUiService.LoadRerferenceFilesByAuditTemplateId(auditTemplateId);
					await auditTemplateUiService.LoadTemplateAsync(auditTemplateId);
				}
			}
			else
			{
				ShowInvalidLinkError = true;
			}
		}

		public void NavigateToLink(string link)
		{
			navigationUiService.NavigateToExternalPage(link);
		}

		public async Task DeleteLink(Guid id)
		{
			await auditReferenceFileUiService.DeleteLink(id);
			await auditReferenceFileUiService.LoadRerferenceFilesByAuditTemplateId(auditTemplateId);
			await auditTemplateUiService.LoadTemplateAsync(auditTemplateId);
		}

		#endregion

		public void Dispose()
		{
			subscriptionSink?.Dispose();
		}
	}
}
