namespace Comet.Resources.SfResources {
    internal partial class SfResources {
        
        internal static string DocumentEditorContainer_FormFields {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_FormFields", resourceCulture);
            }
        }

        internal static string DocumentEditorContainer_H {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_H", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Header {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Header", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_HeaderAndFooter {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_HeaderAndFooter", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_HeaderFromTop {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_HeaderFromTop", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_HEADING1 {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_HEADING1", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_HEADING2 {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_HEADING2", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_HEADING3 {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_HEADING3", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Headings {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Headings", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Height {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Height", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_HidePropertiesPane {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_HidePropertiesPane", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Image {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Image", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_IncreaseIndent {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_IncreaseIndent", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Information {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Information", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Insert {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Insert", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Insert_Endnote {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Insert_Endnote", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Insert_Footnote {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Insert_Footnote", resourceCulture);
            }
        }

        internal static string DocumentEditorContainer_InsertABookmarkInASpecificPlaceInThisDocument {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsertABookmarkInASpecificPlaceInThisDocument", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsertATableIntoTheDocument {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsertATableIntoTheDocument", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsertColumnsToTheLeft {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsertColumnsToTheLeft", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsertColumnsToTheRight {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsertColumnsToTheRight", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsertInlinePictureFromAFile {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsertInlinePictureFromAFile", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsertOrDelete {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsertOrDelete", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsertRowsAbove {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsertRowsAbove", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsertRowsBelow {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsertRowsBelow", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsideBorders {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsideBorders", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsideHorizontalBorder {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsideHorizontalBorder", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_InsideVerticalBorder {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_InsideVerticalBorder", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ItalicTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ItalicTooltip", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_JustifyTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_JustifyTooltip", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Leader {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Leader", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Left {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Left", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_LeftBorder {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_LeftBorder", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Levels {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Levels", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_LineSpacing {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_LineSpacing", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Link {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Link", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_LinkToPreviousPages {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_LinkToPreviousPages", resourceCulture);
            }
        }

        internal static string DocumentEditorContainer_LocalClipboard {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_LocalClipboard", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Lowercase {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Lowercase", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ManageStyles {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ManageStyles", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_MergeCells {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_MergeCells", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_New {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_New", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_NewComment {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_NewComment", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_No {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_No", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_NoBorder {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_NoBorder", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Numbering {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Numbering", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_NumberOfHeadingOrOutlineLevelsToBeShownInTableOfContents {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_NumberOfHeadingOrOutlineLevelsToBeShownInTableOfContents", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Of {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Of", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Ok {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Ok", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Open {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Open", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_OpenADocument {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_OpenADocument", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_OpenThePageSetupDialog {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_OpenThePageSetupDialog", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Options {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Options", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_OutsideBorders {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_OutsideBorders", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Page {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Page", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_PageBreak {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_PageBreak", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_PageBreaks {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_PageBreaks", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_PageNumber {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_PageNumber", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_PageSetup {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_PageSetup", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Paragraph {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Paragraph", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Position {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Position", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_PrintLayout {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_PrintLayout", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Protections {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Protections", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ProvideAnOverviewOfYourDocumentByAddingATableOfContents {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ProvideAnOverviewOfYourDocumentByAddingATableOfContents", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ReadOnly {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ReadOnly", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Redo {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Redo", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_RedoTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_RedoTooltip", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_RegularTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_RegularTooltip", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_RemovedIgnore {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_RemovedIgnore", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_RemovedIgnoreExceptions {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_RemovedIgnoreExceptions", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_RestrictEditing {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_RestrictEditing", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Right {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Right", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_RightAlignPageNumbers {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_RightAlignPageNumbers", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_RightAlignPageNumbersInTableOfContents {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_RightAlignPageNumbersInTableOfContents", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_RightBorder {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_RightBorder", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_SectionBreak {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_SectionBreak", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_SectionBreakContinuous {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_SectionBreakContinuous", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_SectionBreaks {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_SectionBreaks", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_SentenceCase {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_SentenceCase", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ShowComments {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ShowComments", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ShowHiddenMarks {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ShowHiddenMarks", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ShowPageNumbers {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ShowPageNumbers", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ShowPageNumbersInTableOfContents {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ShowPageNumbersInTableOfContents", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ShowPropertiesPane {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ShowPropertiesPane", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Single {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Single", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_SpellCheck {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_SpellCheck", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Strikethrough {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Strikethrough", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Styles {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Styles", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_SubscriptTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_SubscriptTooltip", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_SuperscriptTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_SuperscriptTooltip", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Table {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Table", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_TableOfContents {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_TableOfContents", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Tabs {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Tabs", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_TabStopPosition {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_TabStopPosition", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_TabStopsCleared {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_TabStopsCleared", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Text {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Text", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_TextForm {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_TextForm", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_TextHighlightColor {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_TextHighlightColor", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ToggleBetweenTheInternalClipboardAndSystemClipboard {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ToggleBetweenTheInternalClipboardAndSystemClipboard", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ToggleCase {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ToggleCase", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Top {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Top", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_TopBorder {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_TopBorder", resourceCulture);
            }
        }

        internal static string DocumentEditorContainer_Track_changes {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Track_changes", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_TrackChanges {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_TrackChanges", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Trackedchanges {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Trackedchanges", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_UnderlineErrors {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_UnderlineErrors", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_UnderlineTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_UnderlineTooltip", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Undo {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Undo", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_UndoTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_UndoTooltip", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_UnsupportedHyperLink {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_UnsupportedHyperLink", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Update {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Update", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_UpdateCrossReferenceFields {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_UpdateCrossReferenceFields", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_UpdateFields {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_UpdateFields", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_UploadFromComputer {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_UploadFromComputer", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Uppercase {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Uppercase", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_UseHyperlinks {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_UseHyperlinks", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_UseHyperlinksInsteadOfPageNumbers {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_UseHyperlinksInsteadOfPageNumbers", resourceCulture);
            }
        }

        internal static string DocumentEditorContainer_W {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_W", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_WebLayout {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_WebLayout", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Width {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Width", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_Yes {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Yes", resourceCulture);
            }
        }
        
        internal static string DocumentEditorContainer_ZoomLevel {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ZoomLevel", resourceCulture);
            }
        }

        internal static string DropDownList_ActionFailureTemplate {
            get {
                return ResourceManager.GetString("DropDownList_ActionFailureTemplate", resourceCulture);
            }
        }
        
        internal static string DropDownList_NoRecordsTemplate {
            get {
                return ResourceManager.GetString("DropDownList_NoRecordsTemplate", resourceCulture);
            }
        }

        internal static string DropDownTree_NoRecords {
            get {
                return ResourceManager.GetString("DropDownTree_NoRecords", resourceCulture);
            }
        }
        
        internal static string DropDownTree_RequestFailed {
            get {
                return ResourceManager.GetString("DropDownTree_RequestFailed", resourceCulture);
            }
        }
        
        internal static string DropDownTree_SelectAll {
            get {
                return ResourceManager.GetString("DropDownTree_SelectAll", resourceCulture);
            }
        }
        
        internal static string DropDownTree_UnSelectAll {
            get {
                return ResourceManager.GetString("DropDownTree_UnSelectAll", resourceCulture);
            }
        }
        
        internal static string FileManager_AccessDenied {
            get {
                return ResourceManager.GetString("FileManager_AccessDenied", resourceCulture);
            }
        }
        
        internal static string FileManager_AccessDetails {
            get {
                return ResourceManager.GetString("FileManager_AccessDetails", resourceCulture);
            }
        }
        
        internal static string FileManager_AccessMessage {
            get {
                return ResourceManager.GetString("FileManager_AccessMessage", resourceCulture);
            }
        }
        
        internal static string FileManager_ApplyAllLabel {
            get {
                return ResourceManager.GetString("FileManager_ApplyAllLabel", resourceCulture);
            }
        }
        
        internal static string FileManager_Ascending {
            get {
                return ResourceManager.GetString("FileManager_Ascending", resourceCulture);
            }
        }
        
        internal static string FileManager_ButtonCancel {
            get {
                return ResourceManager.GetString("FileManager_ButtonCancel", resourceCulture);
            }
        }
        
        internal static string FileManager_ButtonCreate {
            get {
                return ResourceManager.GetString("FileManager_ButtonCreate", resourceCulture);
            }
        }
        
        internal static string FileManager_ButtonKeepBoth {
            get {
                return ResourceManager.GetString("FileManager_ButtonKeepBoth", resourceCulture);
            }
        }
        
        internal static string FileManager_ButtonNo {
            get {
                return ResourceManager.GetString("FileManager_ButtonNo", resourceCulture);
            }
        }
        
        internal static string FileManager_ButtonOk {
            get {
                return ResourceManager.GetString("FileManager_ButtonOk", resourceCulture);
            }
        }
        
        internal static string FileManager_ButtonReplace {
            get {
                return ResourceManager.GetString("FileManager_ButtonReplace", resourceCulture);
            }
        }
        
        internal static string FileManager_ButtonSave {
            get {
                return ResourceManager.GetString("FileManager_ButtonSave", resourceCulture);
            }
        }
        
        internal static string FileManager_ButtonSkip {
            get {
                return ResourceManager.GetString("FileManager_ButtonSkip", resourceCulture);
            }
        }
        
        internal static string FileManager_ButtonYes {
            get {
                return ResourceManager.GetString("FileManager_ButtonYes", resourceCulture);
            }
        }
        
        internal static string FileManager_ContentDelete {
            get {
                return ResourceManager.GetString("FileManager_ContentDelete", resourceCulture);
            }
        }
        
        internal static string FileManager_ContentDuplicate {
            get {
                return ResourceManager.GetString("FileManager_ContentDuplicate", resourceCulture);
            }
        }
        
        internal static string FileManager_ContentFolderDelete {
            get {
                return ResourceManager.GetString("FileManager_ContentFolderDelete", resourceCulture);
            }
        }
        
        internal static string FileManager_ContentMultipleDelete {
            get {
                return ResourceManager.GetString("FileManager_ContentMultipleDelete", resourceCulture);
            }
        }
        
        internal static string FileManager_ContentNewFolder {
            get {
                return ResourceManager.GetString("FileManager_ContentNewFolder", resourceCulture);
            }
        }
        
        internal static string FileManager_ContentRename {
            get {
                return ResourceManager.GetString("FileManager_ContentRename", resourceCulture);
            }
        }
        
        internal static string FileManager_ContentRenameConfirmation {
            get {
                return ResourceManager.GetString("FileManager_ContentRenameConfirmation", resourceCulture);
            }
        }
        
        internal static string FileManager_ContentRetry {
            get {
                return ResourceManager.GetString("FileManager_ContentRetry", resourceCulture);
            }
        }
        
        internal static string FileManager_Copy {
            get {
                return ResourceManager.GetString("FileManager_Copy", resourceCulture);
            }
        }
        
        internal static string FileManager_Created {
            get {
                return ResourceManager.GetString("FileManager_Created", resourceCulture);
            }
        }
        
        internal static string FileManager_Cut {
            get {
                return ResourceManager.GetString("FileManager_Cut", resourceCulture);
            }
        }
        
        internal static string FileManager_DateCreated {
            get {
                return ResourceManager.GetString("FileManager_DateCreated", resourceCulture);
            }
        }
        
        internal static string FileManager_DateModified {
            get {
                return ResourceManager.GetString("FileManager_DateModified", resourceCulture);
            }
        }
        
        internal static string FileManager_Delete {
            get {
                return ResourceManager.GetString("FileManager_Delete", resourceCulture);
            }
        }
        
        internal static string FileManager_Descending {
            get {
                return ResourceManager.GetString("FileManager_Descending", resourceCulture);
            }
        }
        
        internal static string FileManager_Details {
            get {
                return ResourceManager.GetString("FileManager_Details", resourceCulture);
            }
        }
        
        internal static string FileManager_Download {
            get {
                return ResourceManager.GetString("FileManager_Download", resourceCulture);
            }
        }
        
        internal static string FileManager_Error {
            get {
                return ResourceManager.GetString("FileManager_Error", resourceCulture);
            }
        }
        
        internal static string FileManager_FileUpload {
            get {
                return ResourceManager.GetString("FileManager_FileUpload", resourceCulture);
            }
        }
        
        internal static string FileManager_FilterEmpty {
            get {
                return ResourceManager.GetString("FileManager_FilterEmpty", resourceCulture);
            }
        }
        
        internal static string FileManager_FilterKey {
            get {
                return ResourceManager.GetString("FileManager_FilterKey", resourceCulture);
            }
        }
        
        internal static string FileManager_FolderEmpty {
            get {
                return ResourceManager.GetString("FileManager_FolderEmpty", resourceCulture);
            }
        }
        
        internal static string FileManager_HeaderDelete {
            get {
                return ResourceManager.GetString("FileManager_HeaderDelete", resourceCulture);
            }
        }
        
        internal static string FileManager_HeaderDuplicate {
            get {
                return ResourceManager.GetString("FileManager_HeaderDuplicate", resourceCulture);
            }
        }
        
        internal static string FileManager_HeaderFolderDelete {
            get {
                return ResourceManager.GetString("FileManager_HeaderFolderDelete", resourceCulture);
            }
        }
        
        internal static string FileManager_HeaderMultipleDelete {
            get {
                return ResourceManager.GetString("FileManager_HeaderMultipleDelete", resourceCulture);
            }
        }
        
        internal static string FileManager_HeaderNewFolder {
            get {
                return ResourceManager.GetString("FileManager_HeaderNewFolder", resourceCulture);
            }
        }
        
        internal static string FileManager_HeaderRename {
            get {
                return ResourceManager.GetString("FileManager_HeaderRename", resourceCulture);
            }
        }
        
        internal static string FileManager_HeaderRenameConfirmation {
            get {
                return ResourceManager.GetString("FileManager_HeaderRenameConfirmation", resourceCulture);
            }
        }
        
        internal static string FileManager_HeaderRetry {
            get {
                return ResourceManager.GetString("FileManager_HeaderRetry", resourceCulture);
            }
        }
        
        internal static string FileManager_HeaderUpload {
            get {
                return ResourceManager.GetString("FileManager_HeaderUpload", resourceCulture);
            }
        }
        
        internal static string FileManager_ItemSelection {
            get {
                return ResourceManager.GetString("FileManager_ItemSelection", resourceCulture);
            }
        }
        
        internal static string FileManager_ItemsSelection {
            get {
                return ResourceManager.GetString("FileManager_ItemsSelection", resourceCulture);
            }
        }
        
        internal static string FileManager_KB {
            get {
                return ResourceManager.GetString("FileManager_KB", resourceCulture);
            }
        }
        
        internal static string FileManager_Location {
            get {
                return ResourceManager.GetString("FileManager_Location", resourceCulture);
            }
        }
        
        internal static string FileManager_Modified {
            get {
                return ResourceManager.GetString("FileManager_Modified", resourceCulture);
            }
        }
        
        internal static string FileManager_Name {
            get {
                return ResourceManager.GetString("FileManager_Name", resourceCulture);
            }
        }
        
        internal static string FileManager_NetworkError {
            get {
                return ResourceManager.GetString("FileManager_NetworkError", resourceCulture);
            }
        }
        
        internal static string FileManager_NewFolder {
            get {
                return ResourceManager.GetString("FileManager_NewFolder", resourceCulture);
            }
        }
        
        internal static string FileManager_None {
            get {
                return ResourceManager.GetString("FileManager_None", resourceCulture);
            }
        }
        
        internal static string FileManager_Open {
            get {
                return ResourceManager.GetString("FileManager_Open", resourceCulture);
            }
        }
        
        internal static string FileManager_Paste {
            get {
                return ResourceManager.GetString("FileManager_Paste", resourceCulture);
            }
        }
        
        internal static string FileManager_Path {
            get {
                return ResourceManager.GetString("FileManager_Path", resourceCulture);
            }
        }
        
        internal static string FileManager_Permission {
            get {
                return ResourceManager.GetString("FileManager_Permission", resourceCulture);
            }
        }
        
        internal static string FileManager_Refresh {
            get {
                return ResourceManager.GetString("FileManager_Refresh", resourceCulture);
            }
        }
        
        internal static string FileManager_Rename {
            get {
                return ResourceManager.GetString("FileManager_Rename", resourceCulture);
            }
        }
    }
}
