/*
 * Wraps IRestService calls on the "user" routes. Each method builds its path, or path and query,
 * sends one request and returns the typed result. Every call catches all exceptions, passes them
 * to the inherited LogException under its own method name, and returns null, false or nothing
 * instead. Text put into paths and query strings goes through Uri.EscapeDataString first, and ids
 * are interpolated in their default form. The client comes in through the primary constructor and
 * is copied into a readonly field.
 */
using Comet.Model.Models.User;
using Comet.Model.ResetPassword;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Client for users, their pickers and password reset. Failures are logged and reach callers as null,
/// false, or nothing.
/// </summary>
public class UserRestService(
	IRestService restService,
	ILogger<UserRestService> logger)
	: RestServiceBase(logger),
		IUserRestService,
		ITransientService
{
	/// <summary>
	/// The primary constructor parameter is captured once into a readonly field that all methods
	/// share.
	/// </summary>
	private readonly IRestService restService = restService;

	public async Task<List<UserModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<UserModel>("user");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<UserModel> GetByIdAsync(Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<UserModel>($"user/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task<UserModel> GetByEmailAddressAsync(string email)
	{
		try
		{
			// Escaping keeps reserved characters in the address from breaking the path; for
			// example, "name+tag" becomes "name%2Btag".
			return await restService.GetAsync<UserModel>($"user/email/{Uri.EscapeDataString(email)}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByEmailAddressAsync));
			return null;
		}
	}

	public async Task<UserModel> PostAsync(UserUpdateModel model)
	{
		try
		{
			// The update model is posted as the body, and the reply is read as UserModel.
			return await restService.PostAsync<UserModel>("user", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<UserModel> PutAsync(Guid id, UserUpdateModel model)
	{
		try
		{
			return await restService.PutAsync<UserModel>($"user/{id}", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}

	public async Task<bool> PostPasswordResetAsync(ResetPasswordModel model)
	{
		try
		{
			// This PostAsync overload returns a bool directly, with false passed as its third
			// argument.
			return await restService.PostAsync("user/passwordreset", model, false);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostPasswordResetAsync));
			// A caught exception also yields false, so callers cannot tell a thrown error from a
			// false reply.
			return false;
		}
	}

	public async Task PostPasswordRequestAsync(string email)
	{
		try
		{
			// The email string itself is the body, not a wrapping model.
			await restService.PostAsync("user/passwordrequest", email, false);
		}
		catch (Exception exception)
		{
			// Errors are only logged, so a caller gets no sign that the request failed.
			LogException(exception, nameof(PostPasswordRequestAsync));
		}
	}

	public async Task DeleteAsync(Guid id)
	{
		try
		{
			await restService.DeleteAsync("user", id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}

	public async Task<List<ModalUserModel>> GetInvestigationModalUsersAsync(Guid locationId, string? incidentType = null, Guid? investigationId = null)
	{
		try
		{
			// A null incidentType becomes an empty string, and a null investigationId interpolates
			// as nothing. With both null the path ends "?incidentType=&investigationId=".
			return await restService.GetAllAsync<ModalUserModel>($"user/investigationmodal/{locationId}?incidentType={Uri.EscapeDataString(incidentType ?? "")}&investigationId={investigationId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetInvestigationModalUsersAsync));
			return null;
		}
	}

	public async Task<List<UserModel>> GetInvestigationTeamModalUsersAsync(Guid locationId, string incidentType, Guid? investigationId = null)
	{
		try
		{
			// incidentType is declared non-nullable but still coalesced, and unlike the
			// investigation modal call the list is read as UserModel.
			return await restService.GetAllAsync<UserModel>($"user/investigationteammodal/{locationId}?incidentType={Uri.EscapeDataString(incidentType ?? "")}&investigationId={investigationId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetInvestigationTeamModalUsersAsync));
			return null;
		}
	}

	public async Task<List<ModalUserModel>> GetAuditModalUsersAsync(Guid locationId, string inspectionType)
	{
		try
		{
			// Only the inspection type goes into the query; there is no investigation id
			// parameter.
			return await restService.GetAllAsync<ModalUserModel>($"user/auditmodal/{locationId}?inspectionType={Uri.EscapeDataString(inspectionType ?? "")}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAuditModalUsersAsync));
			return null;
		}
	}

	public async Task<List<UserModel>> GetCaseUsers(Guid caseId)
	{
		try
		{
			// The case id is interpolated into the path and the result is read as a list of
			// UserModel.
			return await restService.GetAllAsync<UserModel>($"user/case/{caseId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetCaseUsers));
			return null;
		}
	}

	public async Task<List<UserModel>> GetUsersForActionAsync(Guid investigationActionId)
	{
		try
		{
			// The action id goes straight into the path, and a failure returns null like the other
			// list reads.
			return await restService.GetAllAsync<UserModel>($"user/action/{investigationActionId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetUsersForActionAsync));
			return null;
		}
	}

	public async Task<List<UserModel>> GetAllNotDeletedUsersAsync()
	{
		try
		{
			// A fixed route with no parameters; a failure returns null rather than an empty list.
			return await restService.GetAllAsync<UserModel>("user/notdeleted");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllNotDeletedUsersAsync));
			return null;
		}
	}

	public async Task<List<ModalUserModel>> GetFilteredUsers(GetUsersRequestModel request)
	{
		try
		{
			// The filter goes out as a POST body, and the list of users is read from the reply.
			return await restService.PostAsync<List<ModalUserModel>>("user/filtered", request);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetFilteredUsers));
			return null;
		}
	}

	public async Task<UserModel> GetUserForReleasenoteValidation()
	{
		try
		{
			// A fixed route, read as a single UserModel.
			return await restService.GetAsync<UserModel>("user/releasenotevalidation");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetUserForReleasenoteValidation));
			return null;
		}
	}

	public async Task SetUserCulture(string culture)
	{
		try
		{
			// The culture is escaped into the path and the body is null. If culture is null,
			// Uri.EscapeDataString throws ArgumentNullException, which is caught and logged here.
			await restService.PutAsync($"user/culture/{Uri.EscapeDataString(culture)}", null);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(SetUserCulture));
		}
	}
}
