/*
 * Loads and edits a case's attachments, publishing documents and images as two separate one-value
 * replay streams typed to the base attachment model. Overloads taking the base model dispatch to
 * the case-specific versions only when the object is a CaseAttachmentModel. After an upload, link,
 * base-model update or delete, ReloadAttachmentsAsync refetches just the list that the
 * attachment's type belongs to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Assured.Services.Interfaces;
using Comet.Model.Models.Attachment;
using Comet.Model.Models.CaseAttachment;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class CaseAttachmentsUiService(IAttachmentsRestService<CaseAttachmentModel> caseAttachmentRestService) : ICaseAttachmentsUiService, IAttachmentsUiService, IUiService
{
	private readonly IAttachmentsRestService<CaseAttachmentModel> caseAttachmentRestService = caseAttachmentRestService;

	public IObservable<List<AttachmentModelBase>> Documents => documents.AsObservable();

	public IObservable<List<AttachmentModelBase>> Images => images.AsObservable();

	private readonly ReplaySubject<List<AttachmentModelBase>> documents = new(1);
	private readonly ReplaySubject<List<AttachmentModelBase>> images = new(1);

	public async Task LoadAllDocumentsAsync(Guid id)
	{
		// The false flag requests non-image attachments; LoadAllImagesAsync passes true.
		var attachments = await caseAttachmentRestService.GetAllAttachments(id, false);

		// Cast each CaseAttachmentModel to AttachmentModelBase before adding to the list
		documents.OnNext(attachments.ToList<AttachmentModelBase>());
	}

	public async Task LoadAllImagesAsync(Guid id)
	{
		// The local variable hides the images field, hence this.images below.
		var images = await caseAttachmentRestService.GetAllAttachments(id, true);
		// Cast each CaseAttachmentModel to AttachmentModelBase before adding to the list
		this.images.OnNext(images.ToList<AttachmentModelBase>());
	}

	private async Task ReloadAttachmentsAsync(Guid id, string typeToLoad)
	{
		// Types are matched by prefix, so a Type such as image/png reloads images and anything
		// else reloads documents.
		if (typeToLoad.StartsWith("image")) await LoadAllImagesAsync(id);
		else await LoadAllDocumentsAsync(id);
	}

	public async Task<byte[]> DownloadFileAsync(CaseAttachmentModel model)
	{
		return await caseAttachmentRestService.DownloadFileByte(model.CaseAttachmentId);
	}

	/// <summary>
	/// Sends the PUT only; this overload does not reload either list.
	/// </summary>
	public async Task UpdateImageAsync(Guid id, CaseAttachmentModel image)
	{
		await caseAttachmentRestService.PutAsync(image.CaseAttachmentId, image);
	}

	public async Task DeleteAttachmentAsync(Guid id, CaseAttachmentModel model)
	{
		await caseAttachmentRestService.DeleteAsync(model.CaseAttachmentId);
		await ReloadAttachmentsAsync(id, model.Type);
	}

	public async Task UpdateImageAsync(Guid id, AttachmentModelBase image)
	{
		// Any other subtype skips the PUT but still triggers a reload for its type.
		if (image is CaseAttachmentModel)
		{
			await UpdateImageAsync(id, image as CaseAttachmentModel);
		}
		await ReloadAttachmentsAsync(id, image.Type);
	}

	public async Task UploadAttachmentAsync(Guid id, MultipartFormDataContent content)
	{
		var response = await caseAttachmentRestService.UploadFile(id, content);
		await ReloadAttachmentsAsync(id, response.Type);
	}

	public async Task DeleteAttachmentAsync(Guid id, AttachmentModelBase model)
	{
		// Other subtypes are ignored, with no request and no reload.
		if (model is CaseAttachmentModel)
		{
			await DeleteAttachmentAsync(id, model as CaseAttachmentModel);
		}
	}

	public async Task<AttachmentModelBase?> AddLinkAsync(Guid id, AttachmentModelBase model)
	{
		// Only the case id, name, type and hyperlink are copied into a new case attachment; the
		// list reloaded afterwards follows the type the server returns.
		var attachmentModel = new CaseAttachmentModel
		{
			CaseId = id,
			Name = model.Name,
			Type = model.Type,
			Hyperlink = model.Hyperlink
		};

		var result = await caseAttachmentRestService.PostAsync(attachmentModel);

		await ReloadAttachmentsAsync(id, result.Type);

		return result;
	}

	public async Task<byte[]> DownloadFileAsync(AttachmentModelBase model)
	{
		// Other subtypes get an empty byte array without a request.
		if (model is CaseAttachmentModel)
		{
			return await DownloadFileAsync(model as CaseAttachmentModel);
		}
		else return Array.Empty<byte>();
	}
}
