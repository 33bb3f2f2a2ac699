/*
 * Forwards audit template requests to IRestService under the "audittemplate" route, for CRUD, name
 * checks, cloning, archiving and filtered listings. Every method catches all exceptions and logs
 * them with its own name. On failure, model and list results become null, while
 * CheckTemplateExistsAsync returns false, so a failed check reads the same as a name that is not
 * taken. Delete, clone and archive toggle each take the server's reply as a list of templates
 * rather than a single item. Archived, unarchived and with-questions lists come from three
 * separate fixed routes.
 */
using Comet.Model.Models.AuditTemplate;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class AuditTemplateRestService(
	IRestService restService,
	ILogger<AuditTemplateRestService> logger)
	: RestServiceBase(logger),
		IAuditTemplateRestService,
		ITransientService
{
	private readonly IRestService restService = restService;
	/// <summary>
	/// The check, clone, archived, unarchived and questions routes spell this prefix out literally,
	/// so renaming the route means editing those strings too.
	/// </summary>
	private const string url = "audittemplate";

	public async Task<List<Model.AuditTemplate.AuditTemplateModel>> DeleteAsync(
		Guid id)
	{
		try
		{
			// The route and id are passed separately, and the reply to the delete is read as a
			// template list.
			return await restService.DeleteAsync<List<Model.AuditTemplate.AuditTemplateModel>>(url, id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
			return null;
		}
	}

	public async Task<Model.AuditTemplate.AuditTemplateModel> GetByIdAsync(
		Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<Model.AuditTemplate.AuditTemplateModel>($"{url}/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<Model.AuditTemplate.AuditTemplateModel> PostAsync(
		Model.AuditTemplate.AuditTemplateModel model)
	{
		try
		{
			// Both generic arguments are the template model, so the posted body and the reply
			// share one shape.
			return await restService.PostAsync<Model.AuditTemplate.AuditTemplateModel, Model.AuditTemplate.AuditTemplateModel>(url, model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<Model.AuditTemplate.AuditTemplateModel> PutAsync(
		Guid id,
		Model.AuditTemplate.AuditTemplateModel model)
	{
		try
		{
			model = await restService.PutAsync($"{url}/{id}", model);
			return model;
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}

	public async Task<bool> CheckTemplateExistsAsync(
		string name)
	{
		try
		{
			// The name is wrapped in a CheckTemplateNameModel and sent in the request body rather
			// than the path, and the reply is read as a bool.
			return await restService.PostAsync<bool>("audittemplate/check", new CheckTemplateNameModel() { Name = name });
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(CheckTemplateExistsAsync));
			return false;
		}
	}

	public async Task<List<Model.AuditTemplate.AuditTemplateModel>> CloneTemplate(
		CloneTemplateModel cloneTemplateModel)
	{
		try
		{
			return await restService.PostAsync<List<Model.AuditTemplate.AuditTemplateModel>>("audittemplate/clone", cloneTemplateModel);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(CloneTemplate));
			return null;
		}
	}

	public async Task<CheckTemplateInUseModel> CheckTemplateInUseAsync(
		Guid id)
	{
		try
		{
			// The in-use check is a fetch from "audittemplate/inuse/{id}" that returns a
			// CheckTemplateInUseModel, or null if the call throws.
			return await restService.GetByIdAsync<CheckTemplateInUseModel>($"{url}/inuse/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(CheckTemplateInUseAsync));
			return null;
		}
	}

	public async Task<List<Model.AuditTemplate.AuditTemplateModel>> ToggleTemplateArchived(
		Guid templateId)
	{
		try
		{
			// Toggling archive state is a GetAllAsync call on
			// "audittemplate/archive/{templateId}", and the server's reply is read as a template
			// list.
			return await restService.GetAllAsync<Model.AuditTemplate.AuditTemplateModel>($"{url}/archive/{templateId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(ToggleTemplateArchived));
			return null;
		}
	}

	public async Task<List<Model.AuditTemplate.AuditTemplateModel>> GetArchivedAuditTemplates()
	{
		try
		{
			return await restService.GetAllAsync<Model.AuditTemplate.AuditTemplateModel>("audittemplate/archived");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetArchivedAuditTemplates));
			return null;
		}
	}

	public async Task<List<Model.AuditTemplate.AuditTemplateModel>> GetAuditTemplates()
	{
		try
		{
			return await restService.GetAllAsync<Model.AuditTemplate.AuditTemplateModel>("audittemplate/unarchived");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAuditTemplates));
			return null;
		}
	}

	public async Task<List<Model.AuditTemplate.AuditTemplateModel>> GetTemplatesWithQuestions()
	{
		try
		{
			return await restService.GetAllAsync<Model.AuditTemplate.AuditTemplateModel>("audittemplate/questions");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetTemplatesWithQuestions));
			return null;
		}
	}
}
