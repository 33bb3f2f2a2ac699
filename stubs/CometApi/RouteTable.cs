// Stand-in for the COMET REST API server: the table of routes the client builds and the generic handlers behind them.
namespace CometApi
{
    /// <summary>
    /// One line a route: "VERB template Kind [key=value ...]". The resource (store) is the first path
    /// segment unless "store=" names another. Route values named like a property ending in "Id" select
    /// the records of that parent; "match=" names other route values to select by. The lines of
    /// <see cref="Crud"/> are shorthands: L list, G read by id, C create, U update, D delete,
    /// X delete refused while another record still uses the id.
    /// </summary>
    public static class RouteTable
    {
        public static readonly string[] Crud =
        {
            "audit LGCUD", "auditfunction LGCUD", "auditreferencefile LGCUD", "auditsection LGCU",
            "auditsectionquestion LGCUD", "auditsectionquestionattachment LGCUD", "auditsectionquestionfinding LGCUD",
            "auditsectionquestionfindingdocument LGCUD", "auditteammember LGUD", "audittemplate GCU",
            "audittemplatesection LGCUD", "audittemplatesectionquestion LGCUD", "audittemplatesectionquestiondocument LGCUD",
            "audittype LGCUD", "auditvendor LGCUD", "case GCUD", "caseaction C", "caseattachment CUD", "casecomment LGC",
            "category GCUX", "change LGCUD", "cometfactorperformancefactor CUD", "cometlitenote GCUD", "companyinfo LGCU",
            "hoursworked CU", "investigation LGCUD", "investigationaction GCUD", "investigationbarrier GCUD",
            "investigationchange GCUD", "investigationcometfactor LGCU", "investigationcomment LGCU",
            "investigationdocument LGCUD", "investigationevent LGCUD", "investigationeventdata LGCUD",
            "investigationeventdatalatentfactor LGCUD", "investigationeventlatentfactor LGCUD", "investigationhazard CD",
            "investigationrootcause CUD", "investigationtask CUD", "investigationtimelog GCU", "investigationuser LGCUD",
            "investigationuserrole LGCUD", "location GCU", "pdfsetting L", "performancefactor L", "questionset GCD",
            "releasenote L", "riskmatrixcategory LGCUD", "riskmatriximpact LGCUD", "riskmatrixlikelihood LGCUD",
            "riskmatrixscore LGCUD", "riskmatrixseverity LGCUD", "role LCUD", "score LGUD", "scoringset LGCUD",
            "sidchartconstraint CD", "sidchartnode GCUD", "tag LGCUX", "userlog LG",
            "auditreview GCD", "investigationreview GCD", "casereview GCD", "consequence LGCUD", "document LGUD", "extension L",
            "glossaryterm LGCUD", "group LGCUD", "hazard LGCUD",
        };

        /// <summary>
        /// Resources whose records name their own id otherwise than after the resource.
        /// </summary>
        public static readonly Dictionary<string, string> Ids = new(StringComparer.OrdinalIgnoreCase)
        {
            ["auditreview"] = "reviewId", ["investigationreview"] = "reviewId", ["casereview"] = "reviewId",
        };

