namespace Comet.Resources.SfResources {
    internal partial class SfResources {
        
        internal static string FileManager_Search {
            get {
                return ResourceManager.GetString("FileManager_Search", resourceCulture);
            }
        }
        
        internal static string FileManager_SearchEmpty {
            get {
                return ResourceManager.GetString("FileManager_SearchEmpty", resourceCulture);
            }
        }
        
        internal static string FileManager_SearchKey {
            get {
                return ResourceManager.GetString("FileManager_SearchKey", resourceCulture);
            }
        }
        
        internal static string FileManager_SelectAll {
            get {
                return ResourceManager.GetString("FileManager_SelectAll", resourceCulture);
            }
        }
        
        internal static string FileManager_ServerError {
            get {
                return ResourceManager.GetString("FileManager_ServerError", resourceCulture);
            }
        }
        
        internal static string FileManager_Size {
            get {
                return ResourceManager.GetString("FileManager_Size", resourceCulture);
            }
        }
        
        internal static string FileManager_SortBy {
            get {
                return ResourceManager.GetString("FileManager_SortBy", resourceCulture);
            }
        }
        
        internal static string FileManager_SubFolderError {
            get {
                return ResourceManager.GetString("FileManager_SubFolderError", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipCopy {
            get {
                return ResourceManager.GetString("FileManager_TooltipCopy", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipCut {
            get {
                return ResourceManager.GetString("FileManager_TooltipCut", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipDelete {
            get {
                return ResourceManager.GetString("FileManager_TooltipDelete", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipDetails {
            get {
                return ResourceManager.GetString("FileManager_TooltipDetails", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipDownload {
            get {
                return ResourceManager.GetString("FileManager_TooltipDownload", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipNewFolder {
            get {
                return ResourceManager.GetString("FileManager_TooltipNewFolder", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipPaste {
            get {
                return ResourceManager.GetString("FileManager_TooltipPaste", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipRefresh {
            get {
                return ResourceManager.GetString("FileManager_TooltipRefresh", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipRename {
            get {
                return ResourceManager.GetString("FileManager_TooltipRename", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipSelectAll {
            get {
                return ResourceManager.GetString("FileManager_TooltipSelectAll", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipSelection {
            get {
                return ResourceManager.GetString("FileManager_TooltipSelection", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipSortBy {
            get {
                return ResourceManager.GetString("FileManager_TooltipSortBy", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipUpload {
            get {
                return ResourceManager.GetString("FileManager_TooltipUpload", resourceCulture);
            }
        }
        
        internal static string FileManager_TooltipView {
            get {
                return ResourceManager.GetString("FileManager_TooltipView", resourceCulture);
            }
        }
        
        internal static string FileManager_Type {
            get {
                return ResourceManager.GetString("FileManager_Type", resourceCulture);
            }
        }
        
        internal static string FileManager_Upload {
            get {
                return ResourceManager.GetString("FileManager_Upload", resourceCulture);
            }
        }
        
        internal static string FileManager_ValidationEmpty {
            get {
                return ResourceManager.GetString("FileManager_ValidationEmpty", resourceCulture);
            }
        }
        
        internal static string FileManager_ValidationInvalid {
            get {
                return ResourceManager.GetString("FileManager_ValidationInvalid", resourceCulture);
            }
        }
        
        internal static string FileManager_ValidationNewFolderExists {
            get {
                return ResourceManager.GetString("FileManager_ValidationNewFolderExists", resourceCulture);
            }
        }
        
        internal static string FileManager_ValidationRenameExists {
            get {
                return ResourceManager.GetString("FileManager_ValidationRenameExists", resourceCulture);
            }
        }
        
        internal static string FileManager_View {
            get {
                return ResourceManager.GetString("FileManager_View", resourceCulture);
            }
        }
        
        internal static string FileManager_ViewDetails {
            get {
                return ResourceManager.GetString("FileManager_ViewDetails", resourceCulture);
            }
        }
        
        internal static string FileManager_ViewLargeIcons {
            get {
                return ResourceManager.GetString("FileManager_ViewLargeIcons", resourceCulture);
            }
        }
        
        internal static string Gantt_Above {
            get {
                return ResourceManager.GetString("Gantt_Above", resourceCulture);
            }
        }
        
        internal static string Gantt_Add {
            get {
                return ResourceManager.GetString("Gantt_Add", resourceCulture);
            }
        }
        
        internal static string Gantt_AddDialogTitle {
            get {
                return ResourceManager.GetString("Gantt_AddDialogTitle", resourceCulture);
            }
        }
        
        internal static string Gantt_AutoDuration {
            get {
                return ResourceManager.GetString("Gantt_AutoDuration", resourceCulture);
            }
        }
        
        internal static string Gantt_AutoFit {
            get {
                return ResourceManager.GetString("Gantt_AutoFit", resourceCulture);
            }
        }
        
        internal static string Gantt_AutoFitAll {
            get {
                return ResourceManager.GetString("Gantt_AutoFitAll", resourceCulture);
            }
        }
        
        internal static string Gantt_BaselineEndDate {
            get {
                return ResourceManager.GetString("Gantt_BaselineEndDate", resourceCulture);
            }
        }
        
        internal static string Gantt_BaselineStartDate {
            get {
                return ResourceManager.GetString("Gantt_BaselineStartDate", resourceCulture);
            }
        }
        
        internal static string Gantt_Below {
            get {
                return ResourceManager.GetString("Gantt_Below", resourceCulture);
            }
        }
        
        internal static string Gantt_Cancel {
            get {
                return ResourceManager.GetString("Gantt_Cancel", resourceCulture);
            }
        }
        
        internal static string Gantt_Child {
            get {
                return ResourceManager.GetString("Gantt_Child", resourceCulture);
            }
        }
        
        internal static string Gantt_CollapseAll {
            get {
                return ResourceManager.GetString("Gantt_CollapseAll", resourceCulture);
            }
        }
        
        internal static string Gantt_ConfirmDelete {
            get {
                return ResourceManager.GetString("Gantt_ConfirmDelete", resourceCulture);
            }
        }
        
        internal static string Gantt_ConfirmPredecessorDelete {
            get {
                return ResourceManager.GetString("Gantt_ConfirmPredecessorDelete", resourceCulture);
            }
        }
        
        internal static string Gantt_Convert {
            get {
                return ResourceManager.GetString("Gantt_Convert", resourceCulture);
            }
        }
        
        internal static string Gantt_CriticalPath {
            get {
                return ResourceManager.GetString("Gantt_CriticalPath", resourceCulture);
            }
        }
        
        internal static string Gantt_CsvExport {
            get {
                return ResourceManager.GetString("Gantt_CsvExport", resourceCulture);
            }
        }
        
        internal static string Gantt_CustomColumn {
            get {
                return ResourceManager.GetString("Gantt_CustomColumn", resourceCulture);
            }
        }
        
        internal static string Gantt_CustomTab {
            get {
                return ResourceManager.GetString("Gantt_CustomTab", resourceCulture);
            }
        }
        
        internal static string Gantt_D {
            get {
                return ResourceManager.GetString("Gantt_D", resourceCulture);
            }
        }
        
        internal static string Gantt_Day {
            get {
                return ResourceManager.GetString("Gantt_Day", resourceCulture);
            }
        }
        
        internal static string Gantt_Days {
            get {
                return ResourceManager.GetString("Gantt_Days", resourceCulture);
            }
        }
        
        internal static string Gantt_Delete {
            get {
                return ResourceManager.GetString("Gantt_Delete", resourceCulture);
            }
        }
        
        internal static string Gantt_DeleteDependency {
            get {
                return ResourceManager.GetString("Gantt_DeleteDependency", resourceCulture);
            }
        }
        
        internal static string Gantt_DeleteTask {
            get {
                return ResourceManager.GetString("Gantt_DeleteTask", resourceCulture);
            }
        }
        
        internal static string Gantt_Dependency {
            get {
                return ResourceManager.GetString("Gantt_Dependency", resourceCulture);
            }
        }
        
        internal static string Gantt_Duration {
            get {
                return ResourceManager.GetString("Gantt_Duration", resourceCulture);
            }
        }
        
        internal static string Gantt_Edit {
            get {
                return ResourceManager.GetString("Gantt_Edit", resourceCulture);
            }
        }
        
        internal static string Gantt_EditDialogTitle {
            get {
                return ResourceManager.GetString("Gantt_EditDialogTitle", resourceCulture);
            }
        }
        
        internal static string Gantt_EmptyRecord {
            get {
                return ResourceManager.GetString("Gantt_EmptyRecord", resourceCulture);
            }
        }
        
        internal static string Gantt_EndDate {
            get {
                return ResourceManager.GetString("Gantt_EndDate", resourceCulture);
            }
        }
        
        internal static string Gantt_EnterValue {
            get {
                return ResourceManager.GetString("Gantt_EnterValue", resourceCulture);
            }
        }
        
        internal static string Gantt_EventMarkers {
            get {
                return ResourceManager.GetString("Gantt_EventMarkers", resourceCulture);
            }
        }
        
        internal static string Gantt_ExcelExport {
            get {
                return ResourceManager.GetString("Gantt_ExcelExport", resourceCulture);
            }
        }
        
        internal static string Gantt_ExpandAll {
            get {
                return ResourceManager.GetString("Gantt_ExpandAll", resourceCulture);
            }
        }
        
        internal static string Gantt_Finish {
            get {
                return ResourceManager.GetString("Gantt_Finish", resourceCulture);
            }
        }
        
        internal static string Gantt_From {
            get {
                return ResourceManager.GetString("Gantt_From", resourceCulture);
            }
        }
        
        internal static string Gantt_GeneralTab {
            get {
                return ResourceManager.GetString("Gantt_GeneralTab", resourceCulture);
            }
        }
        
        internal static string Gantt_H {
            get {
                return ResourceManager.GetString("Gantt_H", resourceCulture);
            }
        }
        
        internal static string Gantt_Hour {
            get {
                return ResourceManager.GetString("Gantt_Hour", resourceCulture);
            }
        }
        
        internal static string Gantt_Hours {
            get {
                return ResourceManager.GetString("Gantt_Hours", resourceCulture);
            }
        }
        
        internal static string Gantt_Id {
            get {
                return ResourceManager.GetString("Gantt_Id", resourceCulture);
            }
        }
        
        internal static string Gantt_Indent {
            get {
                return ResourceManager.GetString("Gantt_Indent", resourceCulture);
            }
        }
        
        internal static string Gantt_Lag {
            get {
                return ResourceManager.GetString("Gantt_Lag", resourceCulture);
            }
        }
        
        internal static string Gantt_LeftTaskLabel {
            get {
                return ResourceManager.GetString("Gantt_LeftTaskLabel", resourceCulture);
            }
        }
        
        internal static string Gantt_M {
            get {
                return ResourceManager.GetString("Gantt_M", resourceCulture);
            }
        }
        
        internal static string Gantt_MergeTask {
            get {
                return ResourceManager.GetString("Gantt_MergeTask", resourceCulture);
            }
        }
        
        internal static string Gantt_Milestone {
            get {
                return ResourceManager.GetString("Gantt_Milestone", resourceCulture);
            }
        }
        
        internal static string Gantt_Min {
            get {
                return ResourceManager.GetString("Gantt_Min", resourceCulture);
            }
        }
        
        internal static string Gantt_Minute {
            get {
                return ResourceManager.GetString("Gantt_Minute", resourceCulture);
            }
        }
        
        internal static string Gantt_Minutes {
            get {
                return ResourceManager.GetString("Gantt_Minutes", resourceCulture);
            }
        }
        
        internal static string Gantt_Name {
            get {
                return ResourceManager.GetString("Gantt_Name", resourceCulture);
            }
        }
        
        internal static string Gantt_NextTimeSpan {
            get {
                return ResourceManager.GetString("Gantt_NextTimeSpan", resourceCulture);
            }
        }
        
        internal static string Gantt_Notes {
            get {
                return ResourceManager.GetString("Gantt_Notes", resourceCulture);
            }
        }
        
        internal static string Gantt_Offset {
            get {
                return ResourceManager.GetString("Gantt_Offset", resourceCulture);
            }
        }
        
        internal static string Gantt_OkText {
            get {
                return ResourceManager.GetString("Gantt_OkText", resourceCulture);
            }
        }
        
        internal static string Gantt_Outdent {
            get {
                return ResourceManager.GetString("Gantt_Outdent", resourceCulture);
            }
        }
        
        internal static string Gantt_PrevTimeSpan {
            get {
                return ResourceManager.GetString("Gantt_PrevTimeSpan", resourceCulture);
            }
        }
        
        internal static string Gantt_Progress {
            get {
                return ResourceManager.GetString("Gantt_Progress", resourceCulture);
            }
        }
        
        internal static string Gantt_ResourceID {
            get {
                return ResourceManager.GetString("Gantt_ResourceID", resourceCulture);
            }
        }
        
        internal static string Gantt_ResourceName {
            get {
                return ResourceManager.GetString("Gantt_ResourceName", resourceCulture);
            }
        }
        
        internal static string Gantt_RightTaskLabel {
            get {
                return ResourceManager.GetString("Gantt_RightTaskLabel", resourceCulture);
            }
        }
        
        internal static string Gantt_Save {
            get {
                return ResourceManager.GetString("Gantt_Save", resourceCulture);
            }
        }
        
        internal static string Gantt_SaveButton {
            get {
                return ResourceManager.GetString("Gantt_SaveButton", resourceCulture);
            }
        }
        
        internal static string Gantt_Search {
            get {
                return ResourceManager.GetString("Gantt_Search", resourceCulture);
            }
        }
        
        internal static string Gantt_Segment {
            get {
                return ResourceManager.GetString("Gantt_Segment", resourceCulture);
            }
        }
        
        internal static string Gantt_SortAscending {
            get {
                return ResourceManager.GetString("Gantt_SortAscending", resourceCulture);
            }
        }
        
        internal static string Gantt_SortDescending {
            get {
                return ResourceManager.GetString("Gantt_SortDescending", resourceCulture);
            }
        }
        
        internal static string Gantt_SplitTask {
            get {
                return ResourceManager.GetString("Gantt_SplitTask", resourceCulture);
            }
        }
        
        internal static string Gantt_Start {
            get {
                return ResourceManager.GetString("Gantt_Start", resourceCulture);
            }
        }
        
        internal static string Gantt_StartDate {
            get {
                return ResourceManager.GetString("Gantt_StartDate", resourceCulture);
            }
        }
        
        internal static string Gantt_SubTaskEndDate {
            get {
                return ResourceManager.GetString("Gantt_SubTaskEndDate", resourceCulture);
            }
        }
        
        internal static string Gantt_SubTaskStartDate {
            get {
                return ResourceManager.GetString("Gantt_SubTaskStartDate", resourceCulture);
            }
        }
        
        internal static string Gantt_Task {
            get {
                return ResourceManager.GetString("Gantt_Task", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskAfterPredecessor_FF {
            get {
                return ResourceManager.GetString("Gantt_TaskAfterPredecessor_FF", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskAfterPredecessor_FS {
            get {
                return ResourceManager.GetString("Gantt_TaskAfterPredecessor_FS", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskAfterPredecessor_SF {
            get {
                return ResourceManager.GetString("Gantt_TaskAfterPredecessor_SF", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskAfterPredecessor_SS {
            get {
                return ResourceManager.GetString("Gantt_TaskAfterPredecessor_SS", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskBeforePredecessor_FF {
            get {
                return ResourceManager.GetString("Gantt_TaskBeforePredecessor_FF", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskBeforePredecessor_FS {
            get {
                return ResourceManager.GetString("Gantt_TaskBeforePredecessor_FS", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskBeforePredecessor_SF {
            get {
                return ResourceManager.GetString("Gantt_TaskBeforePredecessor_SF", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskBeforePredecessor_SS {
            get {
                return ResourceManager.GetString("Gantt_TaskBeforePredecessor_SS", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskInformation {
            get {
                return ResourceManager.GetString("Gantt_TaskInformation", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskLink {
            get {
                return ResourceManager.GetString("Gantt_TaskLink", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskMode {
            get {
                return ResourceManager.GetString("Gantt_TaskMode", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskMode_Auto {
            get {
                return ResourceManager.GetString("Gantt_TaskMode_Auto", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskMode_Manual {
            get {
                return ResourceManager.GetString("Gantt_TaskMode_Manual", resourceCulture);
            }
        }
        
        internal static string Gantt_Tasks {
            get {
                return ResourceManager.GetString("Gantt_Tasks", resourceCulture);
            }
        }
        
        internal static string Gantt_TaskType {
            get {
                return ResourceManager.GetString("Gantt_TaskType", resourceCulture);
            }
        }
        
        internal static string Gantt_TimelineCell {
            get {
                return ResourceManager.GetString("Gantt_TimelineCell", resourceCulture);
            }
        }
        
        internal static string Gantt_To {
            get {
                return ResourceManager.GetString("Gantt_To", resourceCulture);
            }
        }
        
        internal static string Gantt_ToMilestone {
            get {
                return ResourceManager.GetString("Gantt_ToMilestone", resourceCulture);
            }
        }
        
        internal static string Gantt_ToTask {
            get {
                return ResourceManager.GetString("Gantt_ToTask", resourceCulture);
            }
        }
        
        internal static string Gantt_Touch_DialogTextOnClickingConnectorPoint {
            get {
                return ResourceManager.GetString("Gantt_Touch_DialogTextOnClickingConnectorPoint", resourceCulture);
            }
        }
        
        internal static string Gantt_Touch_DialogTextOnSelectingTaskbar {
            get {
                return ResourceManager.GetString("Gantt_Touch_DialogTextOnSelectingTaskbar", resourceCulture);
            }
        }
        
        internal static string Gantt_Touch_LeftButton {
            get {
                return ResourceManager.GetString("Gantt_Touch_LeftButton", resourceCulture);
            }
        }
        
        internal static string Gantt_Touch_RightButton {
            get {
                return ResourceManager.GetString("Gantt_Touch_RightButton", resourceCulture);
            }
        }
        
        internal static string Gantt_Type {
            get {
                return ResourceManager.GetString("Gantt_Type", resourceCulture);
            }
        }
        
        internal static string Gantt_UnassignedTasks {
            get {
                return ResourceManager.GetString("Gantt_UnassignedTasks", resourceCulture);
            }
        }
        
        internal static string Gantt_Update {
            get {
                return ResourceManager.GetString("Gantt_Update", resourceCulture);
            }
        }
        
        internal static string Gantt_Work {
            get {
                return ResourceManager.GetString("Gantt_Work", resourceCulture);
            }
        }
        
        internal static string Gantt_WriteNotes {
            get {
                return ResourceManager.GetString("Gantt_WriteNotes", resourceCulture);
            }
        }
        
        internal static string Gantt_ZoomIn {
            get {
                return ResourceManager.GetString("Gantt_ZoomIn", resourceCulture);
            }
        }
        
        internal static string Gantt_ZoomOut {
            get {
                return ResourceManager.GetString("Gantt_ZoomOut", resourceCulture);
            }
        }
        
        internal static string Gantt_ZoomToFit {
            get {
                return ResourceManager.GetString("Gantt_ZoomToFit", resourceCulture);
            }
        }
        
        internal static string Grid_Add {
            get {
                return ResourceManager.GetString("Grid_Add", resourceCulture);
            }
        }
        
        internal static string Grid_AddCurrentSelection {
            get {
                return ResourceManager.GetString("Grid_AddCurrentSelection", resourceCulture);
            }
        }
        
        internal static string Grid_AddFormTitle {
            get {
                return ResourceManager.GetString("Grid_AddFormTitle", resourceCulture);
            }
        }
        
        internal static string Grid_AND {
            get {
                return ResourceManager.GetString("Grid_AND", resourceCulture);
            }
        }
        
        internal static string Grid_Ascending {
            get {
                return ResourceManager.GetString("Grid_Ascending", resourceCulture);
            }
        }
        
        internal static string Grid_AutoFit {
            get {
                return ResourceManager.GetString("Grid_AutoFit", resourceCulture);
            }
        }
        
        internal static string Grid_AutoFitAll {
            get {
                return ResourceManager.GetString("Grid_AutoFitAll", resourceCulture);
            }
        }
        
        internal static string Grid_BatchSaveConfirm {
            get {
                return ResourceManager.GetString("Grid_BatchSaveConfirm", resourceCulture);
            }
        }
        
        internal static string Grid_BatchSaveLostChanges {
            get {
                return ResourceManager.GetString("Grid_BatchSaveLostChanges", resourceCulture);
            }
        }
        
        internal static string Grid_Between {
            get {
                return ResourceManager.GetString("Grid_Between", resourceCulture);
            }
        }
        
        internal static string Grid_Blanks {
            get {
                return ResourceManager.GetString("Grid_Blanks", resourceCulture);
            }
        }
        
        internal static string Grid_Cancel {
            get {
                return ResourceManager.GetString("Grid_Cancel", resourceCulture);
            }
        }
        
        internal static string Grid_CancelButton {
            get {
                return ResourceManager.GetString("Grid_CancelButton", resourceCulture);
            }
        }
        
        internal static string Grid_CancelEdit {
            get {
                return ResourceManager.GetString("Grid_CancelEdit", resourceCulture);
            }
        }
        
        internal static string Grid_ChooseColumns {
            get {
                return ResourceManager.GetString("Grid_ChooseColumns", resourceCulture);
            }
        }
        
        internal static string Grid_ChooseDate {
            get {
                return ResourceManager.GetString("Grid_ChooseDate", resourceCulture);
            }
        }
        
        internal static string Grid_ChooseTime {
            get {
                return ResourceManager.GetString("Grid_ChooseTime", resourceCulture);
            }
        }
        
        internal static string Grid_ClearButton {
            get {
                return ResourceManager.GetString("Grid_ClearButton", resourceCulture);
            }
        }
        
        internal static string Grid_ClearFilter {
            get {
                return ResourceManager.GetString("Grid_ClearFilter", resourceCulture);
            }
        }
        
        internal static string Grid_Close {
            get {
                return ResourceManager.GetString("Grid_Close", resourceCulture);
            }
        }
        
        internal static string Grid_Columnchooser {
            get {
                return ResourceManager.GetString("Grid_Columnchooser", resourceCulture);
            }
        }
        
        internal static string Grid_ColumnHeaderARIA {
            get {
                return ResourceManager.GetString("Grid_ColumnHeaderARIA", resourceCulture);
            }
        }
        
        internal static string Grid_ColumnHeaderUndefinedARIA {
            get {
                return ResourceManager.GetString("Grid_ColumnHeaderUndefinedARIA", resourceCulture);
            }
        }
        
        internal static string Grid_ColumnMenu {
            get {
                return ResourceManager.GetString("Grid_ColumnMenu", resourceCulture);
            }
        }
        
        internal static string Grid_ColumnMenuDescription {
            get {
                return ResourceManager.GetString("Grid_ColumnMenuDescription", resourceCulture);
            }
        }
        
        internal static string Grid_ColumnMenuIconARIA {
            get {
                return ResourceManager.GetString("Grid_ColumnMenuIconARIA", resourceCulture);
            }
        }
        
        internal static string Grid_CommandColumnARIA {
            get {
                return ResourceManager.GetString("Grid_CommandColumnARIA", resourceCulture);
            }
        }
        
        internal static string Grid_ConfirmDelete {
            get {
                return ResourceManager.GetString("Grid_ConfirmDelete", resourceCulture);
            }
        }
        
        internal static string Grid_Contains {
            get {
                return ResourceManager.GetString("Grid_Contains", resourceCulture);
            }
        }
        
        internal static string Grid_Copy {
            get {
                return ResourceManager.GetString("Grid_Copy", resourceCulture);
            }
        }
        
        internal static string Grid_Csvexport {
            get {
                return ResourceManager.GetString("Grid_Csvexport", resourceCulture);
            }
        }
        
        internal static string Grid_CustomFilter {
            get {
                return ResourceManager.GetString("Grid_CustomFilter", resourceCulture);
            }
        }
        
        internal static string Grid_CustomFilterDatePlaceHolder {
            get {
                return ResourceManager.GetString("Grid_CustomFilterDatePlaceHolder", resourceCulture);
            }
        }
        
        internal static string Grid_CustomFilterPlaceHolder {
            get {
                return ResourceManager.GetString("Grid_CustomFilterPlaceHolder", resourceCulture);
            }
        }
        
        internal static string Grid_DateFilter {
            get {
                return ResourceManager.GetString("Grid_DateFilter", resourceCulture);
            }
        }
        
        internal static string Grid_DateTimeFilter {
            get {
                return ResourceManager.GetString("Grid_DateTimeFilter", resourceCulture);
            }
        }
        
        internal static string Grid_Delete {
            get {
                return ResourceManager.GetString("Grid_Delete", resourceCulture);
            }
        }
        
        internal static string Grid_DeleteOperationAlert {
            get {
                return ResourceManager.GetString("Grid_DeleteOperationAlert", resourceCulture);
            }
        }
        
        internal static string Grid_DeleteRecord {
            get {
                return ResourceManager.GetString("Grid_DeleteRecord", resourceCulture);
            }
        }
        
        internal static string Grid_Descending {
            get {
                return ResourceManager.GetString("Grid_Descending", resourceCulture);
            }
        }
        
        internal static string Grid_DoesNotContain {
            get {
                return ResourceManager.GetString("Grid_DoesNotContain", resourceCulture);
            }
        }
        
        internal static string Grid_DoesNotEndWith {
            get {
                return ResourceManager.GetString("Grid_DoesNotEndWith", resourceCulture);
            }
        }
        
        internal static string Grid_DoesNotStartWith {
            get {
                return ResourceManager.GetString("Grid_DoesNotStartWith", resourceCulture);
            }
        }
        
        internal static string Grid_Edit {
            get {
                return ResourceManager.GetString("Grid_Edit", resourceCulture);
            }
        }
        
        internal static string Grid_EditFormTitle {
            get {
                return ResourceManager.GetString("Grid_EditFormTitle", resourceCulture);
            }
        }
        
        internal static string Grid_EditOperationAlert {
            get {
                return ResourceManager.GetString("Grid_EditOperationAlert", resourceCulture);
            }
        }
        
        internal static string Grid_EditRecord {
            get {
                return ResourceManager.GetString("Grid_EditRecord", resourceCulture);
            }
        }
        
        internal static string Grid_EmptyColumnHeaderUndefinedARIA {
            get {
                return ResourceManager.GetString("Grid_EmptyColumnHeaderUndefinedARIA", resourceCulture);
            }
        }
        
        internal static string Grid_EmptyDataSourceError {
            get {
                return ResourceManager.GetString("Grid_EmptyDataSourceError", resourceCulture);
            }
        }
        
        internal static string Grid_EmptyRecord {
            get {
                return ResourceManager.GetString("Grid_EmptyRecord", resourceCulture);
            }
        }
        
        internal static string Grid_EndsWith {
            get {
                return ResourceManager.GetString("Grid_EndsWith", resourceCulture);
            }
        }
        
        internal static string Grid_EnterValue {
            get {
                return ResourceManager.GetString("Grid_EnterValue", resourceCulture);
            }
        }
        
        internal static string Grid_Equal {
            get {
                return ResourceManager.GetString("Grid_Equal", resourceCulture);
            }
        }
        
        internal static string Grid_Excelexport {
            get {
                return ResourceManager.GetString("Grid_Excelexport", resourceCulture);
            }
        }
        
        internal static string Grid_Export {
            get {
                return ResourceManager.GetString("Grid_Export", resourceCulture);
            }
        }
        
        internal static string Grid_False {
            get {
                return ResourceManager.GetString("Grid_False", resourceCulture);
            }
        }
        
        internal static string Grid_FilterbarTitle {
            get {
                return ResourceManager.GetString("Grid_FilterbarTitle", resourceCulture);
            }
        }
        
        internal static string Grid_FilterButton {
            get {
                return ResourceManager.GetString("Grid_FilterButton", resourceCulture);
            }
        }
        
        internal static string Grid_FilterCheckboxARIA {
            get {
                return ResourceManager.GetString("Grid_FilterCheckboxARIA", resourceCulture);
            }
        }
        
        internal static string Grid_FilterDescription {
            get {
                return ResourceManager.GetString("Grid_FilterDescription", resourceCulture);
            }
        }
        
        internal static string Grid_FilterFalse {
            get {
                return ResourceManager.GetString("Grid_FilterFalse", resourceCulture);
            }
        }
        
        internal static string Grid_FilterMenu {
            get {
                return ResourceManager.GetString("Grid_FilterMenu", resourceCulture);
            }
        }
        
        internal static string Grid_FilterMenuIconARIA {
            get {
                return ResourceManager.GetString("Grid_FilterMenuIconARIA", resourceCulture);
            }
        }
        
        internal static string Grid_FilterOperator {
            get {
                return ResourceManager.GetString("Grid_FilterOperator", resourceCulture);
            }
        }
        
        internal static string Grid_FilterTrue {
            get {
                return ResourceManager.GetString("Grid_FilterTrue", resourceCulture);
            }
        }
        
        internal static string Grid_FilterValue {
            get {
                return ResourceManager.GetString("Grid_FilterValue", resourceCulture);
            }
        }
        
        internal static string Grid_FirstPage {
            get {
                return ResourceManager.GetString("Grid_FirstPage", resourceCulture);
            }
        }
        
        internal static string Grid_GreaterThan {
            get {
                return ResourceManager.GetString("Grid_GreaterThan", resourceCulture);
            }
        }
        
        internal static string Grid_GreaterThanOrEqual {
            get {
                return ResourceManager.GetString("Grid_GreaterThanOrEqual", resourceCulture);
            }
        }
        
        internal static string Grid_Group {
            get {
                return ResourceManager.GetString("Grid_Group", resourceCulture);
            }
        }
        
        internal static string Grid_GroupButtonARIA {
            get {
                return ResourceManager.GetString("Grid_GroupButtonARIA", resourceCulture);
            }
        }
        
        internal static string Grid_GroupCaption {
            get {
                return ResourceManager.GetString("Grid_GroupCaption", resourceCulture);
            }
        }
        
        internal static string Grid_GroupDescription {
            get {
                return ResourceManager.GetString("Grid_GroupDescription", resourceCulture);
            }
        }
        
        internal static string Grid_GroupDisable {
            get {
                return ResourceManager.GetString("Grid_GroupDisable", resourceCulture);
            }
        }
        
        internal static string Grid_GroupDropArea {
            get {
                return ResourceManager.GetString("Grid_GroupDropArea", resourceCulture);
            }
        }
        
        internal static string Grid_GroupedSortIcon {
            get {
                return ResourceManager.GetString("Grid_GroupedSortIcon", resourceCulture);
            }
        }
        
        internal static string Grid_HeaderSelectionCheckBoxARIA {
            get {
                return ResourceManager.GetString("Grid_HeaderSelectionCheckBoxARIA", resourceCulture);
            }
        }
        
        internal static string Grid_InvalidFilterMessage {
            get {
                return ResourceManager.GetString("Grid_InvalidFilterMessage", resourceCulture);
            }
        }
        
        internal static string Grid_IsEmpty {
            get {
                return ResourceManager.GetString("Grid_IsEmpty", resourceCulture);
            }
        }
        
        internal static string Grid_IsNotEmpty {
            get {
                return ResourceManager.GetString("Grid_IsNotEmpty", resourceCulture);
            }
        }
    }
}
