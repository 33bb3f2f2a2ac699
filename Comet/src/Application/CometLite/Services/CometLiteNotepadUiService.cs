/*
 * Connects Comet Lite note edits in the UI to the note and notepad root map REST services, and
 * holds a shared map from subcategory codes to checked flags. CreateUpdateOrDeleteCometLiteNote
 * chooses create, update or delete from whether the edit model has an id and whether its evidence
 * is blank. Before each write, the edit model is converted through
 * CreateLiteNoteModelFromEditModel. The checked map is published through a replay subject.
 * InstantiateCheckedNotepadSupCategories seeds it, and UpdateCheckedNotepadSubCategories then
 * changes one flag and republishes.
 */
using Comet.Application.CometLite.Models;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Model.Models.CometLiteNote;
using Comet.Resources.InvestigateModule.Investigation.ReviewAndActionLite;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Application.CometLite.Services;

public class CometLiteNotepadUiService : ICometLiteNotepadUiService
{
    #region Fields

    private readonly ICometLiteNoteRestService cometLiteNoteRestService;
    private readonly Comet.RestServices.Interfaces.INotepadRootMapRestService notepadRootMapRestService;
    private readonly Comet.Services.Interface.IToastUiService toastUiService;
    /// <summary>
    /// No buffer size is given, so each published dictionary is replayed to new subscribers.
    /// </summary>
    private readonly ReplaySubject<Dictionary<string, bool>> checkedNotepadSubCategoriesSubject = new ReplaySubject<Dictionary<string, bool>>();

    #endregion

    #region Constructors

    public CometLiteNotepadUiService(
        Comet.RestServices.Interfaces.INotepadRootMapRestService notepadRootMapRestService,
        ICometLiteNoteRestService cometLiteNoteRestService,
        Comet.Services.Interface.IToastUiService toastUiService)
    {
        this.notepadRootMapRestService = notepadRootMapRestService;
        this.cometLiteNoteRestService = cometLiteNoteRestService;
        this.toastUiService = toastUiService;
    }

    #endregion

    #region Properties

    public IObservable<Dictionary<string, bool>> CheckedNotepadSubCategories => checkedNotepadSubCategoriesSubject.AsObservable();

    #endregion

    #region Public

    public async Task<Guid> AddCometLiteNote(CometLiteNoteEditModel model)
    {
        CometLiteNoteModel liteModel = CreateLiteNoteModelFromEditModel(model);
        return (await cometLiteNoteRestService.CreateAsync(liteModel)).CometLiteNoteId;
    }

    public async Task CascadeDeleteCometLiteNote(Guid cometLiteNoteId)
    {
        await cometLiteNoteRestService.CascadeDeleteCometLiteNote(cometLiteNoteId);
    }

    public CometLiteNoteModel CreateLiteNoteModelFromEditModel(CometLiteNoteEditModel model)
    {
        // Only the id, root map id, event id and evidence are copied. The edit model's Code is not
        // stored and is used only for the root map check before a delete.
        return new CometLiteNoteModel()
        {
            CometLiteNoteId = model.CometLiteNoteId,
            NotepadRootMapId = model.NotepadRootMapId,
            InvestigationEventId = model.InvestigationEventId,
            Evidence = model.Evidence,
        };
    }

    public async Task CreateUpdateOrDeleteCometLiteNote(CometLiteNoteEditModel model)
    {
        // Is there an existing CometLiteNote and have they entered some text?
        if (model.CometLiteNoteId != Guid.Empty && !string.IsNullOrWhiteSpace(model.Evidence))
        {
            // This is an existing note which needs updating
            await UpdateCometLiteNote(model);
        }
        // Is there an existing CometLiteNote and have they NOT entered some text?
        else if (model.CometLiteNoteId != Guid.Empty && string.IsNullOrWhiteSpace(model.Evidence))
        {
            // Before we delete, we need to check if the Rootmaps assigned to the code are the only existing lite notes
            // This is an existing note which needs deleting
            if (!await AreRootMapsAssignedToSubCategory(model.InvestigationEventId, model.Code)) 
            {
                await DeleteCometLiteNote(model.CometLiteNoteId);
            }
            else
            {
                // The note is kept, and the user only sees a warning toast.
                toastUiService.ShowWarning(Comet.Resources.Common.Common.Warning, ReviewAndActionLite.WarningCometLiteNote);
            }

        }
        // Else there is no existing note
        else
        {
            // This is not an existing note, needs creating
            await AddCometLiteNote(model);
        }
    }

    public async Task DeleteCometLiteNote(Guid cometLiteNoteId)
    {
        await cometLiteNoteRestService.DeleteAsync(cometLiteNoteId);
    }

    public async Task<List<List<Model.NotepadRootMap.NotepadRootMapModel>>> GetCategorisedNotepadRootMaps(Guid investigationId)
    {
        return await notepadRootMapRestService.GetCategorisedNotepadRootMaps(investigationId);
    }

    public async Task<CometLiteNoteModel> GetCometLiteNoteForNotepadRow(Guid InvestigationEventId, Guid notepadRootMapId)
    {
        return await cometLiteNoteRestService.GetByInvestigationEventAndRootMapId(InvestigationEventId, notepadRootMapId);
    }

    public async Task<CometLiteNoteModel> GetCometLiteNoteForNotepadRowByCode(Guid InvestigationEventId, string code)
    {
        return await cometLiteNoteRestService.GetByInvestigationEventAndRootMapCode(InvestigationEventId, code);
    }

    public void InstantiateCheckedNotepadSupCategories()
    {
        // Every flag starts false. These keys are the only ones UpdateCheckedNotepadSubCategories
        // will change.
        Dictionary<string, bool> defaultSubCategories = new Dictionary<string, bool>()
        { 
            {"C_WRI", false},
            {"C_VER", false},
            {"OE_IND", false},
            {"OE_ORG", false},
            {"M_SUP", false},
            {"M_PRE", false},
            {"M_SAF", false},
            {"M_ASS", false},
            {"E_INS", false},
            {"E_OPE", false},
            {"T_PRO", false},
            {"T_QUA", false},
        };

        checkedNotepadSubCategoriesSubject.OnNext(defaultSubCategories);
    }

    public void UpdateCheckedNotepadSubCategories(KeyValuePair<string, bool> checkedSubCategory)
    {
        // Reads the latest replayed dictionary. If nothing has been published yet, the enumeration
        // waits for a value, so the map must be seeded first. The same instance is changed and
        // re-emitted, so subscribers holding the earlier reference see the change too.
        Dictionary<string, bool> subCategoriesDictionary = checkedNotepadSubCategoriesSubject.Latest().First();

        // An unknown key is ignored, but the dictionary is still republished unchanged.
        if (subCategoriesDictionary.ContainsKey(checkedSubCategory.Key))
        {
            subCategoriesDictionary[checkedSubCategory.Key] = checkedSubCategory.Value;
        }

        checkedNotepadSubCategoriesSubject.OnNext(subCategoriesDictionary);
    }

    public async Task UpdateCometLiteNote(CometLiteNoteEditModel model)
    {
        CometLiteNoteModel liteModel = CreateLiteNoteModelFromEditModel(model);

        await cometLiteNoteRestService.PutAsync(liteModel.CometLiteNoteId, liteModel);
    }

    public async Task<bool> AreRootMapsAssignedToSubCategory(Guid investigationEventId, string subCategoryCode)
    {
        return await cometLiteNoteRestService.AreRootMapsAssignedToSubCategory(investigationEventId, subCategoryCode);
    }

    #endregion

}
