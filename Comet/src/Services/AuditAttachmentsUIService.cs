/*
 * Collects the attachments of one audit from three REST services (audit attachments, question
 * attachments and finding documents) and publishes them as two combined lists, one for documents
 * and one for images. Callers subscribe to Documents and Images and call the load methods to fill
 * them. Delete, update, upload and add-link calls go to the REST service that matches the model's
 * concrete type. Most of them then reload whichever list the attachment's Type points to, so
 * subscribers see the change without loading again themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Assured.Services.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

using Comet.Model.Models.AuditAttachment;
using Comet.Model.AuditSectionQuestionAttachment;

namespace Comet.Services;

public class AuditAttachmentsUIService : IAuditAttachmentsUiService, IAttachmentsUiService, IUiService
{
  private readonly IAttachmentsRestService<AuditAttachmentModel> auditAttachmentRestService;
  private readonly IAttachmentsRestService<AuditSectionQuestionAttachmentModel> questionAttachmentRestService;
  private readonly IAttachmentsRestService<Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel> findingAttachmentRestService;
  /// <summary>
  /// Each subject replays only its latest list, so a view that subscribes after a load still gets
  /// the current list at once. Each new load replaces the whole list instead of merging into it.
  /// </summary>
  private readonly ReplaySubject<List<Comet.Model.Models.Attachment.AttachmentModelBase>> documents = new(1);
  private readonly ReplaySubject<List<Comet.Model.Models.Attachment.AttachmentModelBase>> images = new(1);

  public IObservable<List<Comet.Model.Models.Attachment.AttachmentModelBase>> Documents => documents.AsObservable();
  public IObservable<List<Comet.Model.Models.Attachment.AttachmentModelBase>> Images => images.AsObservable();

  public AuditAttachmentsUIService(IAttachmentsRestService<AuditAttachmentModel> auditAttachmentRestService, IAttachmentsRestService<AuditSectionQuestionAttachmentModel> questionAttachmentRestService, IAttachmentsRestService<Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel> findingAttachmentRestService)
  {
    this.auditAttachmentRestService = auditAttachmentRestService;
    this.questionAttachmentRestService = questionAttachmentRestService;
    this.findingAttachmentRestService = findingAttachmentRestService;
  }

  public async Task LoadAllDocumentsAsync(Guid id)
  {
    // The three requests run one after another, not in parallel. If any of them throws, no list is
    // emitted and subscribers keep the previous one.
    var auditDocuments = await auditAttachmentRestService.GetAllAttachments(id);
    var findingDocuments = await findingAttachmentRestService.GetAllAttachments(id);
    var questionDocuments = await questionAttachmentRestService.GetAllAttachments(id);

    // The typed Concat widens the three model types to their common base. The combined list keeps
    // audit attachments first, then finding documents, then question attachments.
    var attachments = auditDocuments.Concat<Comet.Model.Models.Attachment.AttachmentModelBase>(findingDocuments).Concat(questionDocuments).ToList();
    documents.OnNext(attachments);
  }

  public async Task LoadAllImagesAsync(Guid id)
  {
    // Passing true to GetAllAttachments is the only difference from LoadAllDocumentsAsync, and it
    // feeds the images subject instead of the documents subject.
    var auditImages = await auditAttachmentRestService.GetAllAttachments(id, true);
    var findingImages = await findingAttachmentRestService.GetAllAttachments(id, true);
    var questionImages = await questionAttachmentRestService.GetAllAttachments(id, true);

    var attachments = auditImages.Concat<Comet.Model.Models.Attachment.AttachmentModelBase>(findingImages).Concat(questionImages).ToList();
    images.OnNext(attachments);
  }

  private async Task ReloadAttachmentsAsync(Guid id, string typeToLoad)
  {
    // Chooses which list to refresh from the attachment's Type. For example, "image/png" reloads
    // the images, and "application/pdf" or any other value reloads the documents. StartsWith here
    // is case-sensitive, so "Image/png" falls to documents.
    if (typeToLoad.StartsWith("image"))
    {
      await LoadAllImagesAsync(id);
      return;
    }

    await LoadAllDocumentsAsync(id);
  }

  public async Task DeleteAttachmentAsync(Guid id, AuditAttachmentModel model)
  {
    await auditAttachmentRestService.DeleteAsync(model.AuditAttachmentId);
    await ReloadAttachmentsAsync(id, model.Type);
  }

  public async Task DeleteAttachmentAsync(Guid id, AuditSectionQuestionAttachmentModel model)
  {
    await questionAttachmentRestService.DeleteAsync(model.AuditSectionQuestionAttachmentId);
    await ReloadAttachmentsAsync(id, model.Type);
  }

  public async Task DeleteAttachmentAsync(Guid id, Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel model)
  {
    await findingAttachmentRestService.DeleteAsync(model.AuditSectionQuestionFindingDocumentId);
    await ReloadAttachmentsAsync(id, model.Type);
  }

  public async Task DeleteAttachmentAsync(Guid id, Comet.Model.Models.Attachment.AttachmentModelBase model)
  {
    // The three checks are separate ifs, not else-ifs. Each matching overload deletes the
    // attachment and reloads its list, and a model of none of these types is ignored with no
    // request.
    if (model is AuditAttachmentModel)
    {
      await DeleteAttachmentAsync(id, model as AuditAttachmentModel);
    }

    if (model is AuditSectionQuestionAttachmentModel)
    {
      await DeleteAttachmentAsync(id, model as AuditSectionQuestionAttachmentModel);
    }

    if (model is Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel)
    {
      await DeleteAttachmentAsync(id, model as Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel);
    }
  }

  public async Task<byte[]> DownloadFileAsync(AuditAttachmentModel model)
    => await auditAttachmentRestService.DownloadFileByte(model.AuditAttachmentId);

  public async Task<byte[]> DownloadFileAsync(AuditSectionQuestionAttachmentModel model)
    => await questionAttachmentRestService.DownloadFileByte(model.AuditSectionQuestionAttachmentId);

  public async Task<byte[]> DownloadFileAsync(Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel model)
    => await findingAttachmentRestService.DownloadFileByte(model.AuditSectionQuestionFindingDocumentId);

  /// <summary>
  /// Dispatches on the concrete model type so callers holding only the base type reach the right
  /// REST service and id property.
  /// </summary>
  public async Task<byte[]> DownloadFileAsync(Comet.Model.Models.Attachment.AttachmentModelBase model)
  {
    if (model is AuditAttachmentModel)
    {
      return await DownloadFileAsync(model as AuditAttachmentModel);
    }

    if (model is AuditSectionQuestionAttachmentModel)
    {
      return await DownloadFileAsync(model as AuditSectionQuestionAttachmentModel);
    }

    if (model is Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel)
    {
      return await DownloadFileAsync(model as Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel);
    }

    // A model of none of the three types gets an empty byte array rather than an exception.
    return await Task.FromResult<byte[]>([]);
  }

  /// <summary>
  /// The typed update overloads only send the PUT, keyed by the model's own id, and do not reload.
  /// Only the base-type overload below refreshes a list.
  /// </summary>
  public async Task UpdateImageAsync(Guid id, AuditAttachmentModel image)
    => await auditAttachmentRestService.PutAsync(image.AuditAttachmentId, image);

  public async Task UpdateImageAsync(Guid id, AuditSectionQuestionAttachmentModel image)
    => await questionAttachmentRestService.PutAsync(image.AuditSectionQuestionAttachmentId, image);

  public async Task UpdateImageAsync(Guid id, Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel image)
    => await findingAttachmentRestService.PutAsync(image.AuditSectionQuestionFindingDocumentId, image);

  public async Task UpdateImageAsync(Guid id, Comet.Model.Models.Attachment.AttachmentModelBase image)
  {
    if (image is AuditAttachmentModel)
    {
      await UpdateImageAsync(id, image as AuditAttachmentModel);
    }

    if (image is AuditSectionQuestionAttachmentModel)
    {
      await UpdateImageAsync(id, image as AuditSectionQuestionAttachmentModel);
    }

    if (image is Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel)
    {
      await UpdateImageAsync(id, image as Comet.Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel);
    }

    // Runs once after dispatch, and also when the image matched none of the types. The reload goes
    // by Type, so a non-image model still refreshes the documents list.
    await ReloadAttachmentsAsync(id, image.Type);
  }

  public async Task UploadAttachmentAsync(Guid id, MultipartFormDataContent content)
  {
    // Uploads always go through the audit attachment service. The list to refresh is chosen from
    // the Type the server returns, not from the uploaded content.
    var response = await auditAttachmentRestService.UploadFile(id, content);
    await ReloadAttachmentsAsync(id, response.Type);
  }

  public async Task<Comet.Model.Models.Attachment.AttachmentModelBase> AddLinkAsync(Guid id, Comet.Model.Models.Attachment.AttachmentModelBase model)
  {
    // Only Name, Type and Hyperlink are copied from the incoming model, and the owner is set to
    // the given audit id. Any other fields, and the incoming model's concrete type, are dropped.
    var newModel = new AuditAttachmentModel
    {
      Name = model.Name,
      Type = model.Type,
      Hyperlink = model.Hyperlink,
      AuditId = id
    };

    var result = await auditAttachmentRestService.PostAsync(newModel);
    await ReloadAttachmentsAsync(id, result.Type);
    // Returns the server's created model, not the model that was passed in.
    return result;
  }
}