        public static readonly string[] Routes =
        {
            "POST actionauditlog Create",
            "GET actionauditlog/action/{entityId} ListBy",
            "GET audit/archive/{id} Set Archived=!",
            "GET audit/archived List Archived=true",
            "GET audit/auditlog/{entityId} ListBy store=auditlog",
            "GET audit/by-finding/{auditSectionQuestionFindingId} GetBy",
            "POST audit/byfield/{id} ByField",
            "GET audit/dashboard List",
            "GET audit/deleted List IsDeleted=true",
            "GET audit/forinvestigation/{id} Via from=investigation key=AuditId",
            "GET audit/gantt List",
            "GET audit/isparent/{id} Referenced",
            "GET audit/parentcandelete/{id} NotReferenced",
            "GET audit/report/tor/{id} Report",
            "GET audit/report/{id} Report",
            "GET audit/reset/{id} Get",
            "GET audit/toggledeleted/{id} Set IsDeleted=!",
            "POST auditreferencefile/addlink Create",
            "GET auditreferencefile/byaudit/{auditId} ListBy via=audit:AuditTemplateId",
            "GET auditreferencefile/bytemplate/{auditTemplateId} ListBy",
            "GET auditreferencefile/downloadfile/{id} Download",
            "DELETE auditreferencefile/link/{id} Delete",
            "POST auditreferencefile/uploadfile/{auditTemplateId} Upload",
            "GET auditsection/sections/{auditId} ListBy",
            "POST auditsectionquestion/order Bulk",
            "GET auditsectionquestion/section/{auditSectionId} ListBy",
            "GET auditsectionquestion/validate/{id} Exists",
            "GET auditsectionquestionattachment/attachmentsbyauditid/{auditId}/{imagesOnly} ListBy",
            "GET auditsectionquestionattachment/byquestion/{auditSectionQuestionId} ListBy",
            "GET auditsectionquestionattachment/downloadfile/{id} Download",
            "POST auditsectionquestionattachment/uploadfile/{auditSectionQuestionId} Upload",
            "GET auditsectionquestionfinding/findingdetails/{id} Get",
            "GET auditsectionquestionfinding/removefinding/{id} Remove",
            "GET auditsectionquestionfindingdocument/attachmentsbyauditid/{auditId}/{imagesOnly} ListBy",
            "GET auditsectionquestionfindingdocument/byfinding/{auditSectionQuestionFindingId} ListBy",
            "GET auditsectionquestionfindingdocument/downloadfile/{id} Download",
            "POST auditsectionquestionfindingdocument/uploadfile/{auditSectionQuestionFindingId} Upload",
            "GET auditteammember/auditteammember/{auditId} ListBy",
            "POST auditteammember/updateteam/{auditId} Replace item=UserId",
            "POST auditteammember/{auditId} Replace item=UserId",
            "GET audittemplate/archive/{id} Set Archived=! then=list",
            "GET audittemplate/archived List Archived=true",
            "POST audittemplate/check NameTaken",
            "POST audittemplate/clone Clone",
            "GET audittemplate/inuse/{id} InUse",
            "GET audittemplate/questions List",
            "GET audittemplate/unarchived List Archived=false",
            "DELETE audittemplate/{id} DeleteUnused then=list",
            "POST audittemplatesection/order Bulk",
            "POST audittemplatesectionquestion/order Bulk",
            "POST audittemplatesectionquestiondocument/addlink Create",
            "GET audittemplatesectionquestiondocument/byquestion/{auditTemplateSectionQuestionId} ListBy",
            "GET audittemplatesectionquestiondocument/byquestion/{auditTemplateSectionQuestionId}/count Count",
            "GET audittemplatesectionquestiondocument/downloadfile/{id} Download",
            "DELETE audittemplatesectionquestiondocument/link/{id} Delete",
            "POST audittemplatesectionquestiondocument/uploadfile/{auditTemplateSectionQuestionId} Upload",
            "GET audittype/get-all-for-dashboard List",
            "GET audittype/get-for-dashboard/{id} Get",
            "GET case/additional-details/{id} Get",
            "GET case/archive/{id} Set IsArchived=!",
            "POST case/auditlog/{entityId} Page store=auditlog",
            "POST case/byfield/{id} ByField",
            "GET case/cases List",
            "POST case/fields Fields",
            "POST case/paged Page",
            "GET case/ramauditlog GetOne store=ramauditlog",
            "GET case/report/{id} Report",
            "GET case/risk-matrix-update GetOne store=riskmatrix",
            "GET case/risk-matrix/{id} GetOne store=riskmatrix",
            "PUT case/{id}/ramsnapshot Set",
            "PUT case/{id}/riskrating Set",
            "POST caseaction/caseactions Page",
            "POST caseaction/caseactions/fields Fields",
            "GET caseaction/getbycaseactiontracker/{caseId} ListBy",
            "GET caseattachment/attachmentsbycaseid/{caseId}/{imagesOnly} ListBy",
            "GET caseattachment/downloadfile/{id} Download",
            "POST caseattachment/uploadfile/{caseId} Upload",
            "GET casecategoryclassification/bycase/{caseId} ListBy",
            "PUT casecategoryclassification/clearpotentialrisk/{caseId} SaveBy PotentialRiskRiskMatrixImpactId=null",
            "PUT casecategoryclassification/{caseId} SaveBy",
            "GET casecomment/get-by-case/{caseId} ListBy",
            "POST caseuser/add Create",
            "POST caseuser/delete RemoveMatch",
            "GET caseuser/{caseId} ListBy",
            "GET category List hide=Deleted:includeDeleted",
            "PUT category/delete/{id} Set Deleted=true",
            "GET change/essentials List",
            "GET cometfactorperformancefactor/get-by-cf-pif/{investigationCometFactorId}/{performanceFactorId} GetBy",
            "GET cometlitenote/arerootmapsassignedtosubcategory/{investigationEventId}/{subCategoryCode} Exists",
            "GET cometlitenote/by-event-and-notepad-root-map-code/{investigationEventId}/{code} GetBy",
            "GET cometlitenote/by-event-and-notepad-root-map/{investigationEventId}/{notepadRootMapId} GetBy",
            "GET cometlitenote/by-investigation/{investigationEventId} ListBy",
            "DELETE cometlitenote/cascade-delete/{id} Delete",
            "GET document/assured List AssuredDocument=true",
            "GET document/downloadfile/{id} Download",
            "GET document/rootcause List AssuredDocument=false",
            "POST document/uploadfile Upload",
            "POST document/uploadthumbnail/{id} UploadOnto key=Thumbnail",
            "GET extensioninvestigation/available/{investigationId} List",
            "POST hoursworked/deleteWorkedHours RemoveMatch",
            "POST hoursworked/getHoursWorkedByLocationAndMonth ListMatch",
            "POST hoursworked/getLocationsWithCompleteHoursWorked ListMatch value=LocationId",
            "POST hoursworked/getTotalHoursWorkedByLocationAndMonth ListMatch",
            "POST hoursworked/workedhoursauditlogs Page store=auditlog",
            "POST integration/runs Page store=integrationrun",
            "POST integration/runs/fields Fields store=integrationrun",
            "POST integration/runs/{id}/repeat Get store=integrationrun",
            "GET investigation/archive/{id} Set Archived=true",
            "GET investigation/archived List Archived=true",
            "GET investigation/assign/{id}/{userId} Set UserId={userId}",
            "GET investigation/auditlog/{entityId} ListBy store=auditlog",
            "GET investigation/byaudit/{auditId} ListBy",
            "POST investigation/byfield/{id} ByField",
            "PUT investigation/close/{id} Set IsClosed=true",
            "GET investigation/closed List IsClosed=true",
            "POST investigation/CometLite Create",
            "POST investigation/dashboard Page",
            "POST investigation/dashboard/fields Fields",
            "GET investigation/dashboardreport List store=dashboardcategory",
            "GET investigation/document/type/{id} FileType",
            "GET investigation/document/{id} Download",
            "POST investigation/fromfinding/{auditId} Create",
            "GET investigation/incidenttypesforuser List store=incidenttype",
            "GET investigation/litereport/{id} Report",
            "GET investigation/open List IsClosed=false",
            "GET investigation/report/{id} Report",
            "GET investigation/restore/{id} Set Archived=false IsDeleted=false",
            "GET investigation/summaryreport/{id} Report",
            "POST investigation/unassigned Page UserId=null",
            "POST investigation/unassigned/fields Fields UserId=null",
            "POST investigation/uploadfile/{id} UploadOnto key=InvestigationFileId",
            "POST investigationaction/dashboard Page",
            "POST investigationaction/dashboard/fields Fields",
            "DELETE investigationaction/deletefromrootcause/{id} Delete",
            "GET investigationaction/getactionlookupforrootcase/{investigationId}/{rootCause} ListBy",
            "GET investigationaction/getbyinvestigation/{investigationId} ListBy",
            "GET investigationaction/getbyinvestigationtracker/{investigationId} ListBy",
            "GET investigationaction/getbyrootcauseid/{investigationRootCauseId} ListBy",
            "POST investigationaction/links Create",
            "POST investigationbarrier/create-barrier Create store=barrier",
            "DELETE investigationbarrier/delete-barrier/{id} Delete store=barrier",
            "GET investigationbarrier/get-barriers List store=barrier",
            "GET investigationbarrier/get-display-barriers List store=barrier",
            "GET investigationbarrier/get-investigation-barriers List",
            "GET investigationbarrier/getbyinvestigation/{investigationId} ListBy",
            "GET investigationbarrier/IsInvestigationBarrierAssigned/{id} Referenced",
            "PUT investigationbarrier/update-barrier/{id} Update store=barrier",
            "GET investigationchange/essentials/{investigationId} ListBy",
            "GET investigationchange/getbyinvestigation/{investigationId} ListBy",
            "GET investigationchange/isinvestigationchangeassigned/{id} Referenced",
            "PUT investigationchange/update-description/{id} Set",
            "GET investigationcometfactor/byinvestigation/{investigationId} ListBy",
            "GET investigationcometfactor/nav-model-by-id/{id} Get",
            "POST investigationcometfactor/togglethirdpartyoptout/{id} Set ThirdPartyOptOut=!",
            "POST investigationcometfactor/updateorder/{id}/{increment} Set Number=+{increment}",
            "GET investigationcomment/get-by-investigation/{investigationId} ListBy",
            "GET investigationdocument/byinvestigation/{investigationId} ListBy",
            "GET investigationdocument/downloadfile/{id} Download",
            "GET investigationdocument/getdocuments/{investigationId} ListBy",
            "GET investigationdocument/getimages/{investigationId} ListBy",
            "POST investigationdocument/uploadfile/{investigationId} Upload",
            "GET investigationevent/byinvestigation/{investigationId} ListBy",
            "POST investigationevent/insert/{id}/{insertLeft} Create",
            "PUT investigationevent/order/{id} Set",
            "POST investigationeventbarrier Assign from=investigationevent item=investigationbarrier into=InvestigationBarriers",
            "PUT investigationeventbarrier Unassign from=investigationevent item=investigationbarrier into=InvestigationBarriers",
            "POST investigationeventchange Assign from=investigationevent item=investigationchange into=InvestigationChanges",
            "PUT investigationeventchange Unassign from=investigationevent item=investigationchange into=InvestigationChanges",
            "GET investigationeventdata/byevent/{investigationEventId} ListBy",
            "PUT investigationeventdata/order/{id} Set",
            "POST investigationeventdatabarrier Assign from=investigationeventdata item=investigationbarrier into=InvestigationBarriers",
            "PUT investigationeventdatabarrier Unassign from=investigationeventdata item=investigationbarrier into=InvestigationBarriers",
            "POST investigationeventdatachange Assign from=investigationeventdata item=investigationchange into=InvestigationChanges",
            "PUT investigationeventdatachange Unassign from=investigationeventdata item=investigationchange into=InvestigationChanges",
            "GET investigationeventdatalatentfactor/byevent/{investigationEventDataId} GetBy",
            "GET investigationeventlatentfactor/byevent/{investigationEventId} GetBy",
            "GET investigationhazard/getbyinvestigation/{investigationId} ListBy",
            "POST investigationhazard/updateinvestigationhazards/{investigationId} Replace item=HazardId",
            "GET investigationrootcause/categorised/{investigationCometFactorId} Grouped by=RootMap.Category sub=RootMap.SubCategory into=RootCauses",
            "GET investigationrootcause/cometfactor/{investigationCometFactorId} ListBy",
            "DELETE investigationrootcause/deletebycategory/{category}/{investigationCometFactorId} DeleteBy match=RootMap.Category",
            "DELETE investigationrootcause/deletebysubcategory/{subCategory}/{investigationCometFactorId} DeleteBy match=RootMap.SubCategory",
            "GET investigationrootcause/rootcause/{id} Get",
            "GET investigationrootcause/rootcause/{investigationCometFactorId}/{rootMapId} GetBy",
            "DELETE investigationrootcause/{investigationCometFactorId}/{rootMapId} DeleteBy",
            "GET investigationtarget/getbyinvestigation/{investigationId} ListBy",
            "POST investigationtarget/updateinvestigationtargets/{investigationId} Replace item=Target",
            "PUT investigationtask/complete/{id} Set Completed=true",
            "POST investigationtask/dashboard Page",
            "POST investigationtask/dashboard/fields Fields",
            "GET investigationtask/getbyinvestigation/{investigationId} ListBy",
            "GET investigationuser/byinvestigation/{investigationId} ListBy",
            "POST investigationuser/overwriteInvestigationUsers ReplaceDocs",
            "GET location List hide=IsArchived:includeArchived",
            "POST location/archivelocationtree/{id} Set IsArchived=true",
            "PUT location/changeparent/{id} Set",
            "POST location/deletelocationtree/{id} Remove",
            "GET location/locationsformodal/{assignedLocationId} List",
            "GET notepadrootmap/get-categories/{investigationOrAudit} Grouped by=CodeNavigationPosition",
            "GET notepadrootmap/getbynavpos/{codeNavigationPosition}/{investigationOrAudit} ListBy match=CodeNavigationPosition",
            "GET notepadrootmap/{investigationOrAudit} List",
            "POST pdfsetting/send-action-notifications Ok",
            "GET pdfsetting/settings GetOne store=systemsetting",
            "PUT pdfsetting/settings PutOne store=systemsetting",
            "POST pdfsetting/systemsettingsauditlogs Page store=auditlog",
            "POST pdfsetting/uploadreporttemplate/{reportType} Upload",
            "GET powerbi/report/{reportName} GetBy match=ReportName store=powerbireport",
            "GET powerbi/token GetOne store=powerbitoken",
            "POST questionset/fields Fields",
            "POST questionset/paged Page",
            "PUT questionset/{id}/status/{status} Set Status={status}",
            "GET riskmatrix GetOne",
            "GET riskmatrix/validate Exists",
            "PUT riskmatrix/{id} Update",
            "GET riskmatrixcategory/getAllCurrent List",
            "GET riskmatrixcategory/reorder/{id}/{order} Reorder",
            "GET riskmatriximpact/getAllCurrent List",
            "GET riskmatriximpact/reorder/{id}/{order} Reorder",
            "GET riskmatrixlikelihood/getAllCurrent List",
            "GET riskmatrixlikelihood/reorder/{id}/{order} Reorder",
            "GET riskmatrixseverity/getAllCurrent List",
            "GET riskmatrixseverity/reorder/{id}/{order} Reorder",
            "POST role/deleteroles RemoveMany",
            "GET rootmap/getall/{investigationId} List",
            "GET rootmap/newCategorised/{investigationId} Grouped by=Category sub=SubCategory into=RootMaps",
            "GET score/byset/{scoringSetId} ListBy",
            "PUT score/order UpdateBody",
            "POST score/{scoringSetId} Create",
            "GET sidchartconstraint/byinvestigation/{investigationId} ListBy",
            "GET sidchartnode/byinvestigation/{investigationId} ListBy",
            "GET SuggestedAction/GetByRootCause/{investigationId}/{rootCause} List",
            "POST userlog List",
            "GET userlog/user/{userId} ListBy",
            "PUT auditreview/approval-comment Comment", "PUT investigationreview/approval-comment Comment", "PUT casereview/approval-comment Comment",
            "PUT auditreview/review-comment Comment", "PUT investigationreview/review-comment Comment", "PUT casereview/review-comment Comment",
            "PUT auditreview/comment Comment", "PUT investigationreview/comment Comment", "PUT casereview/comment Comment",
            "GET auditreview/byentity/{entityId} ListBy", "GET investigationreview/byentity/{entityId} ListBy", "GET casereview/byentity/{entityId} ListBy",
            "GET auditreview/finished/{id} Flag key=Closed", "GET investigationreview/finished/{id} Flag key=Closed", "GET casereview/finished/{id} Flag key=Closed",
        };

