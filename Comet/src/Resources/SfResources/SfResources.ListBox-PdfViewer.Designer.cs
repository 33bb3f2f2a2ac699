namespace Comet.Resources.SfResources {
    internal partial class SfResources {
        
        internal static string ListBox_MoveDown {
            get {
                return ResourceManager.GetString("ListBox_MoveDown", resourceCulture);
            }
        }
        
        internal static string ListBox_MoveFrom {
            get {
                return ResourceManager.GetString("ListBox_MoveFrom", resourceCulture);
            }
        }
        
        internal static string ListBox_MoveTo {
            get {
                return ResourceManager.GetString("ListBox_MoveTo", resourceCulture);
            }
        }
        
        internal static string ListBox_MoveUp {
            get {
                return ResourceManager.GetString("ListBox_MoveUp", resourceCulture);
            }
        }
        
        internal static string ListBox_NoRecordsTemplate {
            get {
                return ResourceManager.GetString("ListBox_NoRecordsTemplate", resourceCulture);
            }
        }
        
        internal static string ListBox_SelectAllText {
            get {
                return ResourceManager.GetString("ListBox_SelectAllText", resourceCulture);
            }
        }
        
        internal static string ListBox_UnSelectAllText {
            get {
                return ResourceManager.GetString("ListBox_UnSelectAllText", resourceCulture);
            }
        }
        
        internal static string Maps_ImageNotFound {
            get {
                return ResourceManager.GetString("Maps_ImageNotFound", resourceCulture);
            }
        }
        
        internal static string Maps_Pan {
            get {
                return ResourceManager.GetString("Maps_Pan", resourceCulture);
            }
        }
        
        internal static string Maps_Reset {
            get {
                return ResourceManager.GetString("Maps_Reset", resourceCulture);
            }
        }
        
        internal static string Maps_Zoom {
            get {
                return ResourceManager.GetString("Maps_Zoom", resourceCulture);
            }
        }
        
        internal static string Maps_ZoomIn {
            get {
                return ResourceManager.GetString("Maps_ZoomIn", resourceCulture);
            }
        }
        
        internal static string Maps_ZoomOut {
            get {
                return ResourceManager.GetString("Maps_ZoomOut", resourceCulture);
            }
        }
        
        internal static string Mention_NoRecordsTemplate {
            get {
                return ResourceManager.GetString("Mention_NoRecordsTemplate", resourceCulture);
            }
        }
        
        internal static string Message_Close {
            get {
                return ResourceManager.GetString("Message_Close", resourceCulture);
            }
        }
        
        internal static string MultiSelect_ActionFailureTemplate {
            get {
                return ResourceManager.GetString("MultiSelect_ActionFailureTemplate", resourceCulture);
            }
        }
        
        internal static string MultiSelect_NoRecordsTemplate {
            get {
                return ResourceManager.GetString("MultiSelect_NoRecordsTemplate", resourceCulture);
            }
        }
        
        internal static string MultiSelect_OverflowCountTemplate {
            get {
                return ResourceManager.GetString("MultiSelect_OverflowCountTemplate", resourceCulture);
            }
        }
        
        internal static string MultiSelect_SelectAllText {
            get {
                return ResourceManager.GetString("MultiSelect_SelectAllText", resourceCulture);
            }
        }
        
        internal static string MultiSelect_TotalCountTemplate {
            get {
                return ResourceManager.GetString("MultiSelect_TotalCountTemplate", resourceCulture);
            }
        }
        
        internal static string MultiSelect_UnSelectAllText {
            get {
                return ResourceManager.GetString("MultiSelect_UnSelectAllText", resourceCulture);
            }
        }
        
        internal static string NumericTextBox_DecrementTitle {
            get {
                return ResourceManager.GetString("NumericTextBox_DecrementTitle", resourceCulture);
            }
        }
        
        internal static string NumericTextBox_IncrementTitle {
            get {
                return ResourceManager.GetString("NumericTextBox_IncrementTitle", resourceCulture);
            }
        }
        
        internal static string Pager_All {
            get {
                return ResourceManager.GetString("Pager_All", resourceCulture);
            }
        }
        
        internal static string Pager_CurrentPageInfo {
            get {
                return ResourceManager.GetString("Pager_CurrentPageInfo", resourceCulture);
            }
        }
        
        internal static string Pager_ExternalMessage {
            get {
                return ResourceManager.GetString("Pager_ExternalMessage", resourceCulture);
            }
        }
        
        internal static string Pager_FirstPageTooltip {
            get {
                return ResourceManager.GetString("Pager_FirstPageTooltip", resourceCulture);
            }
        }
        
        internal static string Pager_GotoPageARIA {
            get {
                return ResourceManager.GetString("Pager_GotoPageARIA", resourceCulture);
            }
        }
        
        internal static string Pager_Items {
            get {
                return ResourceManager.GetString("Pager_Items", resourceCulture);
            }
        }
        
        internal static string Pager_LastPageTooltip {
            get {
                return ResourceManager.GetString("Pager_LastPageTooltip", resourceCulture);
            }
        }
        
        internal static string Pager_NextPagerTooltip {
            get {
                return ResourceManager.GetString("Pager_NextPagerTooltip", resourceCulture);
            }
        }
        
        internal static string Pager_NextPageTooltip {
            get {
                return ResourceManager.GetString("Pager_NextPageTooltip", resourceCulture);
            }
        }
        
        internal static string Pager_Of {
            get {
                return ResourceManager.GetString("Pager_Of", resourceCulture);
            }
        }
        
        internal static string Pager_Page {
            get {
                return ResourceManager.GetString("Pager_Page", resourceCulture);
            }
        }
        
        internal static string Pager_PagerAllDropDown {
            get {
                return ResourceManager.GetString("Pager_PagerAllDropDown", resourceCulture);
            }
        }
        
        internal static string Pager_PagerDropDown {
            get {
                return ResourceManager.GetString("Pager_PagerDropDown", resourceCulture);
            }
        }
        
        internal static string Pager_PagerDropDownARIA {
            get {
                return ResourceManager.GetString("Pager_PagerDropDownARIA", resourceCulture);
            }
        }
        
        internal static string Pager_Pages {
            get {
                return ResourceManager.GetString("Pager_Pages", resourceCulture);
            }
        }
        
        internal static string Pager_PreviousPagerTooltip {
            get {
                return ResourceManager.GetString("Pager_PreviousPagerTooltip", resourceCulture);
            }
        }
        
        internal static string Pager_PreviousPageTooltip {
            get {
                return ResourceManager.GetString("Pager_PreviousPageTooltip", resourceCulture);
            }
        }
        
        internal static string Pager_ShowPages {
            get {
                return ResourceManager.GetString("Pager_ShowPages", resourceCulture);
            }
        }
        
        internal static string Pager_TotalItemsInfo {
            get {
                return ResourceManager.GetString("Pager_TotalItemsInfo", resourceCulture);
            }
        }
        
        internal static string PdfViewer {
            get {
                return ResourceManager.GetString("PdfViewer", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Accepted {
            get {
                return ResourceManager.GetString("PdfViewer_Accepted", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Add {
            get {
                return ResourceManager.GetString("PdfViewer_Add", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AddArrow {
            get {
                return ResourceManager.GetString("PdfViewer_AddArrow", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AddCircle {
            get {
                return ResourceManager.GetString("PdfViewer_AddCircle", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AddComment {
            get {
                return ResourceManager.GetString("PdfViewer_AddComment", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AddComments {
            get {
                return ResourceManager.GetString("PdfViewer_AddComments", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Addline {
            get {
                return ResourceManager.GetString("PdfViewer_Addline", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AddPolygon {
            get {
                return ResourceManager.GetString("PdfViewer_AddPolygon", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AddRectangle {
            get {
                return ResourceManager.GetString("PdfViewer_AddRectangle", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AddReply {
            get {
                return ResourceManager.GetString("PdfViewer_AddReply", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AddShapes {
            get {
                return ResourceManager.GetString("PdfViewer_AddShapes", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AddStamp {
            get {
                return ResourceManager.GetString("PdfViewer_AddStamp", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AlignLeft {
            get {
                return ResourceManager.GetString("PdfViewer_AlignLeft", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AlignRight {
            get {
                return ResourceManager.GetString("PdfViewer_AlignRight", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Annotation {
            get {
                return ResourceManager.GetString("PdfViewer_Annotation", resourceCulture);
            }
        }
        
        internal static string PdfViewer_AnnotationEditText {
            get {
                return ResourceManager.GetString("PdfViewer_AnnotationEditText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Apply {
            get {
                return ResourceManager.GetString("PdfViewer_Apply", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Approved {
            get {
                return ResourceManager.GetString("PdfViewer_Approved", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Automatic {
            get {
                return ResourceManager.GetString("PdfViewer_Automatic", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Bold {
            get {
                return ResourceManager.GetString("PdfViewer_Bold", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Bookmarks {
            get {
                return ResourceManager.GetString("PdfViewer_Bookmarks", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Browse_Signature_Image {
            get {
                return ResourceManager.GetString("PdfViewer_Browse_Signature_Image", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Calibrate {
            get {
                return ResourceManager.GetString("PdfViewer_Calibrate", resourceCulture);
            }
        }
        
        internal static string PdfViewer_CalibrateArea {
            get {
                return ResourceManager.GetString("PdfViewer_CalibrateArea", resourceCulture);
            }
        }
        
        internal static string PdfViewer_CalibrateDistance {
            get {
                return ResourceManager.GetString("PdfViewer_CalibrateDistance", resourceCulture);
            }
        }
        
        internal static string PdfViewer_CalibratePerimeter {
            get {
                return ResourceManager.GetString("PdfViewer_CalibratePerimeter", resourceCulture);
            }
        }
        
        internal static string PdfViewer_CalibrateRadius {
            get {
                return ResourceManager.GetString("PdfViewer_CalibrateRadius", resourceCulture);
            }
        }
        
        internal static string PdfViewer_CalibrateVolume {
            get {
                return ResourceManager.GetString("PdfViewer_CalibrateVolume", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Cancel {
            get {
                return ResourceManager.GetString("PdfViewer_Cancel", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Cancelled {
            get {
                return ResourceManager.GetString("PdfViewer_Cancelled", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Center {
            get {
                return ResourceManager.GetString("PdfViewer_Center", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ChangeThickness {
            get {
                return ResourceManager.GetString("PdfViewer_ChangeThickness", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Clear {
            get {
                return ResourceManager.GetString("PdfViewer_Clear", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Clienterror {
            get {
                return ResourceManager.GetString("PdfViewer_Clienterror", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Close {
            get {
                return ResourceManager.GetString("PdfViewer_Close", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Closed {
            get {
                return ResourceManager.GetString("PdfViewer_Closed", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ClosedArrow {
            get {
                return ResourceManager.GetString("PdfViewer_ClosedArrow", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ColorEdit {
            get {
                return ResourceManager.GetString("PdfViewer_ColorEdit", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Comment {
            get {
                return ResourceManager.GetString("PdfViewer_Comment", resourceCulture);
            }
        }
        
        internal static string PdfViewer_CommentPanel {
            get {
                return ResourceManager.GetString("PdfViewer_CommentPanel", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Comments {
            get {
                return ResourceManager.GetString("PdfViewer_Comments", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Completed {
            get {
                return ResourceManager.GetString("PdfViewer_Completed", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Confidential {
            get {
                return ResourceManager.GetString("PdfViewer_Confidential", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Copy {
            get {
                return ResourceManager.GetString("PdfViewer_Copy", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Create {
            get {
                return ResourceManager.GetString("PdfViewer_Create", resourceCulture);
            }
        }
        
        internal static string PdfViewer_CustomStamp {
            get {
                return ResourceManager.GetString("PdfViewer_CustomStamp", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Cut {
            get {
                return ResourceManager.GetString("PdfViewer_Cut", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Delete {
            get {
                return ResourceManager.GetString("PdfViewer_Delete", resourceCulture);
            }
        }
        
        internal static string PdfViewer_DeleteContext {
            get {
                return ResourceManager.GetString("PdfViewer_DeleteContext", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Depth {
            get {
                return ResourceManager.GetString("PdfViewer_Depth", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Diamond {
            get {
                return ResourceManager.GetString("PdfViewer_Diamond", resourceCulture);
            }
        }
        
        internal static string PdfViewer_DiamondArrow {
            get {
                return ResourceManager.GetString("PdfViewer_DiamondArrow", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Download {
            get {
                return ResourceManager.GetString("PdfViewer_Download", resourceCulture);
            }
        }
        
        internal static string PdfViewer_DownloadFile {
            get {
                return ResourceManager.GetString("PdfViewer_DownloadFile", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Draft {
            get {
                return ResourceManager.GetString("PdfViewer_Draft", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Draw_hand_Signature {
            get {
                return ResourceManager.GetString("PdfViewer_Draw_hand_Signature", resourceCulture);
            }
        }
        
        internal static string PdfViewer_DrawInk {
            get {
                return ResourceManager.GetString("PdfViewer_DrawInk", resourceCulture);
            }
        }
        
        internal static string PdfViewer_DrawSignature {
            get {
                return ResourceManager.GetString("PdfViewer_DrawSignature", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Dynamic {
            get {
                return ResourceManager.GetString("PdfViewer_Dynamic", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Edit {
            get {
                return ResourceManager.GetString("PdfViewer_Edit", resourceCulture);
            }
        }
        
        internal static string PdfViewer_EndArrow {
            get {
                return ResourceManager.GetString("PdfViewer_EndArrow", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Enter_Signature_as_Name {
            get {
                return ResourceManager.GetString("PdfViewer_Enter_Signature_as_Name", resourceCulture);
            }
        }
        
        internal static string PdfViewer_EnterPassword {
            get {
                return ResourceManager.GetString("PdfViewer_EnterPassword", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ExportAnnotations {
            get {
                return ResourceManager.GetString("PdfViewer_ExportAnnotations", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ExportFailed {
            get {
                return ResourceManager.GetString("PdfViewer_ExportFailed", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ExportXFDF {
            get {
                return ResourceManager.GetString("PdfViewer_ExportXFDF", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FileCorrupted {
            get {
                return ResourceManager.GetString("PdfViewer_FileCorrupted", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FileCorruptedContent {
            get {
                return ResourceManager.GetString("PdfViewer_FileCorruptedContent", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FileNotFound {
            get {
                return ResourceManager.GetString("PdfViewer_FileNotFound", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FillColor {
            get {
                return ResourceManager.GetString("PdfViewer_FillColor", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Final {
            get {
                return ResourceManager.GetString("PdfViewer_Final", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Findindocument {
            get {
                return ResourceManager.GetString("PdfViewer_Findindocument", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FirstText {
            get {
                return ResourceManager.GetString("PdfViewer_FirstText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FitHeight {
            get {
                return ResourceManager.GetString("PdfViewer_FitHeight", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FitPage {
            get {
                return ResourceManager.GetString("PdfViewer_FitPage", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FitWidth {
            get {
                return ResourceManager.GetString("PdfViewer_FitWidth", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FontColor {
            get {
                return ResourceManager.GetString("PdfViewer_FontColor", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FontFamily {
            get {
                return ResourceManager.GetString("PdfViewer_FontFamily", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FontSize {
            get {
                return ResourceManager.GetString("PdfViewer_FontSize", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ForComment {
            get {
                return ResourceManager.GetString("PdfViewer_ForComment", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ForPublicRelease {
            get {
                return ResourceManager.GetString("PdfViewer_ForPublicRelease", resourceCulture);
            }
        }
        
        internal static string PdfViewer_FreeText {
            get {
                return ResourceManager.GetString("PdfViewer_FreeText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_GoToFirstPage {
            get {
                return ResourceManager.GetString("PdfViewer_GoToFirstPage", resourceCulture);
            }
        }
        
        internal static string PdfViewer_GoToLastPage {
            get {
                return ResourceManager.GetString("PdfViewer_GoToLastPage", resourceCulture);
            }
        }
        
        internal static string PdfViewer_GoToPage {
            get {
                return ResourceManager.GetString("PdfViewer_GoToPage", resourceCulture);
            }
        }
        
        internal static string PdfViewer_HandwrittenSignatureDialogHeaderText {
            get {
                return ResourceManager.GetString("PdfViewer_HandwrittenSignatureDialogHeaderText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Highlight {
            get {
                return ResourceManager.GetString("PdfViewer_Highlight", resourceCulture);
            }
        }
        
        internal static string PdfViewer_HighlightContext {
            get {
                return ResourceManager.GetString("PdfViewer_HighlightContext", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ImportAnnotations {
            get {
                return ResourceManager.GetString("PdfViewer_ImportAnnotations", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ImportFailed {
            get {
                return ResourceManager.GetString("PdfViewer_ImportFailed", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ImportXFDF {
            get {
                return ResourceManager.GetString("PdfViewer_ImportXFDF", resourceCulture);
            }
        }
        
        internal static string PdfViewer_InformationOnly {
            get {
                return ResourceManager.GetString("PdfViewer_InformationOnly", resourceCulture);
            }
        }
        
        internal static string PdfViewer_InitialHere {
            get {
                return ResourceManager.GetString("PdfViewer_InitialHere", resourceCulture);
            }
        }
        
        internal static string PdfViewer_InvalidPassword {
            get {
                return ResourceManager.GetString("PdfViewer_InvalidPassword", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Italic {
            get {
                return ResourceManager.GetString("PdfViewer_Italic", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Justify {
            get {
                return ResourceManager.GetString("PdfViewer_Justify", resourceCulture);
            }
        }
        
        internal static string PdfViewer_LastText {
            get {
                return ResourceManager.GetString("PdfViewer_LastText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_LeaderLength {
            get {
                return ResourceManager.GetString("PdfViewer_LeaderLength", resourceCulture);
            }
        }
        
        internal static string PdfViewer_LineColor {
            get {
                return ResourceManager.GetString("PdfViewer_LineColor", resourceCulture);
            }
        }
        
        internal static string PdfViewer_LineProperties {
            get {
                return ResourceManager.GetString("PdfViewer_LineProperties", resourceCulture);
            }
        }
        
        internal static string PdfViewer_LineStyle {
            get {
                return ResourceManager.GetString("PdfViewer_LineStyle", resourceCulture);
            }
        }
        
        internal static string PdfViewer_LineThickness {
            get {
                return ResourceManager.GetString("PdfViewer_LineThickness", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Matchcase {
            get {
                return ResourceManager.GetString("PdfViewer_Matchcase", resourceCulture);
            }
        }
        
        internal static string PdfViewer_NextPage {
            get {
                return ResourceManager.GetString("PdfViewer_NextPage", resourceCulture);
            }
        }
        
        internal static string PdfViewer_NextText {
            get {
                return ResourceManager.GetString("PdfViewer_NextText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_NoCommentsYet {
            get {
                return ResourceManager.GetString("PdfViewer_NoCommentsYet", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Nomatches {
            get {
                return ResourceManager.GetString("PdfViewer_Nomatches", resourceCulture);
            }
        }
        
        internal static string PdfViewer_None {
            get {
                return ResourceManager.GetString("PdfViewer_None", resourceCulture);
            }
        }
        
        internal static string PdfViewer_NotApproved {
            get {
                return ResourceManager.GetString("PdfViewer_NotApproved", resourceCulture);
            }
        }
        
        internal static string PdfViewer_NoTextFound {
            get {
                return ResourceManager.GetString("PdfViewer_NoTextFound", resourceCulture);
            }
        }
        
        internal static string PdfViewer_NotForPublicRelease {
            get {
                return ResourceManager.GetString("PdfViewer_NotForPublicRelease", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Of {
            get {
                return ResourceManager.GetString("PdfViewer_Of", resourceCulture);
            }
        }
        
        internal static string PdfViewer_OK {
            get {
                return ResourceManager.GetString("PdfViewer_OK", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Opacity {
            get {
                return ResourceManager.GetString("PdfViewer_Opacity", resourceCulture);
            }
        }
        
        internal static string PdfViewer_OpacityEdit {
            get {
                return ResourceManager.GetString("PdfViewer_OpacityEdit", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Open {
            get {
                return ResourceManager.GetString("PdfViewer_Open", resourceCulture);
            }
        }
        
        internal static string PdfViewer_OpenArrow {
            get {
                return ResourceManager.GetString("PdfViewer_OpenArrow", resourceCulture);
            }
        }
        
        internal static string PdfViewer_OpenText {
            get {
                return ResourceManager.GetString("PdfViewer_OpenText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Page {
            get {
                return ResourceManager.GetString("PdfViewer_Page", resourceCulture);
            }
        }
        
        internal static string PdfViewer_PageNumber {
            get {
                return ResourceManager.GetString("PdfViewer_PageNumber", resourceCulture);
            }
        }
        
        internal static string PdfViewer_PageThumbnails {
            get {
                return ResourceManager.GetString("PdfViewer_PageThumbnails", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Panning {
            get {
                return ResourceManager.GetString("PdfViewer_Panning", resourceCulture);
            }
        }
        
        internal static string PdfViewer_PanText {
            get {
                return ResourceManager.GetString("PdfViewer_PanText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_PasswordProtected {
            get {
                return ResourceManager.GetString("PdfViewer_PasswordProtected", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Paste {
            get {
                return ResourceManager.GetString("PdfViewer_Paste", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Post {
            get {
                return ResourceManager.GetString("PdfViewer_Post", resourceCulture);
            }
        }
        
        internal static string PdfViewer_PreliminaryResults {
            get {
                return ResourceManager.GetString("PdfViewer_PreliminaryResults", resourceCulture);
            }
        }
        
        internal static string PdfViewer_PreviousPage {
            get {
                return ResourceManager.GetString("PdfViewer_PreviousPage", resourceCulture);
            }
        }
        
        internal static string PdfViewer_PreviousText {
            get {
                return ResourceManager.GetString("PdfViewer_PreviousText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Print {
            get {
                return ResourceManager.GetString("PdfViewer_Print", resourceCulture);
            }
        }
        
        internal static string PdfViewer_PrintText {
            get {
                return ResourceManager.GetString("PdfViewer_PrintText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Properties {
            get {
                return ResourceManager.GetString("PdfViewer_Properties", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Received {
            get {
                return ResourceManager.GetString("PdfViewer_Received", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Redo {
            get {
                return ResourceManager.GetString("PdfViewer_Redo", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Rejected {
            get {
                return ResourceManager.GetString("PdfViewer_Rejected", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Required_ServiceUrl_Error_Message {
            get {
                return ResourceManager.GetString("PdfViewer_Required_ServiceUrl_Error_Message", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Reviewed {
            get {
                return ResourceManager.GetString("PdfViewer_Reviewed", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Revised {
            get {
                return ResourceManager.GetString("PdfViewer_Revised", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Round {
            get {
                return ResourceManager.GetString("PdfViewer_Round", resourceCulture);
            }
        }
        
        internal static string PdfViewer_RoundArrow {
            get {
                return ResourceManager.GetString("PdfViewer_RoundArrow", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Save_Signature {
            get {
                return ResourceManager.GetString("PdfViewer_Save_Signature", resourceCulture);
            }
        }
        
        internal static string PdfViewer_ScaleRatio {
            get {
                return ResourceManager.GetString("PdfViewer_ScaleRatio", resourceCulture);
            }
        }
        
        internal static string PdfViewer_SearchText {
            get {
                return ResourceManager.GetString("PdfViewer_SearchText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_SelectionText {
            get {
                return ResourceManager.GetString("PdfViewer_SelectionText", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Servererror {
            get {
                return ResourceManager.GetString("PdfViewer_Servererror", resourceCulture);
            }
        }
        
        internal static string PdfViewer_SetStatus {
            get {
                return ResourceManager.GetString("PdfViewer_SetStatus", resourceCulture);
            }
        }
        
        internal static string PdfViewer_SignHere {
            get {
                return ResourceManager.GetString("PdfViewer_SignHere", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Square {
            get {
                return ResourceManager.GetString("PdfViewer_Square", resourceCulture);
            }
        }
        
        internal static string PdfViewer_SquareArrow {
            get {
                return ResourceManager.GetString("PdfViewer_SquareArrow", resourceCulture);
            }
        }
        
        internal static string PdfViewer_StandardBusiness {
            get {
                return ResourceManager.GetString("PdfViewer_StandardBusiness", resourceCulture);
            }
        }
        
        internal static string PdfViewer_StartArrow {
            get {
                return ResourceManager.GetString("PdfViewer_StartArrow", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Strikethrough {
            get {
                return ResourceManager.GetString("PdfViewer_Strikethrough", resourceCulture);
            }
        }
        
        internal static string PdfViewer_StrikethroughContext {
            get {
                return ResourceManager.GetString("PdfViewer_StrikethroughContext", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Strikethroughs {
            get {
                return ResourceManager.GetString("PdfViewer_Strikethroughs", resourceCulture);
            }
        }
        
        internal static string PdfViewer_StrokeEdit {
            get {
                return ResourceManager.GetString("PdfViewer_StrokeEdit", resourceCulture);
            }
        }
        
        internal static string PdfViewer_SubmitForm {
            get {
                return ResourceManager.GetString("PdfViewer_SubmitForm", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Subscript {
            get {
                return ResourceManager.GetString("PdfViewer_Subscript", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Superscript {
            get {
                return ResourceManager.GetString("PdfViewer_Superscript", resourceCulture);
            }
        }
        
        internal static string PdfViewer_TextAlign {
            get {
                return ResourceManager.GetString("PdfViewer_TextAlign", resourceCulture);
            }
        }
        
        internal static string PdfViewer_TextProperties {
            get {
                return ResourceManager.GetString("PdfViewer_TextProperties", resourceCulture);
            }
        }
        
        internal static string PdfViewer_TextSearch {
            get {
                return ResourceManager.GetString("PdfViewer_TextSearch", resourceCulture);
            }
        }
        
        internal static string PdfViewer_TextSelection {
            get {
                return ResourceManager.GetString("PdfViewer_TextSelection", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Type_Signature {
            get {
                return ResourceManager.GetString("PdfViewer_Type_Signature", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Underline {
            get {
                return ResourceManager.GetString("PdfViewer_Underline", resourceCulture);
            }
        }
        
        internal static string PdfViewer_UnderlineContext {
            get {
                return ResourceManager.GetString("PdfViewer_UnderlineContext", resourceCulture);
            }
        }
        
        internal static string PdfViewer_Underlines {
            get {
                return ResourceManager.GetString("PdfViewer_Underlines", resourceCulture);
            }
        }
    }
}
