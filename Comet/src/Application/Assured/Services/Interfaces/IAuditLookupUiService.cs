/*
 * Publishes six lookup lists used by audits: criteria, finding types, functions, templates, types
 * and vendors, each with a matching load method. InitAsync sits alongside them. All loads return
 * bare Tasks, so the lists have to reach callers through the observables or other members.
 */
using Comet.Model.AuditCriteria;
using Comet.Model.AuditFindingType;
using Comet.Model.AuditFunction;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditType;
using Comet.Model.AuditVendor;
using Comet.Shared.Abstractions;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces;

public interface IAuditLookupUiService : IUiService
{
    IObservable<List<AuditCriteriaModel>> AuditCriteria { get; }
    IObservable<List<AuditFindingTypeModel>> AuditFindingTypes { get; }
    IObservable<List<AuditFunctionModel>> AuditFunctions { get; }
    IObservable<List<AuditTemplateModel>> AuditTemplates { get; }
    IObservable<List<AuditTypeModel>> AuditTypes { get; }
    IObservable<List<AuditVendorModel>> AuditVendors { get; }

    Task InitAsync();
    Task LoadAuditCriteriaAsync();
    Task LoadAuditFindingTypesAsync();
    Task LoadAuditFunctionsAsync();
    Task LoadAuditTemplatesAsync();
    Task LoadAuditTypesAsync();
    Task LoadAuditVendorsAsync();
}
