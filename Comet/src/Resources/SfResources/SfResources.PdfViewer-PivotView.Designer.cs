#pragma warning disable 1591

namespace Comet.Resources.SfResources {
    internal partial class SfResources {
        
        internal static string PdfViewer_Undo {
            get {
                return ResourceManager.GetString("PdfViewer_Undo", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Upload_Signature {
            get {
                return ResourceManager.GetString("PdfViewer_Upload_Signature", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Void {
            get {
                return ResourceManager.GetString("PdfViewer_Void", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Witness {
            get {
                return ResourceManager.GetString("PdfViewer_Witness", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Zoom {
            get {
                return ResourceManager.GetString("PdfViewer_Zoom", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ZoomIn {
            get {
                return ResourceManager.GetString("PdfViewer_ZoomIn", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ZoomInText {
            get {
                return ResourceManager.GetString("PdfViewer_ZoomInText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ZoomOut {
            get {
                return ResourceManager.GetString("PdfViewer_ZoomOut", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ZoomOutText {
            get {
                return ResourceManager.GetString("PdfViewer_ZoomOutText", resourceCulture);
            }
        }
        
        internal static string PivotView_Add {
            get {
                return ResourceManager.GetString("PivotView_Add", resourceCulture);
            }
        }
        
        internal static string PivotView_AddCondition {
            get {
                return ResourceManager.GetString("PivotView_AddCondition", resourceCulture);
            }
        }
        
        internal static string PivotView_AddFieldMessage {
            get {
                return ResourceManager.GetString("PivotView_AddFieldMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_AddToColumn {
            get {
                return ResourceManager.GetString("PivotView_AddToColumn", resourceCulture);
            }
        }
        
        internal static string PivotView_AddToFilter {
            get {
                return ResourceManager.GetString("PivotView_AddToFilter", resourceCulture);
            }
        }
        
        internal static string PivotView_AddToRow {
            get {
                return ResourceManager.GetString("PivotView_AddToRow", resourceCulture);
            }
        }
        
        internal static string PivotView_AddToValue {
            get {
                return ResourceManager.GetString("PivotView_AddToValue", resourceCulture);
            }
        }
        
        internal static string PivotView_After {
            get {
                return ResourceManager.GetString("PivotView_After", resourceCulture);
            }
        }
        
        internal static string PivotView_AfterOrEqualTo {
            get {
                return ResourceManager.GetString("PivotView_AfterOrEqualTo", resourceCulture);
            }
        }
        
        internal static string PivotView_Aggregate {
            get {
                return ResourceManager.GetString("PivotView_Aggregate", resourceCulture);
            }
        }
        
        internal static string PivotView_Alert {
            get {
                return ResourceManager.GetString("PivotView_Alert", resourceCulture);
            }
        }
        
        internal static string PivotView_All {
            get {
                return ResourceManager.GetString("PivotView_All", resourceCulture);
            }
        }
        
        internal static string PivotView_AllFields {
            get {
                return ResourceManager.GetString("PivotView_AllFields", resourceCulture);
            }
        }
        
        internal static string PivotView_AllValues {
            get {
                return ResourceManager.GetString("PivotView_AllValues", resourceCulture);
            }
        }
        
        internal static string PivotView_And {
            get {
                return ResourceManager.GetString("PivotView_And", resourceCulture);
            }
        }
        
        internal static string PivotView_Apply {
            get {
                return ResourceManager.GetString("PivotView_Apply", resourceCulture);
            }
        }
        
        internal static string PivotView_Area {
            get {
                return ResourceManager.GetString("PivotView_Area", resourceCulture);
            }
        }
        
        internal static string PivotView_Ascending {
            get {
                return ResourceManager.GetString("PivotView_Ascending", resourceCulture);
            }
        }
        
        internal static string PivotView_Auto {
            get {
                return ResourceManager.GetString("PivotView_Auto", resourceCulture);
            }
        }
        
        internal static string PivotView_Avg {
            get {
                return ResourceManager.GetString("PivotView_Avg", resourceCulture);
            }
        }
        
        internal static string PivotView_Bar {
            get {
                return ResourceManager.GetString("PivotView_Bar", resourceCulture);
            }
        }
        
        internal static string PivotView_BaseField {
            get {
                return ResourceManager.GetString("PivotView_BaseField", resourceCulture);
            }
        }
        
        internal static string PivotView_BaseItem {
            get {
                return ResourceManager.GetString("PivotView_BaseItem", resourceCulture);
            }
        }
        
        internal static string PivotView_Before {
            get {
                return ResourceManager.GetString("PivotView_Before", resourceCulture);
            }
        }
        
        internal static string PivotView_BeforeOrEqualTo {
            get {
                return ResourceManager.GetString("PivotView_BeforeOrEqualTo", resourceCulture);
            }
        }
        
        internal static string PivotView_BeginWith {
            get {
                return ResourceManager.GetString("PivotView_BeginWith", resourceCulture);
            }
        }
        
        internal static string PivotView_Between {
            get {
                return ResourceManager.GetString("PivotView_Between", resourceCulture);
            }
        }
        
        internal static string PivotView_Blank {
            get {
                return ResourceManager.GetString("PivotView_Blank", resourceCulture);
            }
        }
        
        internal static string PivotView_Bottom {
            get {
                return ResourceManager.GetString("PivotView_Bottom", resourceCulture);
            }
        }
        
        internal static string PivotView_Bubble {
            get {
                return ResourceManager.GetString("PivotView_Bubble", resourceCulture);
            }
        }
        
        internal static string PivotView_By {
            get {
                return ResourceManager.GetString("PivotView_By", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_ClearTooltipMessage {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_ClearTooltipMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_ConfirmMessage {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_ConfirmMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_DragDropMessage {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_DragDropMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_DragMessage {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_DragMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_DropMessage {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_DropMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_EditTooltipMessage {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_EditTooltipMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_ExampleWatermark {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_ExampleWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_ExistMessage {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_ExistMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_MobileWatermark {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_MobileWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_NameWatermark {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_NameWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_OLAPExampleWatermark {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_OLAPExampleWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_RemoveMessage {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_RemoveMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_CalculatedField_Tooltip {
            get {
                return ResourceManager.GetString("PivotView_CalculatedField_Tooltip", resourceCulture);
            }
        }
        
        internal static string PivotView_Cancel {
            get {
                return ResourceManager.GetString("PivotView_Cancel", resourceCulture);
            }
        }
        
        internal static string PivotView_Chart {
            get {
                return ResourceManager.GetString("PivotView_Chart", resourceCulture);
            }
        }
        
        internal static string PivotView_ChartType {
            get {
                return ResourceManager.GetString("PivotView_ChartType", resourceCulture);
            }
        }
        
        internal static string PivotView_ChartTypeSettings {
            get {
                return ResourceManager.GetString("PivotView_ChartTypeSettings", resourceCulture);
            }
        }
        
        internal static string PivotView_ChooseFieldMessage {
            get {
                return ResourceManager.GetString("PivotView_ChooseFieldMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Clear {
            get {
                return ResourceManager.GetString("PivotView_Clear", resourceCulture);
            }
        }
        
        internal static string PivotView_ClearFilter {
            get {
                return ResourceManager.GetString("PivotView_ClearFilter", resourceCulture);
            }
        }
        
        internal static string PivotView_Close {
            get {
                return ResourceManager.GetString("PivotView_Close", resourceCulture);
            }
        }
        
        internal static string PivotView_Collapse {
            get {
                return ResourceManager.GetString("PivotView_Collapse", resourceCulture);
            }
        }
        
        internal static string PivotView_Column {
            get {
                return ResourceManager.GetString("PivotView_Column", resourceCulture);
            }
        }
        
        internal static string PivotView_ColumnAxisWatermark {
            get {
                return ResourceManager.GetString("PivotView_ColumnAxisWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_ColumnPager {
            get {
                return ResourceManager.GetString("PivotView_ColumnPager", resourceCulture);
            }
        }
        
        internal static string PivotView_Columns {
            get {
                return ResourceManager.GetString("PivotView_Columns", resourceCulture);
            }
        }
        
        internal static string PivotView_ColumnsPerPage {
            get {
                return ResourceManager.GetString("PivotView_ColumnsPerPage", resourceCulture);
            }
        }
        
        internal static string PivotView_Combined {
            get {
                return ResourceManager.GetString("PivotView_Combined", resourceCulture);
            }
        }
        
        internal static string PivotView_ConditionalFormating {
            get {
                return ResourceManager.GetString("PivotView_ConditionalFormating", resourceCulture);
            }
        }
        
        internal static string PivotView_ConditionalFormatingMenu {
            get {
                return ResourceManager.GetString("PivotView_ConditionalFormatingMenu", resourceCulture);
            }
        }
        
        internal static string PivotView_ConditionalFormatting {
            get {
                return ResourceManager.GetString("PivotView_ConditionalFormatting", resourceCulture);
            }
        }
        
        internal static string PivotView_Contains {
            get {
                return ResourceManager.GetString("PivotView_Contains", resourceCulture);
            }
        }
        
        internal static string PivotView_Copy {
            get {
                return ResourceManager.GetString("PivotView_Copy", resourceCulture);
            }
        }
        
        internal static string PivotView_Count {
            get {
                return ResourceManager.GetString("PivotView_Count", resourceCulture);
            }
        }
        
        internal static string PivotView_CreateCalculatedField {
            get {
                return ResourceManager.GetString("PivotView_CreateCalculatedField", resourceCulture);
            }
        }
        
        internal static string PivotView_CSV {
            get {
                return ResourceManager.GetString("PivotView_CSV", resourceCulture);
            }
        }
        
        internal static string PivotView_Currency {
            get {
                return ResourceManager.GetString("PivotView_Currency", resourceCulture);
            }
        }
        
        internal static string PivotView_CurrencySymbol {
            get {
                return ResourceManager.GetString("PivotView_CurrencySymbol", resourceCulture);
            }
        }
        
        internal static string PivotView_Custom {
            get {
                return ResourceManager.GetString("PivotView_Custom", resourceCulture);
            }
        }
        
        internal static string PivotView_CustomFormat {
            get {
                return ResourceManager.GetString("PivotView_CustomFormat", resourceCulture);
            }
        }
        
        internal static string PivotView_CustomFormatMessage {
            get {
                return ResourceManager.GetString("PivotView_CustomFormatMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Date {
            get {
                return ResourceManager.GetString("PivotView_Date", resourceCulture);
            }
        }
        
        internal static string PivotView_DateTextMessage {
            get {
                return ResourceManager.GetString("PivotView_DateTextMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Days {
            get {
                return ResourceManager.GetString("PivotView_Days", resourceCulture);
            }
        }
        
        internal static string PivotView_DecimalPlaces {
            get {
                return ResourceManager.GetString("PivotView_DecimalPlaces", resourceCulture);
            }
        }
        
        internal static string PivotView_DeferLayoutUpdate {
            get {
                return ResourceManager.GetString("PivotView_DeferLayoutUpdate", resourceCulture);
            }
        }
        
        internal static string PivotView_Delete {
            get {
                return ResourceManager.GetString("PivotView_Delete", resourceCulture);
            }
        }
        
        internal static string PivotView_DeleteReport {
            get {
                return ResourceManager.GetString("PivotView_DeleteReport", resourceCulture);
            }
        }
        
        internal static string PivotView_Descending {
            get {
                return ResourceManager.GetString("PivotView_Descending", resourceCulture);
            }
        }
        
        internal static string PivotView_Details {
            get {
                return ResourceManager.GetString("PivotView_Details", resourceCulture);
            }
        }
        
        internal static string PivotView_DifferenceFrom {
            get {
                return ResourceManager.GetString("PivotView_DifferenceFrom", resourceCulture);
            }
        }
        
        internal static string PivotView_Dimension {
            get {
                return ResourceManager.GetString("PivotView_Dimension", resourceCulture);
            }
        }
        
        internal static string PivotView_DistinctCount {
            get {
                return ResourceManager.GetString("PivotView_DistinctCount", resourceCulture);
            }
        }
        
        internal static string PivotView_DoesNotBeginWith {
            get {
                return ResourceManager.GetString("PivotView_DoesNotBeginWith", resourceCulture);
            }
        }
        
        internal static string PivotView_DoesNotContains {
            get {
                return ResourceManager.GetString("PivotView_DoesNotContains", resourceCulture);
            }
        }
        
        internal static string PivotView_DoesNotEndsWith {
            get {
                return ResourceManager.GetString("PivotView_DoesNotEndsWith", resourceCulture);
            }
        }
        
        internal static string PivotView_DoesNotEquals {
            get {
                return ResourceManager.GetString("PivotView_DoesNotEquals", resourceCulture);
            }
        }
        
        internal static string PivotView_DoNotShowGrandTotals {
            get {
                return ResourceManager.GetString("PivotView_DoNotShowGrandTotals", resourceCulture);
            }
        }
        
        internal static string PivotView_DoNotShowSubtotals {
            get {
                return ResourceManager.GetString("PivotView_DoNotShowSubtotals", resourceCulture);
            }
        }
        
        internal static string PivotView_Doughnut {
            get {
                return ResourceManager.GetString("PivotView_Doughnut", resourceCulture);
            }
        }
        
        internal static string PivotView_Drag {
            get {
                return ResourceManager.GetString("PivotView_Drag", resourceCulture);
            }
        }
        
        internal static string PivotView_DragFieldsMessage {
            get {
                return ResourceManager.GetString("PivotView_DragFieldsMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_DrillThrough {
            get {
                return ResourceManager.GetString("PivotView_DrillThrough", resourceCulture);
            }
        }
        
        internal static string PivotView_DrillThroughErrorMessage {
            get {
                return ResourceManager.GetString("PivotView_DrillThroughErrorMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Edit {
            get {
                return ResourceManager.GetString("PivotView_Edit", resourceCulture);
            }
        }
        
        internal static string PivotView_EmptyRecordsMessage {
            get {
                return ResourceManager.GetString("PivotView_EmptyRecordsMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_EmptyReportMessage {
            get {
                return ResourceManager.GetString("PivotView_EmptyReportMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_EndAt {
            get {
                return ResourceManager.GetString("PivotView_EndAt", resourceCulture);
            }
        }
        
        internal static string PivotView_EndsWith {
            get {
                return ResourceManager.GetString("PivotView_EndsWith", resourceCulture);
            }
        }
        
        internal static string PivotView_EnterDate {
            get {
                return ResourceManager.GetString("PivotView_EnterDate", resourceCulture);
            }
        }
        
        internal static string PivotView_EnterReportNameMessage {
            get {
                return ResourceManager.GetString("PivotView_EnterReportNameMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_EnterValue {
            get {
                return ResourceManager.GetString("PivotView_EnterValue", resourceCulture);
            }
        }
        
        internal static string PivotView_Equals {
            get {
                return ResourceManager.GetString("PivotView_Equals", resourceCulture);
            }
        }
        
        internal static string PivotView_Error {
            get {
                return ResourceManager.GetString("PivotView_Error", resourceCulture);
            }
        }
        
        internal static string PivotView_Example {
            get {
                return ResourceManager.GetString("PivotView_Example", resourceCulture);
            }
        }
        
        internal static string PivotView_Excel {
            get {
                return ResourceManager.GetString("PivotView_Excel", resourceCulture);
            }
        }
        
        internal static string PivotView_Expand {
            get {
                return ResourceManager.GetString("PivotView_Expand", resourceCulture);
            }
        }
        
        internal static string PivotView_Export {
            get {
                return ResourceManager.GetString("PivotView_Export", resourceCulture);
            }
        }
        
        internal static string PivotView_Expression {
            get {
                return ResourceManager.GetString("PivotView_Expression", resourceCulture);
            }
        }
        
        internal static string PivotView_False {
            get {
                return ResourceManager.GetString("PivotView_False", resourceCulture);
            }
        }
        
        internal static string PivotView_FieldCaption {
            get {
                return ResourceManager.GetString("PivotView_FieldCaption", resourceCulture);
            }
        }
        
        internal static string PivotView_FieldCaptionMessage {
            get {
                return ResourceManager.GetString("PivotView_FieldCaptionMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_FieldCaptionWatermark {
            get {
                return ResourceManager.GetString("PivotView_FieldCaptionWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_FieldDropErrorMessage {
            get {
                return ResourceManager.GetString("PivotView_FieldDropErrorMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_FieldList {
            get {
                return ResourceManager.GetString("PivotView_FieldList", resourceCulture);
            }
        }
        
        internal static string PivotView_FieldName {
            get {
                return ResourceManager.GetString("PivotView_FieldName", resourceCulture);
            }
        }
        
        internal static string PivotView_FieldNameMessage {
            get {
                return ResourceManager.GetString("PivotView_FieldNameMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_FieldType {
            get {
                return ResourceManager.GetString("PivotView_FieldType", resourceCulture);
            }
        }
        
        internal static string PivotView_Filter {
            get {
                return ResourceManager.GetString("PivotView_Filter", resourceCulture);
            }
        }
        
        internal static string PivotView_FilterAxisWatermark {
            get {
                return ResourceManager.GetString("PivotView_FilterAxisWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_Filtered {
            get {
                return ResourceManager.GetString("PivotView_Filtered", resourceCulture);
            }
        }
        
        internal static string PivotView_Filters {
            get {
                return ResourceManager.GetString("PivotView_Filters", resourceCulture);
            }
        }
        
        internal static string PivotView_Format {
            get {
                return ResourceManager.GetString("PivotView_Format", resourceCulture);
            }
        }
        
        internal static string PivotView_FormatString {
            get {
                return ResourceManager.GetString("PivotView_FormatString", resourceCulture);
            }
        }
        
        internal static string PivotView_FormatType {
            get {
                return ResourceManager.GetString("PivotView_FormatType", resourceCulture);
            }
        }
        
        internal static string PivotView_Formula {
            get {
                return ResourceManager.GetString("PivotView_Formula", resourceCulture);
            }
        }
        
        internal static string PivotView_Funnel {
            get {
                return ResourceManager.GetString("PivotView_Funnel", resourceCulture);
            }
        }
        
        internal static string PivotView_GoToFirstPage {
            get {
                return ResourceManager.GetString("PivotView_GoToFirstPage", resourceCulture);
            }
        }
        
        internal static string PivotView_GoToLastPage {
            get {
                return ResourceManager.GetString("PivotView_GoToLastPage", resourceCulture);
            }
        }
        
        internal static string PivotView_GoToNextPage {
            get {
                return ResourceManager.GetString("PivotView_GoToNextPage", resourceCulture);
            }
        }
        
        internal static string PivotView_GoToPreviousPage {
            get {
                return ResourceManager.GetString("PivotView_GoToPreviousPage", resourceCulture);
            }
        }
        
        internal static string PivotView_GrandTotal {
            get {
                return ResourceManager.GetString("PivotView_GrandTotal", resourceCulture);
            }
        }
        
        internal static string PivotView_GrandTotalPositions {
            get {
                return ResourceManager.GetString("PivotView_GrandTotalPositions", resourceCulture);
            }
        }
        
        internal static string PivotView_GrandTotals {
            get {
                return ResourceManager.GetString("PivotView_GrandTotals", resourceCulture);
            }
        }
        
        internal static string PivotView_GreaterThan {
            get {
                return ResourceManager.GetString("PivotView_GreaterThan", resourceCulture);
            }
        }
        
        internal static string PivotView_GreaterThanOrEqualTo {
            get {
                return ResourceManager.GetString("PivotView_GreaterThanOrEqualTo", resourceCulture);
            }
        }
        
        internal static string PivotView_Group {
            get {
                return ResourceManager.GetString("PivotView_Group", resourceCulture);
            }
        }
        
        internal static string PivotView_GroupCaptionMessage {
            get {
                return ResourceManager.GetString("PivotView_GroupCaptionMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_GroupFieldCaptionMessage {
            get {
                return ResourceManager.GetString("PivotView_GroupFieldCaptionMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Grouping {
            get {
                return ResourceManager.GetString("PivotView_Grouping", resourceCulture);
            }
        }
        
        internal static string PivotView_GroupName {
            get {
                return ResourceManager.GetString("PivotView_GroupName", resourceCulture);
            }
        }
        
        internal static string PivotView_Hours {
            get {
                return ResourceManager.GetString("PivotView_Hours", resourceCulture);
            }
        }
        
        internal static string PivotView_Index {
            get {
                return ResourceManager.GetString("PivotView_Index", resourceCulture);
            }
        }
        
        internal static string PivotView_IntervalBy {
            get {
                return ResourceManager.GetString("PivotView_IntervalBy", resourceCulture);
            }
        }
        
        internal static string PivotView_InvalidFormat {
            get {
                return ResourceManager.GetString("PivotView_InvalidFormat", resourceCulture);
            }
        }
        
        internal static string PivotView_InvalidFormula {
            get {
                return ResourceManager.GetString("PivotView_InvalidFormula", resourceCulture);
            }
        }
        
        internal static string PivotView_InvalidGroupSelectionMessage {
            get {
                return ResourceManager.GetString("PivotView_InvalidGroupSelectionMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_JPEG {
            get {
                return ResourceManager.GetString("PivotView_JPEG", resourceCulture);
            }
        }
        
        internal static string PivotView_Label {
            get {
                return ResourceManager.GetString("PivotView_Label", resourceCulture);
            }
        }
        
        internal static string PivotView_LabelTextMessage {
            get {
                return ResourceManager.GetString("PivotView_LabelTextMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Left {
            get {
                return ResourceManager.GetString("PivotView_Left", resourceCulture);
            }
        }
        
        internal static string PivotView_LessThan {
            get {
                return ResourceManager.GetString("PivotView_LessThan", resourceCulture);
            }
        }
        
        internal static string PivotView_LessThanOrEqualTo {
            get {
                return ResourceManager.GetString("PivotView_LessThanOrEqualTo", resourceCulture);
            }
        }
        
        internal static string PivotView_Line {
            get {
                return ResourceManager.GetString("PivotView_Line", resourceCulture);
            }
        }
        
        internal static string PivotView_Loading {
            get {
                return ResourceManager.GetString("PivotView_Loading", resourceCulture);
            }
        }
        
        internal static string PivotView_LoadReport {
            get {
                return ResourceManager.GetString("PivotView_LoadReport", resourceCulture);
            }
        }
        
        internal static string PivotView_ManageRecords {
            get {
                return ResourceManager.GetString("PivotView_ManageRecords", resourceCulture);
            }
        }
        
        internal static string PivotView_Max {
            get {
                return ResourceManager.GetString("PivotView_Max", resourceCulture);
            }
        }
        
        internal static string PivotView_MdxQuery {
            get {
                return ResourceManager.GetString("PivotView_MdxQuery", resourceCulture);
            }
        }
        
        internal static string PivotView_Measure {
            get {
                return ResourceManager.GetString("PivotView_Measure", resourceCulture);
            }
        }
        
        internal static string PivotView_Median {
            get {
                return ResourceManager.GetString("PivotView_Median", resourceCulture);
            }
        }
        
        internal static string PivotView_Member {
            get {
                return ResourceManager.GetString("PivotView_Member", resourceCulture);
            }
        }
        
        internal static string PivotView_MemberLimitMessage {
            get {
                return ResourceManager.GetString("PivotView_MemberLimitMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_Min {
            get {
                return ResourceManager.GetString("PivotView_Min", resourceCulture);
            }
        }
        
        internal static string PivotView_Minutes {
            get {
                return ResourceManager.GetString("PivotView_Minutes", resourceCulture);
            }
        }
        
        internal static string PivotView_Months {
            get {
                return ResourceManager.GetString("PivotView_Months", resourceCulture);
            }
        }
        
        internal static string PivotView_MoreOption {
            get {
                return ResourceManager.GetString("PivotView_MoreOption", resourceCulture);
            }
        }
        
        internal static string PivotView_MultipleAxes {
            get {
                return ResourceManager.GetString("PivotView_MultipleAxes", resourceCulture);
            }
        }
        
        internal static string PivotView_MultipleAxisMode {
            get {
                return ResourceManager.GetString("PivotView_MultipleAxisMode", resourceCulture);
            }
        }
        
        internal static string PivotView_MultipleItems {
            get {
                return ResourceManager.GetString("PivotView_MultipleItems", resourceCulture);
            }
        }
        
        internal static string PivotView_NewReport {
            get {
                return ResourceManager.GetString("PivotView_NewReport", resourceCulture);
            }
        }
        
        internal static string PivotView_NewReportConfirmMessage {
            get {
                return ResourceManager.GetString("PivotView_NewReportConfirmMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_No {
            get {
                return ResourceManager.GetString("PivotView_No", resourceCulture);
            }
        }
        
        internal static string PivotView_NoFormatMessage {
            get {
                return ResourceManager.GetString("PivotView_NoFormatMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_NoInputMessage {
            get {
                return ResourceManager.GetString("PivotView_NoInputMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_NoMatchesMessage {
            get {
                return ResourceManager.GetString("PivotView_NoMatchesMessage", resourceCulture);
            }
        }
        
        internal static string PivotView_None {
            get {
                return ResourceManager.GetString("PivotView_None", resourceCulture);
            }
        }
        
        internal static string PivotView_NotBetween {
            get {
                return ResourceManager.GetString("PivotView_NotBetween", resourceCulture);
            }
        }
        
        internal static string PivotView_NotEquals {
            get {
                return ResourceManager.GetString("PivotView_NotEquals", resourceCulture);
            }
        }
        
        internal static string PivotView_NoValue {
            get {
                return ResourceManager.GetString("PivotView_NoValue", resourceCulture);
            }
        }
        
        internal static string PivotView_Null {
            get {
                return ResourceManager.GetString("PivotView_Null", resourceCulture);
            }
        }
        
        internal static string PivotView_Number {
            get {
                return ResourceManager.GetString("PivotView_Number", resourceCulture);
            }
        }
        
        internal static string PivotView_NumberFormat_ExampleWatermark {
            get {
                return ResourceManager.GetString("PivotView_NumberFormat_ExampleWatermark", resourceCulture);
            }
        }
        
        internal static string PivotView_NumberFormatMenu {
            get {
                return ResourceManager.GetString("PivotView_NumberFormatMenu", resourceCulture);
            }
        }
        
        internal static string PivotView_NumberFormatting {
            get {
                return ResourceManager.GetString("PivotView_NumberFormatting", resourceCulture);
            }
        }
        
        internal static string PivotView_Of {
            get {
                return ResourceManager.GetString("PivotView_Of", resourceCulture);
            }
        }
        
        internal static string PivotView_OK {
            get {
                return ResourceManager.GetString("PivotView_OK", resourceCulture);
            }
        }
        
        internal static string PivotView_OutOfRange {
            get {
                return ResourceManager.GetString("PivotView_OutOfRange", resourceCulture);
            }
        }
        
        internal static string PivotView_ParentHierarchy {
            get {
                return ResourceManager.GetString("PivotView_ParentHierarchy", resourceCulture);
            }
        }
        
        internal static string PivotView_Pareto {
            get {
                return ResourceManager.GetString("PivotView_Pareto", resourceCulture);
            }
        }
        
        internal static string PivotView_PDF {
            get {
                return ResourceManager.GetString("PivotView_PDF", resourceCulture);
            }
        }
        
        internal static string PivotView_Percent {
            get {
                return ResourceManager.GetString("PivotView_Percent", resourceCulture);
            }
        }
        
        internal static string PivotView_Percentage {
            get {
                return ResourceManager.GetString("PivotView_Percentage", resourceCulture);
            }
        }
        
        internal static string PivotView_PercentageOfColumnTotal {
            get {
                return ResourceManager.GetString("PivotView_PercentageOfColumnTotal", resourceCulture);
            }
        }
        
        internal static string PivotView_PercentageOfDifferenceFrom {
            get {
                return ResourceManager.GetString("PivotView_PercentageOfDifferenceFrom", resourceCulture);
            }
        }
        
        internal static string PivotView_PercentageOfGrandTotal {
            get {
                return ResourceManager.GetString("PivotView_PercentageOfGrandTotal", resourceCulture);
            }
        }
        
        internal static string PivotView_PercentageOfParentColumnTotal {
            get {
                return ResourceManager.GetString("PivotView_PercentageOfParentColumnTotal", resourceCulture);
            }
        }
        
        internal static string PivotView_PercentageOfParentRowTotal {
            get {
                return ResourceManager.GetString("PivotView_PercentageOfParentRowTotal", resourceCulture);
            }
        }
        
        internal static string PivotView_PercentageOfParentTotal {
            get {
                return ResourceManager.GetString("PivotView_PercentageOfParentTotal", resourceCulture);
            }
        }
        
        internal static string PivotView_PercentageOfRowTotal {
            get {
                return ResourceManager.GetString("PivotView_PercentageOfRowTotal", resourceCulture);
            }
        }
        
        internal static string PivotView_Pie {
            get {
                return ResourceManager.GetString("PivotView_Pie", resourceCulture);
            }
        }
        
        internal static string PivotView_PNG {
            get {
                return ResourceManager.GetString("PivotView_PNG", resourceCulture);
            }
        }
        
        internal static string PivotView_Polar {
            get {
                return ResourceManager.GetString("PivotView_Polar", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
