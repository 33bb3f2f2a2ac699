/*
 * Drives the user list page. InitAsync subscribes to the service's user stream before asking it to
 * load non-deleted users, so Users is set only through OnNextUsers. Create and edit open the same
 * user modal, and delete asks for confirmation first. The Excel export builds its column list from
 * the grid's visible columns plus two description columns.
 */
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Grids;
using System.Reactive.Disposables;


namespace Comet.Application.Administration.Users;

public class UsersViewModel : ViewModelBase, IDisposable
{
    #region Fields
    private readonly IUserUiService userUiService;
    private readonly ICometModalUiService cometModalUiService;
    private List<UserModel> users;
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
    #endregion

    #region Constructor
    public UsersViewModel(IUserUiService userUiService,
        ICometModalUiService cometModalUiService)
    {
        this.userUiService = userUiService;
        this.cometModalUiService = cometModalUiService;
    }
    #endregion

    #region Properties

    public List<UserModel> Users
    {
        get => users;
        set => SetValue(ref users, value);
    }

    #endregion

    #region Methods/Event Handling
    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync()
    {
        // The subscription is kept so Dispose can end it.
        subscriptionSink.Add(userUiService.Users.Subscribe(OnNextUsers));
        await userUiService.LoadAllNotDeletedUsers();
    }

    private void OnNextUsers(List<UserModel> users)
    {
        Users = users;
    }


    public async Task CreateUserAsync()
    {
        // Guid.Empty is the value the modal's InitAsync treats as add mode.
        await cometModalUiService.ShowUserModal(Guid.Empty);
    }

    public async Task EditUserAsync(Guid userId)
    {
        await cometModalUiService.ShowUserModal(userId);
    }

    public async Task DeleteUserAsync(UserModel user)
    {
        bool yes = await cometModalUiService.ConfirmYesNoAsync(Comet.Resources.Admin.Users.Users.DeleteUser,
            string.Format(Comet.Resources.Admin.Users.Users.DeleteUserMes, user.Fullname));

        if (yes)
        {
            // Users is not changed here; the list changes only when OnNextUsers receives new data.
            await userUiService.DeleteAsync(user.UserId);
        }
    }
    #endregion

    #region Excel Export
    public Task ExportToExcelAsync(IExcelExportService excelExportService,
        List<GridColumn> tableColumns)
    {
        // The file name ends with a six-digit day, month and year stamp from the local clock.
        ExcelExportProperties exportProperties = new()
        {
            // Include template and hidden columns for export
            IncludeTemplateColumn = true,
            IncludeHiddenColumn = true,

            // Specify the file name for the exported Excel file
            FileName = $"COMETRootApp_Users_Export_{DateTime.Now:ddMMyy}.xlsx"
        };

        // Create a list to store export columns
        List<GridColumn> exportColumns = [];

        // Iterate through visible columns and prepare export columns
        foreach (var column in tableColumns.Where(c => c.Visible))
        {
            // Drops the Role and Actions columns and any column without a header; Role is added
            // back below as a description field.
            if ((column.HeaderText != Comet.Resources.Admin.Users.Users.Role)
                && (column.HeaderText != Comet.Resources.Admin.Users.Users.Actions)
                && !string.IsNullOrEmpty(column.HeaderText))
            {
                exportColumns.Add(column);
            }
        }

        // Add custom export columns
        exportColumns.Add(new GridColumn
        {
            Field = "RoleDescription",
            HeaderText = Comet.Resources.Admin.Users.Users.Role,
        });
        // Both description columns go at the end of the export, Role first and Enabled second.
        exportColumns.Add(new GridColumn
        {
            Field = "EnabledDescription",
            HeaderText = Comet.Resources.Admin.Users.Users.Enabled,
        });

        // Setting the final columns to the export variable
        exportProperties.Columns = exportColumns;

        // Call the export service
        return excelExportService.ExportToExcelAsync(exportProperties);
    }

    #endregion
}