        /// <summary>
        /// All routes, the shorthands expanded.
        /// </summary>
        public static IEnumerable<Route> All()
        {
            foreach (var line in Crud)
            {
                var parts = line.Split(' ');
                foreach (var letter in parts[1])
                {
                    yield return letter switch
                    {
                        'L' => Route.Parse($"GET {parts[0]} List"),
                        'G' => Route.Parse($"GET {parts[0]}/{{id:guid}} Get"),
                        'C' => Route.Parse($"POST {parts[0]} Create"),
                        'U' => Route.Parse($"PUT {parts[0]}/{{id:guid}} Update"),
                        'D' => Route.Parse($"DELETE {parts[0]}/{{id:guid}} Delete"),
                        _ => Route.Parse($"DELETE {parts[0]}/{{id:guid}} DeleteUnused"),
                    };
                }
            }

            foreach (var line in Routes)
            {
                yield return Route.Parse(line);
            }
        }
    }

    public record Route(string Verb, string Template, string Kind, string Store, Dictionary<string, string> Args)
    {
        public static Route Parse(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var args = parts.Skip(3).Select(a => a.Split('=', 2)).ToDictionary(a => a[0], a => a[1], StringComparer.OrdinalIgnoreCase);
            var store = args.Remove("store", out var named) ? named : parts[1].Split('/')[0].ToLowerInvariant();
            return new Route(parts[0], parts[1], parts[2], store, args);
        }

        private static readonly string[] Options = { "then", "key", "from", "via", "match", "item", "value", "by", "sub", "into", "hide" };

        public string Arg(string name) => this.Args.GetValueOrDefault(name);

        /// <summary>
        /// The "Property=value" pairs of the line: fixed filters for reads, values to set for Set.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Values => this.Args.Where(a => !Options.Contains(a.Key, StringComparer.OrdinalIgnoreCase));
    }
}
