// Stand-in for the COMET REST API server: the table of routes the client builds and the generic handlers behind them.
namespace CometApi
{
    /// <summary>
    /// One line a route: "VERB template Kind [key=value ...]". The resource (store) is the first path
    /// segment unless "store=" names another. Route values named like a property ending in "Id" select
    /// the records of that parent; "match=" names the property the other route values select by. The lines of
    /// <see cref="Crud"/> are shorthands: L list, G read by id, C create, U update, D delete,
    /// X delete refused while another record still uses the id.
    /// </summary>
    public static class RouteTable
    {
        public static readonly string[] Crud =
        {
            "audit LU", "auditfunction LGCUD", "auditreferencefile LGCUD", "auditsection LGCU",
            "auditsectionquestion LGCUD", "auditsectionquestionattachment LGCD", "auditsectionquestionfinding LGD",
            "auditsectionquestionfindingdocument LGCD", "auditteammember LGUD", "audittemplate U",
            "audittemplatesection LGCUD", "audittemplatesectionquestion LCUD", "audittemplatesectionquestiondocument LGCUD",
            "audittype LGCUD", "auditvendor LGCUD", "caseattachment UD", "casecomment LG",
            "category GCUX", "change LGCUD", "cometfactorperformancefactor D", "cometlitenote GD", "companyinfo LGCU",
            "hoursworked CU", "investigation LD", "investigationaction D", "investigationbarrier GCUD",
            "investigationchange GCUD", "investigationcometfactor LGC", "investigationcomment LGU",
            "investigationdocument LGUD", "investigationevent LG", "investigationeventdata LGD",
            "investigationeventdatalatentfactor LGCUD", "investigationeventlatentfactor LGCUD", "investigationhazard CD",
            "investigationrootcause CUD", "investigationtask UD", "investigationtimelog C", "investigationuser LGCUD",
            "investigationuserrole LGCUD", "location GCU", "pdfsetting L", "performancefactor L", "questionset GD",
            "releasenote L", "riskmatrixcategory LGD", "riskmatriximpact LGD", "riskmatrixlikelihood LGD",
            "riskmatrixscore LGCD", "riskmatrixseverity LGD", "role LD", "score LGUD", "scoringset UD",
            "sidchartconstraint CD", "sidchartnode GCUD", "tag LGCUX", "userlog LG",
            "auditreview GD", "investigationreview GD", "casereview GD", "consequence LGCUD", "document LGUD", "extension L",
            "glossaryterm LGCUD", "group LGCUD", "hazard LGD", "user LGD",
            "actionentity LG", "actionattachment D",
            "dataset LGCUD", "datasetvalue CUD",
            "auditcriteria LGCUD", "auditfindingtype LGCUD",
            "auditattachment UD",
        };

        /// <summary>
        /// Resources whose records name their own id otherwise than after the resource.
        /// </summary>
        public static readonly Dictionary<string, string> Ids = new(StringComparer.OrdinalIgnoreCase)
        {
            ["ramauditlog"] = "ramAdminAuditLogId",
            ["auditreview"] = "reviewId", ["investigationreview"] = "reviewId", ["casereview"] = "reviewId",
            // Integration runs carry the server's number as integrationRunId; the store keys them apart.
            ["integrationrun"] = "integrationRunKey",
        };

        // A case's snapshot of the risk matrix: the matrix, its axes, categories, impacts and scores.
        private const string RiskMatrixSnapshot = "with=@riskmatrix:riskMatrix,riskmatriximpact:riskMatrixImpacts,riskmatrixlikelihood:riskMatrixLikelihoods,riskmatrixseverity:riskMatrixSeverities,riskmatrixscore:riskMatrixScores,riskmatrixcategory:riskMatrixCategories";

        // A question set as its lists show it: its categories' names and its number of questions.
        private const string QuestionSetCategoriesAndCount = "names=categoryIds:category:name:categories count=questions:questionCount";

        // An impact as its list shows it: with its category's and severity's names.
        private const string ImpactNames = "with=@riskmatrixcategory:riskMatrixCategoryName:name,@riskmatrixseverity:riskMatrixSeverityName:name";

        // What the client sets of a role: its name and permissions.
        private const string RoleFields = "only=roleName,investigatePermission,assuredPermission,actionTrackerPermission,incidentManagementPermission,expertExtensionPermission";

        // A user's roles, role names and locations, from the ids the client sends.
        private const string UserHeld = "held=RoleIds:role:UserRoles:RoleDescription=RoleName,LocationIds:location:UserLocations";

