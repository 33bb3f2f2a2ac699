/*
 * Loads the reference lists that audit screens use, each from its own REST service. The lists are
 * types, functions, vendors, criteria, templates and finding types, and each is published on its
 * own single-value replay stream. InitAsync fills all six in a fixed order, and each Load method
 * can be called again to refresh one list. Every load pushes the new list to current subscribers
 * and keeps it for later ones. A stream yields nothing until its first load completes.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditCriteria;
using Comet.Model.AuditFindingType;
using Comet.Model.AuditFunction;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditType;
using Comet.Model.AuditVendor;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Services;

public class AuditLookupUiService : IAuditLookupUiService, IUiService
{
    private readonly IAuditCriteriaRestService auditCriteriaRestService;
    private readonly IAuditFindingTypeRestService auditFindingTypeRestService;
    private readonly IAuditFunctionRestService auditFunctionRestService;
    private readonly IAuditTemplateRestService auditTemplateRestService;
    private readonly IAuditTypeRestService auditTypeRestService;
    private readonly IAuditVendorRestService auditVendorRestService;

    /// <summary>
    /// Each subject replays only its latest list, so a reload replaces what new subscribers
    /// receive.
    /// </summary>
    private readonly ReplaySubject<List<AuditCriteriaModel>> auditCriteriaSubject = new(1);
    private readonly ReplaySubject<List<AuditFindingTypeModel>> auditFindingTypesSubject = new(1);
    private readonly ReplaySubject<List<AuditFunctionModel>> auditFunctionsSubject = new(1);
    private readonly ReplaySubject<List<AuditTemplateModel>> auditTemplatesSubject = new(1);
    private readonly ReplaySubject<List<AuditTypeModel>> auditTypesSubject = new(1);
    private readonly ReplaySubject<List<AuditVendorModel>> auditVendorsSubject = new(1);

    public AuditLookupUiService(IAuditTypeRestService auditTypeRestService,
        IAuditFunctionRestService auditFunctionRestService,
        IAuditVendorRestService auditVendorRestService,
        IAuditCriteriaRestService auditCriteriaRestService,
        IAuditTemplateRestService auditTemplateRestService,
        IAuditFindingTypeRestService auditFindingTypeRestService)
    {
        this.auditTypeRestService = auditTypeRestService;
        this.auditFunctionRestService = auditFunctionRestService;
        this.auditVendorRestService = auditVendorRestService;
        this.auditCriteriaRestService = auditCriteriaRestService;
        this.auditTemplateRestService = auditTemplateRestService;
        this.auditFindingTypeRestService = auditFindingTypeRestService;
    }

    /// <summary>
    /// The properties hide the subjects, so consumers can read lists but not push them.
    /// </summary>
    public IObservable<List<AuditCriteriaModel>> AuditCriteria => auditCriteriaSubject.AsObservable();

    public IObservable<List<AuditFindingTypeModel>> AuditFindingTypes => auditFindingTypesSubject.AsObservable();

    public IObservable<List<AuditFunctionModel>> AuditFunctions => auditFunctionsSubject.AsObservable();

    public IObservable<List<AuditTemplateModel>> AuditTemplates => auditTemplatesSubject.AsObservable();

    public IObservable<List<AuditTypeModel>> AuditTypes => auditTypesSubject.AsObservable();

    public IObservable<List<AuditVendorModel>> AuditVendors => auditVendorsSubject.AsObservable();

    /// <summary>
    /// The loads run one after another, each awaited before the next starts, so InitAsync takes six
    /// sequential round trips. If one load throws, the loads after it do not run, and their streams
    /// stay empty or keep older values.
    /// </summary>
    public async Task InitAsync()
    {
        await LoadAuditTypesAsync();
        await LoadAuditFindingTypesAsync();
        await LoadAuditFunctionsAsync();
        await LoadAuditVendorsAsync();
        await LoadAuditCriteriaAsync();
        await LoadAuditTemplatesAsync();
    }

    /// <summary>
    /// Each Load method publishes the list exactly as returned, with no filtering, sorting or null
    /// check.
    /// </summary>
    public async Task LoadAuditCriteriaAsync()
    {
        var auditCriteria = await auditCriteriaRestService.GetAllAsync();

        auditCriteriaSubject.OnNext(auditCriteria);
    }

    public async Task LoadAuditFunctionsAsync()
    {
        var auditFunctions = await auditFunctionRestService.GetAllAsync();

        auditFunctionsSubject.OnNext(auditFunctions);
    }

    /// <summary>
    /// Unlike the other lists, templates come from GetTemplatesWithQuestions instead of
    /// GetAllAsync.
    /// </summary>
    public async Task LoadAuditTemplatesAsync()
    {
        var auditTemplates = await auditTemplateRestService.GetTemplatesWithQuestions();

        auditTemplatesSubject.OnNext(auditTemplates);
    }

    public async Task LoadAuditTypesAsync()
    {
        var auditTypes = await auditTypeRestService.GetAllAsync();

        auditTypesSubject.OnNext(auditTypes);
    }

    public async Task LoadAuditVendorsAsync()
    {
        var auditVendors = await auditVendorRestService.GetAllAsync();

        auditVendorsSubject.OnNext(auditVendors);
    }

    public async Task LoadAuditFindingTypesAsync()
    {
        var auditFindingTypes = await auditFindingTypeRestService.GetAllAsync();

        auditFindingTypesSubject.OnNext(auditFindingTypes);
    }
}
