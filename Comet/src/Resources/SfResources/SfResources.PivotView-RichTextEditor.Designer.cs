namespace Comet.Resources.SfResources {
    internal partial class SfResources {
        
        internal static string PivotView_PopulationStDev {
            get {
                return ResourceManager.GetString("PivotView_PopulationStDev", resourceCulture);
            }
        }
        
        internal static string PivotView_PopulationVar {
            get {
                return ResourceManager.GetString("PivotView_PopulationVar", resourceCulture);
            }
        }
        
        internal static string PivotView_Product {
            get {
                return ResourceManager.GetString("PivotView_Product", resourceCulture);
            }
        }
        
        internal static string PivotView_Pyramid {
            get {
                return ResourceManager.GetString("PivotView_Pyramid", resourceCulture);
            }
        }
        
        internal static string PivotView_Quarter {
            get {
                return ResourceManager.GetString("PivotView_Quarter", resourceCulture);
            }
        }
        
        internal static string PivotView_Quarters {
            get {
                return ResourceManager.GetString("PivotView_Quarters", resourceCulture);
            }
        }
        
        internal static string PivotView_QuarterYear {
            get {
                return ResourceManager.GetString("PivotView_QuarterYear", resourceCulture);
            }
        }
        
        internal static string PivotView_Radar {
            get {
                return ResourceManager.GetString("PivotView_Radar", resourceCulture);
            }
        }
        
        internal static string PivotView_Remove {
            get {
                return ResourceManager.GetString("PivotView_Remove", resourceCulture);
            }
        }
        
        internal static string PivotView_RemoveReportConfirmMessage {
            get {
                return ResourceManager.GetString("PivotView_RemoveReportConfirmMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_RenameReport {
            get {
                return ResourceManager.GetString("PivotView_RenameReport", resourceCulture);
            }
        }
        
        internal static string PivotView_ReplaceReport_AfterMessage {
            get {
                return ResourceManager.GetString("PivotView_ReplaceReport_AfterMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_ReplaceReport_BeforeMessage {
            get {
                return ResourceManager.GetString("PivotView_ReplaceReport_BeforeMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_ReportList {
            get {
                return ResourceManager.GetString("PivotView_ReportList", resourceCulture);
            }
        }
        
        internal static string PivotView_ReportNameMessage {
            get {
                return ResourceManager.GetString("PivotView_ReportNameMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Right {
            get {
                return ResourceManager.GetString("PivotView_Right", resourceCulture);
            }
        }
        
        internal static string PivotView_Row {
            get {
                return ResourceManager.GetString("PivotView_Row", resourceCulture);
            }
        }
        
        internal static string PivotView_RowAxisWatermark {
            get {
                return ResourceManager.GetString("PivotView_RowAxisWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_RowPager {
            get {
                return ResourceManager.GetString("PivotView_RowPager", resourceCulture);
            }
        }
        
        internal static string PivotView_Rows {
            get {
                return ResourceManager.GetString("PivotView_Rows", resourceCulture);
            }
        }
        
        internal static string PivotView_RowsPerPage {
            get {
                return ResourceManager.GetString("PivotView_RowsPerPage", resourceCulture);
            }
        }
        
        internal static string PivotView_RunningTotals {
            get {
                return ResourceManager.GetString("PivotView_RunningTotals", resourceCulture);
            }
        }
        
        internal static string PivotView_SampleReport {
            get {
                return ResourceManager.GetString("PivotView_SampleReport", resourceCulture);
            }
        }
        
        internal static string PivotView_SampleStDev {
            get {
                return ResourceManager.GetString("PivotView_SampleStDev", resourceCulture);
            }
        }
        
        internal static string PivotView_SampleVar {
            get {
                return ResourceManager.GetString("PivotView_SampleVar", resourceCulture);
            }
        }
        
        internal static string PivotView_SaveAsReport {
            get {
                return ResourceManager.GetString("PivotView_SaveAsReport", resourceCulture);
            }
        }
        
        internal static string PivotView_SaveReport {
            get {
                return ResourceManager.GetString("PivotView_SaveReport", resourceCulture);
            }
        }
        
        internal static string PivotView_Scatter {
            get {
                return ResourceManager.GetString("PivotView_Scatter", resourceCulture);
            }
        }
        
        internal static string PivotView_Search {
            get {
                return ResourceManager.GetString("PivotView_Search", resourceCulture);
            }
        }
        
        internal static string PivotView_Seconds {
            get {
                return ResourceManager.GetString("PivotView_Seconds", resourceCulture);
            }
        }
        
        internal static string PivotView_SelectedItems {
            get {
                return ResourceManager.GetString("PivotView_SelectedItems", resourceCulture);
            }
        }
        
        internal static string PivotView_SelectGroups {
            get {
                return ResourceManager.GetString("PivotView_SelectGroups", resourceCulture);
            }
        }
        
        internal static string PivotView_ShowColumnGrandTotalsOnly {
            get {
                return ResourceManager.GetString("PivotView_ShowColumnGrandTotalsOnly", resourceCulture);
            }
        }
        
        internal static string PivotView_ShowColumnSubtotalsOnly {
            get {
                return ResourceManager.GetString("PivotView_ShowColumnSubtotalsOnly", resourceCulture);
            }
        }
        
        internal static string PivotView_ShowFieldList {
            get {
                return ResourceManager.GetString("PivotView_ShowFieldList", resourceCulture);
            }
        }
        
        internal static string PivotView_ShowGrandTotals {
            get {
                return ResourceManager.GetString("PivotView_ShowGrandTotals", resourceCulture);
            }
        }
        
        internal static string PivotView_ShowLegend {
            get {
                return ResourceManager.GetString("PivotView_ShowLegend", resourceCulture);
            }
        }
        
        internal static string PivotView_ShowRowGrandTotalsOnly {
            get {
                return ResourceManager.GetString("PivotView_ShowRowGrandTotalsOnly", resourceCulture);
            }
        }
        
        internal static string PivotView_ShowRowSubtotalsOnly {
            get {
                return ResourceManager.GetString("PivotView_ShowRowSubtotalsOnly", resourceCulture);
            }
        }
        
        internal static string PivotView_ShowSubtotals {
            get {
                return ResourceManager.GetString("PivotView_ShowSubtotals", resourceCulture);
            }
        }
        
        internal static string PivotView_ShowTable {
            get {
                return ResourceManager.GetString("PivotView_ShowTable", resourceCulture);
            }
        }
        
        internal static string PivotView_Single {
            get {
                return ResourceManager.GetString("PivotView_Single", resourceCulture);
            }
        }
        
        internal static string PivotView_Sort {
            get {
                return ResourceManager.GetString("PivotView_Sort", resourceCulture);
            }
        }
        
        internal static string PivotView_SortAscending_TooltipMessage {
            get {
                return ResourceManager.GetString("PivotView_SortAscending_TooltipMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_SortDescending_TooltipMessage {
            get {
                return ResourceManager.GetString("PivotView_SortDescending_TooltipMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_SortNone_TooltipMessage {
            get {
                return ResourceManager.GetString("PivotView_SortNone_TooltipMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Spline {
            get {
                return ResourceManager.GetString("PivotView_Spline", resourceCulture);
            }
        }
        
        internal static string PivotView_SplineArea {
            get {
                return ResourceManager.GetString("PivotView_SplineArea", resourceCulture);
            }
        }
        
        internal static string PivotView_Stacked {
            get {
                return ResourceManager.GetString("PivotView_Stacked", resourceCulture);
            }
        }
        
        internal static string PivotView_StackedArea {
            get {
                return ResourceManager.GetString("PivotView_StackedArea", resourceCulture);
            }
        }
        
        internal static string PivotView_StackedArea100 {
            get {
                return ResourceManager.GetString("PivotView_StackedArea100", resourceCulture);
            }
        }
        
        internal static string PivotView_StackedBar {
            get {
                return ResourceManager.GetString("PivotView_StackedBar", resourceCulture);
            }
        }
        
        internal static string PivotView_StackedBar100 {
            get {
                return ResourceManager.GetString("PivotView_StackedBar100", resourceCulture);
            }
        }
        
        internal static string PivotView_StackedColumn {
            get {
                return ResourceManager.GetString("PivotView_StackedColumn", resourceCulture);
            }
        }
        
        internal static string PivotView_StackedColumn100 {
            get {
                return ResourceManager.GetString("PivotView_StackedColumn100", resourceCulture);
            }
        }
        
        internal static string PivotView_StackedLine {
            get {
                return ResourceManager.GetString("PivotView_StackedLine", resourceCulture);
            }
        }
        
        internal static string PivotView_StackedLine100 {
            get {
                return ResourceManager.GetString("PivotView_StackedLine100", resourceCulture);
            }
        }
        
        internal static string PivotView_Standard {
            get {
                return ResourceManager.GetString("PivotView_Standard", resourceCulture);
            }
        }
        
        internal static string PivotView_StartAt {
            get {
                return ResourceManager.GetString("PivotView_StartAt", resourceCulture);
            }
        }
        
        internal static string PivotView_StaticFieldList {
            get {
                return ResourceManager.GetString("PivotView_StaticFieldList", resourceCulture);
            }
        }
        
        internal static string PivotView_StepArea {
            get {
                return ResourceManager.GetString("PivotView_StepArea", resourceCulture);
            }
        }
        
        internal static string PivotView_StepLine {
            get {
                return ResourceManager.GetString("PivotView_StepLine", resourceCulture);
            }
        }
        
        internal static string PivotView_Subtotals {
            get {
                return ResourceManager.GetString("PivotView_Subtotals", resourceCulture);
            }
        }
        
        internal static string PivotView_SubtotalsPosition {
            get {
                return ResourceManager.GetString("PivotView_SubtotalsPosition", resourceCulture);
            }
        }
        
        internal static string PivotView_Sum {
            get {
                return ResourceManager.GetString("PivotView_Sum", resourceCulture);
            }
        }
        
        internal static string PivotView_Summaries {
            get {
                return ResourceManager.GetString("PivotView_Summaries", resourceCulture);
            }
        }
        
        internal static string PivotView_SummarizeValuesBy {
            get {
                return ResourceManager.GetString("PivotView_SummarizeValuesBy", resourceCulture);
            }
        }
        
        internal static string PivotView_SVG {
            get {
                return ResourceManager.GetString("PivotView_SVG", resourceCulture);
            }
        }
        
        internal static string PivotView_SymbolPosition {
            get {
                return ResourceManager.GetString("PivotView_SymbolPosition", resourceCulture);
            }
        }
        
        internal static string PivotView_Top {
            get {
                return ResourceManager.GetString("PivotView_Top", resourceCulture);
            }
        }
        
        internal static string PivotView_Total {
            get {
                return ResourceManager.GetString("PivotView_Total", resourceCulture);
            }
        }
        
        internal static string PivotView_True {
            get {
                return ResourceManager.GetString("PivotView_True", resourceCulture);
            }
        }
        
        internal static string PivotView_Undefined {
            get {
                return ResourceManager.GetString("PivotView_Undefined", resourceCulture);
            }
        }
        
        internal static string PivotView_Ungroup {
            get {
                return ResourceManager.GetString("PivotView_Ungroup", resourceCulture);
            }
        }
        
        internal static string PivotView_ValidReportNameMessage {
            get {
                return ResourceManager.GetString("PivotView_ValidReportNameMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Value {
            get {
                return ResourceManager.GetString("PivotView_Value", resourceCulture);
            }
        }
        
        internal static string PivotView_ValueAxisWatermark {
            get {
                return ResourceManager.GetString("PivotView_ValueAxisWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_ValueFieldSettings {
            get {
                return ResourceManager.GetString("PivotView_ValueFieldSettings", resourceCulture);
            }
        }
        
        internal static string PivotView_Values {
            get {
                return ResourceManager.GetString("PivotView_Values", resourceCulture);
            }
        }
        
        internal static string PivotView_ValueTextMessage {
            get {
                return ResourceManager.GetString("PivotView_ValueTextMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Warning {
            get {
                return ResourceManager.GetString("PivotView_Warning", resourceCulture);
            }
        }
        
        internal static string PivotView_Years {
            get {
                return ResourceManager.GetString("PivotView_Years", resourceCulture);
            }
        }
        
        internal static string PivotView_Yes {
            get {
                return ResourceManager.GetString("PivotView_Yes", resourceCulture);
            }
        }
        
        internal static string Predefined_Dialog_Title {
            get {
                return ResourceManager.GetString("Predefined_Dialog_Title", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_AddCondition {
            get {
                return ResourceManager.GetString("QueryBuilder_AddCondition", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_AddGroup {
            get {
                return ResourceManager.GetString("QueryBuilder_AddGroup", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_AND {
            get {
                return ResourceManager.GetString("QueryBuilder_AND", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_Between {
            get {
                return ResourceManager.GetString("QueryBuilder_Between", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_CloneGroup {
            get {
                return ResourceManager.GetString("QueryBuilder_CloneGroup", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_CloneRule {
            get {
                return ResourceManager.GetString("QueryBuilder_CloneRule", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_Contains {
            get {
                return ResourceManager.GetString("QueryBuilder_Contains", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_DeleteGroup {
            get {
                return ResourceManager.GetString("QueryBuilder_DeleteGroup", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_DeleteRule {
            get {
                return ResourceManager.GetString("QueryBuilder_DeleteRule", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_Edit {
            get {
                return ResourceManager.GetString("QueryBuilder_Edit", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_Empty {
            get {
                return ResourceManager.GetString("QueryBuilder_Empty", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_EndsWith {
            get {
                return ResourceManager.GetString("QueryBuilder_EndsWith", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_Equal {
            get {
                return ResourceManager.GetString("QueryBuilder_Equal", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_GreaterThan {
            get {
                return ResourceManager.GetString("QueryBuilder_GreaterThan", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_GreaterThanOrEqual {
            get {
                return ResourceManager.GetString("QueryBuilder_GreaterThanOrEqual", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_In {
            get {
                return ResourceManager.GetString("QueryBuilder_In", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_LessThan {
            get {
                return ResourceManager.GetString("QueryBuilder_LessThan", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_LessThanOrEqual {
            get {
                return ResourceManager.GetString("QueryBuilder_LessThanOrEqual", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_LockGroup {
            get {
                return ResourceManager.GetString("QueryBuilder_LockGroup", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_LockRule {
            get {
                return ResourceManager.GetString("QueryBuilder_LockRule", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_NotBetween {
            get {
                return ResourceManager.GetString("QueryBuilder_NotBetween", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_NotContains {
            get {
                return ResourceManager.GetString("QueryBuilder_NotContains", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_NotEmpty {
            get {
                return ResourceManager.GetString("QueryBuilder_NotEmpty", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_NotEndsWith {
            get {
                return ResourceManager.GetString("QueryBuilder_NotEndsWith", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_NotEqual {
            get {
                return ResourceManager.GetString("QueryBuilder_NotEqual", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_NotIn {
            get {
                return ResourceManager.GetString("QueryBuilder_NotIn", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_NotNull {
            get {
                return ResourceManager.GetString("QueryBuilder_NotNull", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_NotStartsWith {
            get {
                return ResourceManager.GetString("QueryBuilder_NotStartsWith", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_Null {
            get {
                return ResourceManager.GetString("QueryBuilder_Null", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_OR {
            get {
                return ResourceManager.GetString("QueryBuilder_OR", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_OtherFields {
            get {
                return ResourceManager.GetString("QueryBuilder_OtherFields", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_PlaceholderDateRangeValue {
            get {
                return ResourceManager.GetString("QueryBuilder_PlaceholderDateRangeValue", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_PlaceholderDateValue {
            get {
                return ResourceManager.GetString("QueryBuilder_PlaceholderDateValue", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_PlaceholderValue {
            get {
                return ResourceManager.GetString("QueryBuilder_PlaceholderValue", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_Remove {
            get {
                return ResourceManager.GetString("QueryBuilder_Remove", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_SelectField {
            get {
                return ResourceManager.GetString("QueryBuilder_SelectField", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_SelectOperator {
            get {
                return ResourceManager.GetString("QueryBuilder_SelectOperator", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_SelectValue {
            get {
                return ResourceManager.GetString("QueryBuilder_SelectValue", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_StartsWith {
            get {
                return ResourceManager.GetString("QueryBuilder_StartsWith", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_SummaryViewTitle {
            get {
                return ResourceManager.GetString("QueryBuilder_SummaryViewTitle", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_UnlockGroup {
            get {
                return ResourceManager.GetString("QueryBuilder_UnlockGroup", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_UnlockRule {
            get {
                return ResourceManager.GetString("QueryBuilder_UnlockRule", resourceCulture);
            }
        }
        
        internal static string QueryBuilder_ValidationMessage {
            get {
                return ResourceManager.GetString("QueryBuilder_ValidationMessage", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Count {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Count", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Daily {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Daily", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Days {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Days", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_End {
            get {
                return ResourceManager.GetString("RecurrenceEditor_End", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Every {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Every", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_First {
            get {
                return ResourceManager.GetString("RecurrenceEditor_First", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Fourth {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Fourth", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Last {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Last", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Month {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Month", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_MonthExpander {
            get {
                return ResourceManager.GetString("RecurrenceEditor_MonthExpander", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Monthly {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Monthly", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_MonthPosition {
            get {
                return ResourceManager.GetString("RecurrenceEditor_MonthPosition", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Months {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Months", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_MonthWeek {
            get {
                return ResourceManager.GetString("RecurrenceEditor_MonthWeek", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Never {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Never", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_None {
            get {
                return ResourceManager.GetString("RecurrenceEditor_None", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_On {
            get {
                return ResourceManager.GetString("RecurrenceEditor_On", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_OnDay {
            get {
                return ResourceManager.GetString("RecurrenceEditor_OnDay", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Repeat {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Repeat", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_RepeatEvery {
            get {
                return ResourceManager.GetString("RecurrenceEditor_RepeatEvery", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_RepeatInterval {
            get {
                return ResourceManager.GetString("RecurrenceEditor_RepeatInterval", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Second {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Second", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_SummaryDay {
            get {
                return ResourceManager.GetString("RecurrenceEditor_SummaryDay", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_SummaryMonth {
            get {
                return ResourceManager.GetString("RecurrenceEditor_SummaryMonth", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_SummaryOn {
            get {
                return ResourceManager.GetString("RecurrenceEditor_SummaryOn", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_SummaryRepeat {
            get {
                return ResourceManager.GetString("RecurrenceEditor_SummaryRepeat", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_SummaryTimes {
            get {
                return ResourceManager.GetString("RecurrenceEditor_SummaryTimes", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_SummaryUntil {
            get {
                return ResourceManager.GetString("RecurrenceEditor_SummaryUntil", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_SummaryWeek {
            get {
                return ResourceManager.GetString("RecurrenceEditor_SummaryWeek", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_SummaryYear {
            get {
                return ResourceManager.GetString("RecurrenceEditor_SummaryYear", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Third {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Third", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Until {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Until", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Weekly {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Weekly", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Weeks {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Weeks", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_YearExpander {
            get {
                return ResourceManager.GetString("RecurrenceEditor_YearExpander", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Yearly {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Yearly", resourceCulture);
            }
        }
        
        internal static string RecurrenceEditor_Years {
            get {
                return ResourceManager.GetString("RecurrenceEditor_Years", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Align {
            get {
                return ResourceManager.GetString("RichTextEditor_Align", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Alignments {
            get {
                return ResourceManager.GetString("RichTextEditor_Alignments", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_AlignmentsDropDownCenter {
            get {
                return ResourceManager.GetString("RichTextEditor_AlignmentsDropDownCenter", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_AlignmentsDropDownJustify {
            get {
                return ResourceManager.GetString("RichTextEditor_AlignmentsDropDownJustify", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_AlignmentsDropDownLeft {
            get {
                return ResourceManager.GetString("RichTextEditor_AlignmentsDropDownLeft", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_AlignmentsDropDownRight {
            get {
                return ResourceManager.GetString("RichTextEditor_AlignmentsDropDownRight", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_AlternateHeader {
            get {
                return ResourceManager.GetString("RichTextEditor_AlternateHeader", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_AltText {
            get {
                return ResourceManager.GetString("RichTextEditor_AltText", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Audio_Display {
            get {
                return ResourceManager.GetString("RichTextEditor_Audio_Display", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Audio_Remove {
            get {
                return ResourceManager.GetString("RichTextEditor_Audio_Remove", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Audio_Replace {
            get {
                return ResourceManager.GetString("RichTextEditor_Audio_Replace", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_AudioDeviceUploadMessage {
            get {
                return ResourceManager.GetString("RichTextEditor_AudioDeviceUploadMessage", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_AudioUploadMessage {
            get {
                return ResourceManager.GetString("RichTextEditor_AudioUploadMessage", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_BackgroundColor {
            get {
                return ResourceManager.GetString("RichTextEditor_BackgroundColor", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Bold {
            get {
                return ResourceManager.GetString("RichTextEditor_Bold", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Browse {
            get {
                return ResourceManager.GetString("RichTextEditor_Browse", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_BulletFormatList {
            get {
                return ResourceManager.GetString("RichTextEditor_BulletFormatList", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_BulletFormatListCircle {
            get {
                return ResourceManager.GetString("RichTextEditor_BulletFormatListCircle", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_BulletFormatListDisc {
            get {
                return ResourceManager.GetString("RichTextEditor_BulletFormatListDisc", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_BulletFormatListNone {
            get {
                return ResourceManager.GetString("RichTextEditor_BulletFormatListNone", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_BulletFormatListSquare {
            get {
                return ResourceManager.GetString("RichTextEditor_BulletFormatListSquare", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Caption {
            get {
                return ResourceManager.GetString("RichTextEditor_Caption", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Cellpadding {
            get {
                return ResourceManager.GetString("RichTextEditor_Cellpadding", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Cellspacing {
            get {
                return ResourceManager.GetString("RichTextEditor_Cellspacing", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_CleanFormat {
            get {
                return ResourceManager.GetString("RichTextEditor_CleanFormat", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_ClearAll {
            get {
                return ResourceManager.GetString("RichTextEditor_ClearAll", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_ClearFormat {
            get {
                return ResourceManager.GetString("RichTextEditor_ClearFormat", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Columns {
            get {
                return ResourceManager.GetString("RichTextEditor_Columns", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Copy {
            get {
                return ResourceManager.GetString("RichTextEditor_Copy", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_CreateLink {
            get {
                return ResourceManager.GetString("RichTextEditor_CreateLink", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_CreateTable {
            get {
                return ResourceManager.GetString("RichTextEditor_CreateTable", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Cut {
            get {
                return ResourceManager.GetString("RichTextEditor_Cut", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_DeleteColumn {
            get {
                return ResourceManager.GetString("RichTextEditor_DeleteColumn", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_DeleteRow {
            get {
                return ResourceManager.GetString("RichTextEditor_DeleteRow", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_DialogCancel {
            get {
                return ResourceManager.GetString("RichTextEditor_DialogCancel", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_DialogInsert {
            get {
                return ResourceManager.GetString("RichTextEditor_DialogInsert", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_DialogUpdate {
            get {
                return ResourceManager.GetString("RichTextEditor_DialogUpdate", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Dimension {
            get {
                return ResourceManager.GetString("RichTextEditor_Dimension", resourceCulture);
            }
        }
        
        internal static string RichTextEditor_Display {
            get {
                return ResourceManager.GetString("RichTextEditor_Display", resourceCulture);
            }
        }
    }
}