        public static readonly string[] Routes =
        {
            // An update to an action is dated and signed by the signed-in user, as the action's log lists it.
            "POST actionauditlog Create stamp=created author=userId:createdBy",
            // An action of an investigation, audit or case gets its Action Tracker record, and is read with it; the trackers and
            // dashboards list those records.
            "POST assuredaction Create derive=auditId:auditsectionquestionfinding>auditsectionquestion>auditsection action=name",
            "DELETE assuredaction/{id} Delete",
            "GET assuredaction/audit/{auditId}/tracker ListBy store=actionentity",
            "GET assuredaction/dashboard List store=actionentity AuditId=!null",
            "GET assuredaction/finding/{findingId} ListBy with=@actionentity:actionEntity",
            "GET actionattachment/byaction/{actionEntityId} ListBy",
            "GET actionattachment/downloadfile/{id} Download",
            "POST actionattachment/uploadfile/{actionEntityId} Upload",
            // An action made with Create Action is dated.
            "POST actionentity Create stamp=created",
            "PUT actionentity/{id}/reopen Set Status=OPE",
            // An update sets the fields of the action itself, not what it belongs to.
            "PUT actionentity/{id:guid} Set done=completionDate only=ActionUpdateModel",
            "GET actionauditlog/action/{entityId} ListBy",
            "POST audit Recurring copy=audittemplate>audittemplatesection:auditsection>audittemplatesectionquestion:auditsectionquestion last=taskId",
            "GET audit/archive/{id} Set Archived=!",
            "GET audit/{id:guid} AuditRead with=auditsection:auditSections>auditsectionquestion:auditSectionQuestions>auditsectionquestionfinding:auditSectionQuestionFindings>+auditfindingnote:auditFindingNotes>@score:scoreName:name>@score:scoreColour:colour>assuredaction:assuredActions>@actionentity:actionEntity,auditreview:reviewAndApprovals:entityId:review",
            "GET audit/archived AuditRead Archived=true with=auditsection:auditSections>auditsectionquestion:auditSectionQuestions",
            "GET audit/auditlog/{entityId} ListBy store=auditlog",
            "GET audit/by-finding/{auditSectionQuestionFindingId} GetBy",
            "POST audit/byfield/{id} ByField",
            "GET audit/dashboard AuditRead Archived=false IsDeleted=false with=auditsection:auditSections>auditsectionquestion:auditSectionQuestions",
            "GET audit/deleted AuditRead IsDeleted=true with=auditsection:auditSections>auditsectionquestion:auditSectionQuestions",
            "GET audit/forinvestigation/{id} AuditRead with=auditsection:auditSections>auditsectionquestion:auditSectionQuestions>auditsectionquestionfinding:auditSectionQuestionFindings>+auditfindingnote:auditFindingNotes>@score:scoreName:name>@score:scoreColour:colour>assuredaction:assuredActions>@actionentity:actionEntity",
            "GET audit/gantt AuditRead Archived=false IsDeleted=false",
            "GET audit/isparent/{parentId} Exists",
            "GET audit/parentcandelete/{id} ChildrenNotStarted",
            // A parent audit may be deleted while none of its child audits has started; the planned ones go with it.
            "DELETE audit/{id:guid} Remove tree=parentId",
            "GET audit/report/tor/{id} Report",
            "GET audit/report/{id} Report",
            "GET audit/reset/{id} Get",
            // A delete of an audit is undone by another; the audit is answered as its read answers it (the toolbar offers the restore).
            "GET audit/toggledeleted/{id} Set IsDeleted=! then=read",
            // An audit's own attachments, listed as images or as the other files; a file or link is dated and signed by its maker.
            "POST auditattachment Create stamp=created author=createdBy",
            "GET auditattachment/attachmentsbyauditid/{auditId}/{imagesOnly} ListBy images=imagesOnly",
            "GET auditattachment/downloadfile/{id} Download",
            "POST auditattachment/uploadfile/{auditId} Upload author=createdBy",
            "POST auditreferencefile/addlink Create stamp=created",
            "GET auditreferencefile/byaudit/{auditId} ListBy via=audit:AuditTemplateId",
            "GET auditreferencefile/bytemplate/{auditTemplateId} ListBy",
            "GET auditreferencefile/downloadfile/{id} Download",
            "DELETE auditreferencefile/link/{id} Delete",
            "POST auditreferencefile/uploadfile/{auditTemplateId} Upload",
            "GET auditcriteria/audit/{auditId} ListBy store=auditcriteriaselection",
            "POST auditcriteria/audit/{auditId} Replace item=AuditCriteriaId store=auditcriteriaselection",
            "PUT auditcriteria/audit/{auditId} Replace item=AuditCriteriaId store=auditcriteriaselection then=sent",
            "POST auditfindingnote Create",
            "PUT auditfindingnote/{id} Update",
            "DELETE auditfindingnote/{id} Delete",
            "GET auditfindingnote/finding/{findingId} ListBy",
            "GET auditfindingnote/finding/{findingId}/code/{code} GetBy match=Code",
            "GET auditsection/sections/{auditId} ListBy",
            "POST auditsectionquestion/order Bulk",
            "GET auditsectionquestion/section/{auditSectionId} ListBy",
            "GET auditsectionquestion/validate/{id} Exists",
            "GET auditsectionquestionattachment/attachmentsbyauditid/{auditId}/{imagesOnly} ListBy images=imagesOnly",
            "GET auditsectionquestionattachment/byquestion/{auditSectionQuestionId} ListBy",
            "GET auditsectionquestionattachment/downloadfile/{id} Download",
            "POST auditsectionquestionattachment/uploadfile/{auditSectionQuestionId} Upload derive=auditId:auditsectionquestion>auditsection author=createdBy",
            // An update (marked featured, its note) keeps the audit id its upload was given: the client's model has none.
            "PUT auditsectionquestionattachment/{id:guid} Set keep=auditId",
            // A new finding is dated (its question lists its findings by that date); an update takes the update model's fields, so keeps it.
            "POST auditsectionquestionfinding Create stamp=created",
            "PUT auditsectionquestionfinding/{id:guid} Set only=AuditSectionQuestionFindingUpdateModel",
            // The finding's details as the texts its tab shows, from its audit, type, score and question.
            "GET auditsectionquestionfinding/findingdetails/{id} FindingDetails",
            "GET auditsectionquestionfinding/removefinding/{id} Remove",
            "GET auditsectionquestionfindingdocument/attachmentsbyauditid/{auditId}/{imagesOnly} ListBy images=imagesOnly",
            "GET auditsectionquestionfindingdocument/byfinding/{auditSectionQuestionFindingId} ListBy",
            "GET auditsectionquestionfindingdocument/downloadfile/{id} Download",
            "POST auditsectionquestionfindingdocument/uploadfile/{auditSectionQuestionFindingId} Upload derive=auditId:auditsectionquestionfinding>auditsectionquestion>auditsection author=createdBy",
            "PUT auditsectionquestionfindingdocument/{id:guid} Set keep=auditId",
            "GET auditteammember/auditteammember/{auditId} ListBy",
            "POST auditteammember/updateteam/{auditId} Replace item=UserId",
            "POST auditteammember/{auditId} Replace item=UserId",
            "POST audittemplate Create stamp=created author=userId:userName",
            "GET audittemplate/archive/{id} Set Archived=! then=former",
            "GET audittemplate/archived List Archived=true",
            "POST audittemplate/check NameTaken",
            "POST audittemplate/clone Clone stamp=created author=userId:userName copy=audittemplate>audittemplatesection:audittemplatesection>audittemplatesectionquestion:audittemplatesectionquestion",
            "GET audittemplate/inuse/{id} InUse from=audit Archived=false",
            "GET audittemplate/questions List",
            "GET audittemplate/unarchived List Archived=false",
            "DELETE audittemplate/{id} DeleteUnused from=audit then=list Archived=false",
            "GET audittemplate/{id:guid} Compose with=audittemplatesection:auditTemplateSections>audittemplatesectionquestion:auditTemplateSectionQuestions>audittemplatesectionquestiondocument:auditTemplateSectionQuestionDocuments,auditreferencefile:auditReferenceFiles",
            "POST audittemplatesection/order Bulk",
            "POST audittemplatesectionquestion/order Bulk",
            "GET audittemplatesectionquestion/{id:guid} Compose with=audittemplatesectionquestiondocument:auditTemplateSectionQuestionDocuments",
            "POST audittemplatesectionquestiondocument/addlink Create stamp=created",
            "GET audittemplatesectionquestiondocument/byquestion/{auditTemplateSectionQuestionId} ListBy",
            "GET audittemplatesectionquestiondocument/byquestion/{auditTemplateSectionQuestionId}/count Count",
            "GET audittemplatesectionquestiondocument/downloadfile/{id} Download",
            "DELETE audittemplatesectionquestiondocument/link/{id} Delete",
            "POST audittemplatesectionquestiondocument/uploadfile/{auditTemplateSectionQuestionId} Upload",
            "GET audittype/get-all-for-dashboard List",
            "GET audittype/get-for-dashboard/{id} Get",
            "GET case/additional-details/{id} Get store=additionaldetails",
            // A new case is dated, reported by the signed-in user and numbered next (the code names no format for a case number, so it is
            // the plain number), and keeps the risk matrix as it stands: its rating reads it, and a later change of the matrix is an update.
            // It gets its additional details.
            $"POST case Create stamp=createdOnDateTime author=userId:userName last=caseNumberString:text IsArchived=false IsDeleted=false {RiskMatrixSnapshot} rule=AdditionalDetails",
            // An update sends the case's fields; its number, rating, snapshot and reporter are the server's to keep. The patch of its
            // additional details is applied.
            "PUT case/{id:guid} Set keep=userId,userName rule=PatchedAdditionalDetails",
            // A delete is undone by another: the case is marked deleted, or no longer.
            "DELETE case/{id:guid} Set IsDeleted=!",
            "GET case/{id:guid} Compose with=casereview:caseReviews:entityId:review,@location:locationName:name",
            "GET case/archive/{id} Set IsArchived=!",
            "POST case/auditlog/{entityId} Page store=auditlog",
            "POST case/byfield/{id} ByField",
            "GET case/cases List with=@location:locationName:name",
            "POST case/fields Fields with=@location:locationName:name row=CaseModel",
            "POST case/paged Page with=@location:locationName:name row=CaseModel",
            "GET case/ramauditlog Latest by=created store=ramauditlog",
            "GET case/report/{id} Report",
            $"GET case/risk-matrix-update Snapshot {RiskMatrixSnapshot}",
            $"GET case/risk-matrix/{{id}} Snapshot {RiskMatrixSnapshot}",
            "PUT case/{id}/ramsnapshot Set",
            "PUT case/{id}/riskrating RiskRating",
            "POST caseaction Create action=name",
            "POST caseaction/caseactions Page store=actionentity CaseId=!null",
            "POST caseaction/caseactions/fields Fields store=actionentity CaseId=!null",
            "GET caseaction/getbycaseactiontracker/{caseId} ListBy store=actionentity",
            // A case's attachments as the audit's: a link added is dated and signed by its maker, as a file uploaded is signed.
            "POST caseattachment Create stamp=created author=createdBy",
            "GET caseattachment/attachmentsbycaseid/{caseId}/{imagesOnly} ListBy images=imagesOnly",
            "GET caseattachment/downloadfile/{id} Download",
            "POST caseattachment/uploadfile/{caseId} Upload author=createdBy",
            "GET casecategoryclassification/bycase/{caseId} ListBy",
            // A case's classification of a category takes each choice sent onto those before it; only the clear route clears the potential risk,
            // and with it the likelihood and the rating (the score location) chosen with it.
            "PUT casecategoryclassification/clearpotentialrisk/{caseId} SaveBy by=RiskMatrixCategoryId PotentialRiskRiskMatrixImpactId=null RiskMatrixLikelihoodId=null RiskMatrixScoreLocation=null",
            "PUT casecategoryclassification/{caseId} SaveBy by=RiskMatrixCategoryId",
            "GET casecomment/get-by-case/{caseId} ListBy",
            // A chat message is dated and signed by its writer.
            "POST casecomment Create stamp=created author=createdBy",
            "POST caseuser/add Create",
            "POST caseuser/delete RemoveMatch",
            "GET caseuser/{caseId} ListBy with=@user:user",
            "GET category List hide=Deleted:includeDeleted",
            "PUT category/delete/{id} Set Deleted=true",
            "GET change/essentials List",
            // A performance factor chosen for a comet factor keeps the factor it names; a change of its level keeps the rest.
            "POST cometfactorperformancefactor Create rule=ChosenPerformanceFactor",
            "PUT cometfactorperformancefactor/{id:guid} Set only=CometFactorPerformanceFactorUpdateModel",
            "GET cometfactorperformancefactor/get-by-cf-pif/{investigationCometFactorId}/{performanceFactorId} GetBy",
            "GET cometlitenote/arerootmapsassignedtosubcategory/{investigationEventId}/{subCategoryCode} Exists",
            // A note keeps the code of its notepad entry, by which the notepad's rows find their notes; an update keeps it.
            "POST cometlitenote Create derive=code:notepadrootmap",
            "PUT cometlitenote/{id:guid} Set",
            "GET cometlitenote/by-event-and-notepad-root-map-code/{investigationEventId}/{code} GetBy match=Code",
            "GET cometlitenote/by-event-and-notepad-root-map/{investigationEventId}/{notepadRootMapId} GetBy",
            "GET cometlitenote/by-investigation/{investigationEventId} ListBy",
            "DELETE cometlitenote/cascade-delete/{id} Delete",
            "GET document/assured List AssuredDocument=true",
            "GET document/downloadfile/{id} Download",
            "GET document/rootcause List AssuredDocument=false",
            "POST document/uploadfile Upload",
            "POST document/uploadthumbnail/{id} UploadOnto key=Thumbnail",
            // The guidance questions and witness interview notes of an extension investigation, each answer ticked as considered or not.
            "GET extensioncategoryquestion/considerations/{extensionInvestigationId} Considerations store=extensioncategoryquestionanswer",
            "GET extensioncategoryquestion/infoitemconsiderations/{extensionInvestigationId} ListBy store=extensioninfoitemnote with=@extensioninfoitem:extensionInfoItem",
            "PUT extensioncategoryquestion/{id}/toggleconsidered Set Considered=! store=extensioncategoryquestionanswer",
            "GET extensioninvestigation/available/{investigationId} List",
            "POST hazard Create join=Type:IncidentTypes",
            "PUT hazard/{id:guid} Update join=Type:IncidentTypes",
            // Hours worked are kept per location, affected party and month (their date): a delete takes the month's, the month's
            // table reads the location's (the month before's shown beside), the chart its monthly totals.
            "POST hoursworked/deleteWorkedHours RemoveMatch as=month:date",
            "POST hoursworked/getHoursWorkedByLocationAndMonth ListMatch",
            "POST hoursworked/getLocationsWithCompleteHoursWorked Complete as=month:date value=locationId of=affectedparty flag=fteReportable",
            "POST hoursworked/getTotalHoursWorkedByLocationAndMonth Totals as=month:date sum=hours:totalHoursWorked",
            "POST hoursworked/workedhoursauditlogs Page store=auditlog TableModified=hoursworked",
            "POST integration/runs Page store=integrationrun",
            "POST integration/runs/fields Fields store=integrationrun",
            "POST integration/runs/{integrationRunId}/repeat GetBy store=integrationrun",
            "GET investigation/{id:guid} Compose with=investigationevent:investigationEvents>+cometlitenote:cometLiteNotes>+investigationtask:investigationTasks>investigationeventdata:investigationEventDatas>investigationtask:investigationTasks,investigationuser:investigationUsers,investigationcometfactor:investigationCometFactors>+cometfactorperformancefactor:cometFactorPerformanceFactors>investigationrootcause:investigationRootCauses>@rootmap:rootMap>investigationaction:investigationActions>@actionentity:actionEntity,investigationbarrier:investigationBarriers,investigationchange:investigationChanges,investigationdocument:investigationDocuments,investigationtask:investigationTasks,auditsectionquestionfinding:findings>+auditsectionquestionfindingdocument:auditSectionQuestionFindingDocuments>+auditfindingnote:auditFindingNotes>@auditsectionquestion:questionName:name>@auditsectionquestion:questionDescription:question>@auditsectionquestion:questionEvidence:evidence>@score:scoreName:name>@score:scoreColour:colour>assuredaction:assuredActions>@actionentity:actionEntity,investigationreview:investigationReviews:entityId:review,@extensioninvestigation:extensionInvestigationName:name>@extensioninvestigation:extensionId:extensionId>@extension:extensionName:name",
            "GET investigation/archive/{id} Set Archived=!",
            "GET investigation/archived List Archived=true",
            "GET investigation/assign/{id}/{userId} Set UserId={userId}",
            "GET investigation/auditlog/{entityId} ListBy store=auditlog",
            "GET investigation/byaudit/{auditId} ListBy with=auditsectionquestionfinding:findings>+auditfindingnote:auditFindingNotes>@score:scoreName:name>@score:scoreColour:colour>assuredaction:assuredActions>@actionentity:actionEntity",
            "POST investigation/byfield/{id} ByField value=json",
            "PUT investigation/close/{id} Set Status=CLS only=InvestigationUpdateModel",
            "GET investigation/closed List Status=CLS",
            // A new investigation is open, dated; its lead is the one the dialog picked. One made from a case is the case's.
            "POST investigation Create investigationReviews=[] Status=ACT stamp=created,modified only=InvestigationUpdateModel one=Format=C60:investigationevent rule=InvestigatedCase",
            // An update takes the fields of the investigation's update model; the others (its audit, reviews, what reads derive) are the server's.
            "PUT investigation/{id:guid} Set only=InvestigationUpdateModel",
            "POST investigation/CometLite Create Status=ACT stamp=created,modified only=InvestigationCometLiteUpdateModel",
            // The dashboard's rows (here and its unassigned ones) as it shows them (InvestigationTableRowModel), filtered, searched and
            // sorted so; its chart counts per status the investigations of its active table.
            "POST investigation/dashboard Page with=@location:location,@user:user row=InvestigationTableRowModel",
            "POST investigation/dashboard/fields Fields with=@location:location,@user:user row=InvestigationTableRowModel",
            "GET investigation/dashboardreport Tally by=Status Archived=false IsDeleted=false",
            "GET investigation/document/type/{id} FileType",
            "GET investigation/document/{id} Download",
            // Findings sent for analysis make a draft COMET Lite investigation of the audit (as the investigation dialog forces one from
            // an audit, of the SID type it gives a new one), led by its maker until its dialog is saved.
            "POST investigation/fromfinding/{auditId} Create Format=C60 SIDType=GRD Status=DRA stamp=created,modified author=userId link=auditsectionquestionfinding one=Format=C60:investigationevent",
            "GET investigation/incidenttypesforuser IncidentTypes",
            "GET investigation/litereport/{id} Report",
            "GET investigation/open List Status=!CLS",
            "GET investigation/report/{id} Report",
            "GET investigation/restore/{id} Set Archived=false IsDeleted=false",
            "GET investigation/summaryreport/{id} Report",
            "POST investigation/unassigned Page UserId=null with=@location:location row=InvestigationTableRowModel",
            "POST investigation/unassigned/fields Fields UserId=null with=@location:location row=InvestigationTableRowModel",
            "POST investigation/uploadfile/{id} UploadOnto key=InvestigationFileId",
            "POST investigationaction Create action=action",
            "GET investigationaction/{id:guid} Compose with=@actionentity:actionEntity",
            "PUT investigationaction/{id:guid} Set action=action",
            "POST investigationaction/dashboard Page store=actionentity InvestigationId=!null",
            "POST investigationaction/dashboard/fields Fields store=actionentity InvestigationId=!null",
            "DELETE investigationaction/deletefromrootcause/{id} Delete",
            "GET investigationaction/getactionlookupforrootcase/{investigationId}/{rootCause} ListBy store=actionentity",
            "GET investigationaction/getbyinvestigation/{investigationId} ListBy with=@actionentity:actionEntity",
            "GET investigationaction/getbyinvestigationtracker/{investigationId} ListBy store=actionentity",
            "GET investigationaction/getbyrootcauseid/{investigationRootCauseId} ListBy with=@actionentity:actionEntity",
            // An action linked to another root cause is the action of that root cause's investigation.
            "POST investigationaction/links Create derive=investigationId:investigationrootcause>investigationcometfactor action=action",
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
            // Each comet factor is answered with the event, or event data, it was raised on, as the comet factors page draws its tile,
            // in the order of their numbers.
            "GET investigationcometfactor/byinvestigation/{investigationId} ListBy with=investigationrootcause:investigationRootCauses>@rootmap:rootMap>investigationaction:investigationActions>@actionentity:actionEntity,@investigationevent:event,@investigationeventdata:eventData,cometfactorperformancefactor:cometFactorPerformanceFactors sort=number",
            // An update takes the factor's own fields; the event it was raised on, and what reads put in, are the server's.
            "PUT investigationcometfactor/{id:guid} Set only=InvestigationCometFactorUpdateModel",
            "GET investigationcometfactor/nav-model-by-id/{id} Compose with=investigationrootcause:investigationRootCauses>@rootmap:rootMap>investigationaction:investigationActions>@actionentity:actionEntity,cometfactorperformancefactor:cometFactorPerformanceFactors",
            "POST investigationcometfactor/togglethirdpartyoptout/{id} Set ThirdPartyOptOutJustification={body}",
            // "Up" or "Down": the factor trades numbers with its investigation's factor just before or just after it.
            "POST investigationcometfactor/updateorder/{id}/{increment} Swap by=number of=investigationId",
            "GET investigationcomment/get-by-investigation/{investigationId} ListBy",
            // A chat message is dated and signed by its writer, as a case's is.
            "POST investigationcomment Create stamp=created author=createdBy",
            // An investigation's attachments as the audit's: a link added is dated and signed by its maker, as a file uploaded is signed.
            "POST investigationdocument Create stamp=created author=createdBy",
            "GET investigationdocument/byinvestigation/{investigationId} ListBy",
            "GET investigationdocument/downloadfile/{id} Download",
            "GET investigationdocument/getdocuments/{investigationId} ListBy images=false",
            "GET investigationdocument/getimages/{investigationId} ListBy images=true",
            "POST investigationdocument/uploadfile/{investigationId} Upload author=createdBy",
            "GET investigationevent/byinvestigation/{investigationId} ListBy",
            "DELETE investigationevent/{id:guid} Delete with=investigationeventdata",
            "PUT investigationevent/{id:guid} Update owns=IsCometFactor:investigationcometfactor:investigationId:description,isHumanFactor",
            // A new event or supporting data is dated and signed by its maker, as its editor requires.
            "POST investigationevent Create investigationEventDatas=[] investigationTasks=[] investigationDocuments=[] investigationBarriers=[] investigationChanges=[] stamp=created,modified author=createdBy:modifiedBy",
            "POST investigationevent/insert/{id}/{insertLeft} Create investigationEventDatas=[] investigationTasks=[] investigationDocuments=[] investigationBarriers=[] investigationChanges=[] stamp=created,modified author=createdBy:modifiedBy",
            "PUT investigationevent/order/{id} Set",
            "POST investigationeventbarrier Assign from=investigationevent item=investigationbarrier into=InvestigationBarriers",
            "PUT investigationeventbarrier Unassign from=investigationevent item=investigationbarrier into=InvestigationBarriers",
            "POST investigationeventchange Assign from=investigationevent item=investigationchange into=InvestigationChanges",
            "PUT investigationeventchange Unassign from=investigationevent item=investigationchange into=InvestigationChanges",
            // Event data raised as a comet factor owns one as an event does, of its event's investigation.
            "PUT investigationeventdata/{id:guid} Update derive=investigationId:investigationevent owns=IsCometFactor:investigationcometfactor:investigationId:description,isHumanFactor",
            "POST investigationeventdata Create investigationTasks=[] investigationDocuments=[] investigationBarriers=[] investigationChanges=[] stamp=created,modified author=createdBy:modifiedBy",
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
            "GET investigationrootcause/categorised/{investigationCometFactorId} Grouped by=RootMap.Category sub=RootMap.SubCategory into=RootCauses with=@rootmap:rootMap",
            "GET investigationrootcause/cometfactor/{investigationCometFactorId} ListBy with=@rootmap:rootMap",
            "DELETE investigationrootcause/deletebycategory/{category}/{investigationCometFactorId} DeleteBy match=RootMap.Category with=@rootmap:rootMap",
            "DELETE investigationrootcause/deletebysubcategory/{subCategory}/{investigationCometFactorId} DeleteBy match=RootMap.SubCategory with=@rootmap:rootMap",
            "GET investigationrootcause/rootcause/{id} Compose with=@rootmap:rootMap",
            "GET investigationrootcause/rootcause/{investigationCometFactorId}/{rootMapId} GetBy",
            "DELETE investigationrootcause/{investigationCometFactorId}/{rootMapId} DeleteBy",
            "GET investigationtarget/getbyinvestigation/{investigationId} ListBy",
            "POST investigationtarget/updateinvestigationtargets/{investigationId} Replace item=Target",
            // A new task keeps its assignee's name; one completed, the name of who completed it. The dashboard's rows name their investigation.
            "POST investigationtask Create rule=AssignedTo",
            "PUT investigationtask/complete/{id} Set Completed=true author=completedBy",
            "POST investigationtask/dashboard Page with=@investigation:investigationName:name",
            "POST investigationtask/dashboard/fields Fields with=@investigation:investigationName:name",
            "GET investigationtask/getbyinvestigation/{investigationId} ListBy",
            "GET investigationtimelog/{investigationId} GetBy",
            "PUT investigationtimelog/{investigationId} SaveBy",
            "GET investigationuser/byinvestigation/{investigationId} ListBy with=@user:user",
            "POST investigationuser/overwriteInvestigationUsers ReplaceDocs",
            "GET location List hide=IsArchived:includeArchived",
            "POST location/archivelocationtree/{id} Set IsArchived=! tree=parentLocationId",
            "PUT location/changeparent/{id} Set only=parentLocationId",
            "POST location/deletelocationtree/{id} Remove tree=parentLocationId",
            "GET affectedparty List",
            "GET affectedparty/ftereportable List FteReportable=true",
            "GET location/locationsformodal/{assignedLocationId} List",
            "GET notepadrootmap/get-categories/{investigationOrAudit} Grouped by=CodeNavigationPosition",
            "GET notepadrootmap/getbynavpos/{codeNavigationPosition}/{investigationOrAudit} ListBy match=CodeNavigationPosition",
            "GET notepadrootmap/{investigationOrAudit} List",
            "POST pdfsetting/send-action-notifications Ok",
            "GET pdfsetting/settings GetOne store=systemsetting",
            "PUT pdfsetting/settings PutOne store=systemsetting",
            "POST pdfsetting/systemsettingsauditlogs Page store=auditlog TableModified=systemsetting",
            "POST pdfsetting/uploadreporttemplate/{reportType} UploadOnto match=reportType key=pdfSettingFileId hasValue=true",
            "GET powerbi/report/{reportName} GetBy match=ReportName store=powerbireport",
            // Power BI is an outside service: a report's token gives it an embed address on the stand-in, whose page names it.
            "GET powerbi/token EmbedToken store=powerbireport",
            "GET powerbi/embed EmbedPage store=powerbireport",
            // A set for every report or event type is stored with no types, as the Question Sets list reads it.
            "POST questionset UpdateBody QuestionSetReportTypes=[] QuestionSetIncidentTypes=[]",
            $"POST questionset/fields Fields {QuestionSetCategoriesAndCount}",
            $"POST questionset/paged Page {QuestionSetCategoriesAndCount}",
            "PUT questionset/{id}/status/{status} Set IsActive={status}",
            "GET riskmatrix GetOne",
            // The RAM is complete (a case can be made) while every likelihood meets every severity at a score.
            "GET riskmatrix/validate Covers list=riskMatrixScoreLocations of=riskmatrixlikelihood,riskmatrixseverity key=riskmatrixscore",
            "PUT riskmatrix/{id} Update",
            // The axes, categories and impacts: a new one goes last; an edit sends only its own fields.
            "POST riskmatrixcategory Create last=order", "PUT riskmatrixcategory/{id:guid} Set",
            "GET riskmatrixcategory/getAllCurrent List sort=order",
            "GET riskmatrixcategory/reorder/{id}/{order} Reorder",
            "POST riskmatriximpact Create last=order", "PUT riskmatriximpact/{id:guid} Set",
            $"GET riskmatriximpact/getAllCurrent List sort=order {ImpactNames}",
            $"GET riskmatriximpact/reorder/{{id}}/{{order}} Reorder {ImpactNames}",
            "POST riskmatrixlikelihood Create last=order", "PUT riskmatrixlikelihood/{id:guid} Set",
            "GET riskmatrixlikelihood/getAllCurrent List sort=order",
            "GET riskmatrixlikelihood/reorder/{id}/{order} Reorder",
            "PUT riskmatrixscore/{id:guid} Set",
            "POST riskmatrixseverity Create last=order", "PUT riskmatrixseverity/{id:guid} Set",
            "GET riskmatrixseverity/getAllCurrent List sort=order",
            "GET riskmatrixseverity/reorder/{id}/{order} Reorder",
            // A role the client creates is the user's own, so editable; an update takes the name and permissions only.
            $"POST role Create IsEditable=true {RoleFields}",
            $"PUT role/{{id:guid}} Set {RoleFields}",
            "POST role/deleteroles RemoveMany",
            "GET rootmap/getall/{investigationId} List",
            // The library is the same for every investigation: the investigation's id in the address selects nothing.
            "GET rootmap/newCategorised/{investigation} Grouped by=Category sub=SubCategory into=RootMaps",
            "GET score/byset/{scoringSetId} ListBy",
            "PUT score/order Bulk then=ok",
            "POST scoringset Create stamp=created",
            "GET scoringset ComposeAll with=score:scores",
            "GET scoringset/{id:guid} Compose with=score:scores",
            "POST score/{scoringSetId} Create last=order",
            "GET sidchartconstraint/byinvestigation/{investigationId} ListBy",
            "GET sidchartnode/byinvestigation/{investigationId} ListBy",
            "GET SuggestedAction/GetByRootCause/{investigationId}/{rootCause} List",
            "POST userlog Daily by=Created",
            "GET userlog/user/{userId} ListBy",
            $"POST user Create {UserHeld}",
            $"PUT user/{{id:guid}} Update {UserHeld}",
            "GET user/notdeleted List Deleted=false",
            "GET user/case/{caseId} List Deleted=false",
            // The users an action may be given: those the team pickers of its investigation, audit or case offer (every user not deleted).
            "GET user/action/{actionEntityId} List Deleted=false",
            "POST user/filtered Permitted from=role key=RoleIds at=LocationIds",
            "GET user/investigationmodal/{locationId} List",
            "GET user/auditmodal/{locationId} List",
            "GET user/investigationteammodal/{locationId} List",
            "GET user/email/{emailAddress} GetBy match=emailAddress",
            "GET user/releasenotevalidation Current",
            "PUT auditreview/approval-comment Comment", "PUT investigationreview/approval-comment Comment", "PUT casereview/approval-comment Comment",
            "PUT auditreview/review-comment Comment", "PUT investigationreview/review-comment Comment", "PUT casereview/review-comment Comment",
            "PUT auditreview/comment Comment", "PUT investigationreview/comment Comment", "PUT casereview/comment Comment",
            "GET auditreview/byentity/{entityId} ListBy", "GET investigationreview/byentity/{entityId} ListBy", "GET casereview/byentity/{entityId} ListBy",
            "POST auditreview Review", "POST investigationreview Review", "POST casereview Review",
            "GET auditreview/finished/{id} Finished", "GET investigationreview/finished/{id} Finished", "GET casereview/finished/{id} Finished",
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

        private static readonly string[] Options = { "then", "key", "from", "via", "match", "item", "value", "by", "sub", "into", "hide", "only", "derive", "copy", "join", "at", "tree", "held", "with", "last", "stamp", "author", "keep", "names", "count", "sort", "list", "of", "as", "sum", "flag", "one", "owns", "link", "action", "done", "row", "rule", "images" };

        public string Arg(string name) => this.Args.GetValueOrDefault(name);

        /// <summary>
        /// The "Property=value" pairs of the line: fixed filters for reads, values to set for Set.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Values => this.Args.Where(a => !Options.Contains(a.Key, StringComparer.OrdinalIgnoreCase));
    }
}
