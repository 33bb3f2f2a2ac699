/*
 * Client for the audit reference file routes, all built from one endpoint prefix. It covers record
 * CRUD, lookups by template or by audit, download as a stream or as bytes, multipart upload, and
 * adding or removing links. Every method catches exceptions and returns null, or returns normally
 * for the deletes. The CRUD and link methods log through LogException. The downloads, the upload
 * and the two lookups return null without logging, so their failures leave no trace.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.AuditReferenceFile;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.Services;

public class AuditReferenceFileRestService : RestServiceBase, IAuditReferenceFileRestService, ITransientService
{
	private readonly IRestService restService;
	/// <summary>
	/// Shared prefix for every route below; changing it moves all of them together.
	/// </summary>
	private readonly string endpoint = "auditreferencefile";
	public AuditReferenceFileRestService(IRestService restService, ILogger<AuditReferenceFileRestService> logger) : base(logger)
	{
		this.restService = restService;
	}

	public async Task DeleteAsync(Guid id)
	{
		try
		{
			await restService.DeleteAsync<Guid>($"{endpoint}", id);

		}
		catch (Exception ex)
		{
			LogException(ex, nameof(DeleteAsync));
		}
	}

	public async Task<Stream> DownloadFile(Guid id)
	{
		try
		{
			// Same downloadfile route as DownloadFileByte; only the read form differs, a stream
			// here and a byte array there.
			return await restService.ReadStreamAsyncById($"{endpoint}/downloadfile/{id}");
		}
		catch (Exception ex)
		{
			return null;
		}
	}
	public async Task<byte[]> DownloadFileByte(Guid id)
	{
		try
		{
			return await restService.ReadByteAsyncById($"{endpoint}/downloadfile/{id}");
		}
		catch (Exception ex)
		{
			return null;
		}
	}

	public async Task<List<AuditReferenceFileModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditReferenceFileModel>($"{endpoint}");
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetAllAsync));
			return null;
		}
	}
	public async Task<List<AuditReferenceFileModel>> GetByAuditTemplate(Guid id)
	{
		try
		{
			// Template and audit lookups hit different sub-routes but share the list model and the
			// silent null on failure.
			return await restService.GetAllAsync<AuditReferenceFileModel>($"{endpoint}/bytemplate/{id}");
		}
		catch (Exception ex)
		{
			return null;
		}
	}
	public async Task<List<AuditReferenceFileModel>> GetByAuditId(Guid id)
	{
		try
		{
			return await restService.GetAllAsync<AuditReferenceFileModel>($"{endpoint}/byaudit/{id}");
		}
		catch (Exception ex)
		{
			return null;
		}
	}

	public async Task<AuditReferenceFileModel> GetByIdAsync(Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<AuditReferenceFileModel>($"{endpoint}/{id}");
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<AuditReferenceFileModel> PostAsync(AuditReferenceFileModel model)
	{
		try
		{
			return await restService.PostAsync<AuditReferenceFileModel>($"{endpoint}", model);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(PostAsync));
			return null;
		}
	}
	public async Task<AuditReferenceFileModel> AddLink(AuditReferenceFileModel model)
	{
		try
		{
			// Links go through their own addlink route with the same model as file records.
			return await restService.PostAsync<AuditReferenceFileModel>($"{endpoint}/addlink", model);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(AddLink));
			return null;
		}
	}
	public async Task DeleteLink(Guid id)
	{
		try
		{
			// Uses the non-generic DeleteAsync overload, unlike DeleteAsync above, against the
			// link sub-route.
			await restService.DeleteAsync($"{endpoint}/link", id);
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(DeleteLink));
		}
	}

	public async Task<AuditReferenceFileModel> PutAsync(Guid id, AuditReferenceFileModel model)
	{
		try
		{
			// The returned model is the server's response; the object passed in is not replaced
			// for the caller.
			model = await restService.PutAsync<AuditReferenceFileModel>($"{endpoint}/{id}", model);
			return model;
		}
		catch (Exception ex)
		{
			LogException(ex, nameof(PutAsync));
			return null;
		}
	}

	public async Task<AuditReferenceFileModel> UploadFile(Guid id, MultipartFormDataContent content)
	{
		try
		{
			// The caller builds the multipart body; the id is placed in the route, and the extra
			// argument is always passed as true.
			return await restService.PostFileAsync<AuditReferenceFileModel>($"{endpoint}/uploadfile/{id}", content, true);
		}
		catch (Exception ex)
		{
			return null;
		}
	}
}
