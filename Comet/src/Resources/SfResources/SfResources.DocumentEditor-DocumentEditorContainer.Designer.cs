namespace Comet.Resources.SfResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class SfResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Revisions Only.
        /// </summary>
        internal static string DocumentEditor_RevisionsOnly {
            get {
                return ResourceManager.GetString("DocumentEditor_RevisionsOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        internal static string DocumentEditor_Right {
            get {
                return ResourceManager.GetString("DocumentEditor_Right", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right align page numbers.
        /// </summary>
        internal static string DocumentEditor_RightAlignPageNumbers {
            get {
                return ResourceManager.GetString("DocumentEditor_RightAlignPageNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right:.
        /// </summary>
        internal static string DocumentEditor_RightIndent {
            get {
                return ResourceManager.GetString("DocumentEditor_RightIndent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right:.
        /// </summary>
        internal static string DocumentEditor_RightMargin {
            get {
                return ResourceManager.GetString("DocumentEditor_RightMargin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        internal static string DocumentEditor_RightTab {
            get {
                return ResourceManager.GetString("DocumentEditor_RightTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right to left row direction.
        /// </summary>
        internal static string DocumentEditor_RightToLeft {
            get {
                return ResourceManager.GetString("DocumentEditor_RightToLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Row.
        /// </summary>
        internal static string DocumentEditor_Row {
            get {
                return ResourceManager.GetString("DocumentEditor_Row", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Row height is:.
        /// </summary>
        internal static string DocumentEditor_RowHeightIs {
            get {
                return ResourceManager.GetString("DocumentEditor_RowHeightIs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a range of cells in the same row and try again..
        /// </summary>
        internal static string DocumentEditor_RowRange {
            get {
                return ResourceManager.GetString("DocumentEditor_RowRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Same as previous.
        /// </summary>
        internal static string DocumentEditor_SameAsPrevious {
            get {
                return ResourceManager.GetString("DocumentEditor_SameAsPrevious", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Same as the whole table.
        /// </summary>
        internal static string DocumentEditor_SameAsTheWholeTable {
            get {
                return ResourceManager.GetString("DocumentEditor_SameAsTheWholeTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        internal static string DocumentEditor_Save {
            get {
                return ResourceManager.GetString("DocumentEditor_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ScreenTip.
        /// </summary>
        internal static string DocumentEditor_ScreenTip {
            get {
                return ResourceManager.GetString("DocumentEditor_ScreenTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search for:.
        /// </summary>
        internal static string DocumentEditor_SearchFor {
            get {
                return ResourceManager.GetString("DocumentEditor_SearchFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Section.
        /// </summary>
        internal static string DocumentEditor_Section {
            get {
                return ResourceManager.GetString("DocumentEditor_Section", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continuous.
        /// </summary>
        internal static string DocumentEditor_SectionBreakContinuous {
            get {
                return ResourceManager.GetString("DocumentEditor_SectionBreakContinuous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next Page.
        /// </summary>
        internal static string DocumentEditor_SectionBreakNextPage {
            get {
                return ResourceManager.GetString("DocumentEditor_SectionBreakNextPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For part of the document, select the check box for each user who is allowed to freely edit that part of the document..
        /// </summary>
        internal static string DocumentEditor_SelectPartOfDocumentAndUser {
            get {
                return ResourceManager.GetString("DocumentEditor_SelectPartOfDocumentAndUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set.
        /// </summary>
        internal static string DocumentEditor_Set {
            get {
                return ResourceManager.GetString("DocumentEditor_Set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setting.
        /// </summary>
        internal static string DocumentEditor_Setting {
            get {
                return ResourceManager.GetString("DocumentEditor_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shading.
        /// </summary>
        internal static string DocumentEditor_Shading {
            get {
                return ResourceManager.GetString("DocumentEditor_Shading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show all permission ranges that I can edit.
        /// </summary>
        internal static string DocumentEditor_ShowAllRegionsICanEdit {
            get {
                return ResourceManager.GetString("DocumentEditor_ShowAllRegionsICanEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show levels:.
        /// </summary>
        internal static string DocumentEditor_ShowLevels {
            get {
                return ResourceManager.GetString("DocumentEditor_ShowLevels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show page numbers.
        /// </summary>
        internal static string DocumentEditor_ShowPageNumbers {
            get {
                return ResourceManager.GetString("DocumentEditor_ShowPageNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single wavy.
        /// </summary>
        internal static string DocumentEditor_SingleWavy {
            get {
                return ResourceManager.GetString("DocumentEditor_SingleWavy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        internal static string DocumentEditor_Size {
            get {
                return ResourceManager.GetString("DocumentEditor_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Space.
        /// </summary>
        internal static string DocumentEditor_Space {
            get {
                return ResourceManager.GetString("DocumentEditor_Space", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spacing:.
        /// </summary>
        internal static string DocumentEditor_Spacing {
            get {
                return ResourceManager.GetString("DocumentEditor_Spacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Special.
        /// </summary>
        internal static string DocumentEditor_Special {
            get {
                return ResourceManager.GetString("DocumentEditor_Special", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify height.
        /// </summary>
        internal static string DocumentEditor_SpecifyHeight {
            get {
                return ResourceManager.GetString("DocumentEditor_SpecifyHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spell check.
        /// </summary>
        internal static string DocumentEditor_SpellCheck {
            get {
                return ResourceManager.GetString("DocumentEditor_SpellCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spelling.
        /// </summary>
        internal static string DocumentEditor_Spelling {
            get {
                return ResourceManager.GetString("DocumentEditor_Spelling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spelling Editor.
        /// </summary>
        internal static string DocumentEditor_SpellingEditor {
            get {
                return ResourceManager.GetString("DocumentEditor_SpellingEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split to columns.
        /// </summary>
        internal static string DocumentEditor_SplitToColumns {
            get {
                return ResourceManager.GetString("DocumentEditor_SplitToColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start at:.
        /// </summary>
        internal static string DocumentEditor_StartAt {
            get {
                return ResourceManager.GetString("DocumentEditor_StartAt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Enforcing Protection.
        /// </summary>
        internal static string DocumentEditor_StartEnforcingProtection {
            get {
                return ResourceManager.GetString("DocumentEditor_StartEnforcingProtection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Re&amp;place All.
        /// </summary>
        internal static string DocumentEditor_Statement {
            get {
                return ResourceManager.GetString("DocumentEditor_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop Protection.
        /// </summary>
        internal static string DocumentEditor_StopProtection {
            get {
                return ResourceManager.GetString("DocumentEditor_StopProtection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strikethrough.
        /// </summary>
        internal static string DocumentEditor_Strikethrough {
            get {
                return ResourceManager.GetString("DocumentEditor_Strikethrough", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style.
        /// </summary>
        internal static string DocumentEditor_Style {
            get {
                return ResourceManager.GetString("DocumentEditor_Style", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style &amp;based on:.
        /// </summary>
        internal static string DocumentEditor_StyleBasedOn {
            get {
                return ResourceManager.GetString("DocumentEditor_StyleBasedOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style for following paragraph:.
        /// </summary>
        internal static string DocumentEditor_StyleForFollowingParagraph {
            get {
                return ResourceManager.GetString("DocumentEditor_StyleForFollowingParagraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Styl&amp;es:.
        /// </summary>
        internal static string DocumentEditor_Styles {
            get {
                return ResourceManager.GetString("DocumentEditor_Styles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style type:.
        /// </summary>
        internal static string DocumentEditor_StyleType {
            get {
                return ResourceManager.GetString("DocumentEditor_StyleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subscript.
        /// </summary>
        internal static string DocumentEditor_Subscript {
            get {
                return ResourceManager.GetString("DocumentEditor_Subscript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suggestions:.
        /// </summary>
        internal static string DocumentEditor_Suggestions {
            get {
                return ResourceManager.GetString("DocumentEditor_Suggestions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Superscript .
        /// </summary>
        internal static string DocumentEditor_Superscript {
            get {
                return ResourceManager.GetString("DocumentEditor_Superscript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab character.
        /// </summary>
        internal static string DocumentEditor_TabCharacter {
            get {
                return ResourceManager.GetString("DocumentEditor_TabCharacter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        internal static string DocumentEditor_Table {
            get {
                return ResourceManager.GetString("DocumentEditor_Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leader.
        /// </summary>
        internal static string DocumentEditor_TabLeader {
            get {
                return ResourceManager.GetString("DocumentEditor_TabLeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text direction.
        /// </summary>
        internal static string DocumentEditor_TableDirection {
            get {
                return ResourceManager.GetString("DocumentEditor_TableDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table entry fields.
        /// </summary>
        internal static string DocumentEditor_TableEntryFields {
            get {
                return ResourceManager.GetString("DocumentEditor_TableEntryFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table of Contents.
        /// </summary>
        internal static string DocumentEditor_TableOfContents {
            get {
                return ResourceManager.GetString("DocumentEditor_TableOfContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Options.
        /// </summary>
        internal static string DocumentEditor_TableOptions {
            get {
                return ResourceManager.GetString("DocumentEditor_TableOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Properties.
        /// </summary>
        internal static string DocumentEditor_TableProperties {
            get {
                return ResourceManager.GetString("DocumentEditor_TableProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tabloid.
        /// </summary>
        internal static string DocumentEditor_Tabloid {
            get {
                return ResourceManager.GetString("DocumentEditor_Tabloid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text &amp;Format:.
        /// </summary>
        internal static string DocumentEditor_TextFormat {
            get {
                return ResourceManager.GetString("DocumentEditor_TextFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text form field.
        /// </summary>
        internal static string DocumentEditor_TextFormField {
            get {
                return ResourceManager.GetString("DocumentEditor_TextFormField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text indent at:.
        /// </summary>
        internal static string DocumentEditor_TextIndentAt {
            get {
                return ResourceManager.GetString("DocumentEditor_TextIndentAt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Only.
        /// </summary>
        internal static string DocumentEditor_TextOnly {
            get {
                return ResourceManager.GetString("DocumentEditor_TextOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text to display:.
        /// </summary>
        internal static string DocumentEditor_TextToDisplay {
            get {
                return ResourceManager.GetString("DocumentEditor_TextToDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The password is incorrect.
        /// </summary>
        internal static string DocumentEditor_ThePasswordIsIncorrect {
            get {
                return ResourceManager.GetString("DocumentEditor_ThePasswordIsIncorrect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thick.
        /// </summary>
        internal static string DocumentEditor_Thick {
            get {
                return ResourceManager.GetString("DocumentEditor_Thick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thick, Thin, Large gap.
        /// </summary>
        internal static string DocumentEditor_ThickThinLargeGap {
            get {
                return ResourceManager.GetString("DocumentEditor_ThickThinLargeGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thick, Thin, Medium gap.
        /// </summary>
        internal static string DocumentEditor_ThickThinMediumGap {
            get {
                return ResourceManager.GetString("DocumentEditor_ThickThinMediumGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thick, Thin, Small gap.
        /// </summary>
        internal static string DocumentEditor_ThickThinSmallGap {
            get {
                return ResourceManager.GetString("DocumentEditor_ThickThinSmallGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thin, Thick, Large gap.
        /// </summary>
        internal static string DocumentEditor_ThinThickLargeGap {
            get {
                return ResourceManager.GetString("DocumentEditor_ThinThickLargeGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thin, Thick, Medium gap.
        /// </summary>
        internal static string DocumentEditor_ThinThickMediumGap {
            get {
                return ResourceManager.GetString("DocumentEditor_ThinThickMediumGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thin, Thick, Small gap.
        /// </summary>
        internal static string DocumentEditor_ThinThickSmallGap {
            get {
                return ResourceManager.GetString("DocumentEditor_ThinThickSmallGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thin, Thick, Thin, Large gap.
        /// </summary>
        internal static string DocumentEditor_ThinThickThinLargeGap {
            get {
                return ResourceManager.GetString("DocumentEditor_ThinThickThinLargeGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thin, Thick, Thin, Medium gap.
        /// </summary>
        internal static string DocumentEditor_ThinThickThinMediumGap {
            get {
                return ResourceManager.GetString("DocumentEditor_ThinThickThinMediumGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thin, Thick, Thin, Small gap.
        /// </summary>
        internal static string DocumentEditor_ThinThickThinSmallGap {
            get {
                return ResourceManager.GetString("DocumentEditor_ThinThickThinSmallGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Three.
        /// </summary>
        internal static string DocumentEditor_Three {
            get {
                return ResourceManager.GetString("DocumentEditor_Three", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        internal static string DocumentEditor_Title {
            get {
                return ResourceManager.GetString("DocumentEditor_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title case.
        /// </summary>
        internal static string DocumentEditor_Titlecase {
            get {
                return ResourceManager.GetString("DocumentEditor_Titlecase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC 1.
        /// </summary>
        internal static string DocumentEditor_TOC1 {
            get {
                return ResourceManager.GetString("DocumentEditor_TOC1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC 2.
        /// </summary>
        internal static string DocumentEditor_TOC2 {
            get {
                return ResourceManager.GetString("DocumentEditor_TOC2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC 3.
        /// </summary>
        internal static string DocumentEditor_TOC3 {
            get {
                return ResourceManager.GetString("DocumentEditor_TOC3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC 4.
        /// </summary>
        internal static string DocumentEditor_TOC4 {
            get {
                return ResourceManager.GetString("DocumentEditor_TOC4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC 5.
        /// </summary>
        internal static string DocumentEditor_TOC5 {
            get {
                return ResourceManager.GetString("DocumentEditor_TOC5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC 6.
        /// </summary>
        internal static string DocumentEditor_TOC6 {
            get {
                return ResourceManager.GetString("DocumentEditor_TOC6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC 7.
        /// </summary>
        internal static string DocumentEditor_TOC7 {
            get {
                return ResourceManager.GetString("DocumentEditor_TOC7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC 8.
        /// </summary>
        internal static string DocumentEditor_TOC8 {
            get {
                return ResourceManager.GetString("DocumentEditor_TOC8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC 9.
        /// </summary>
        internal static string DocumentEditor_TOC9 {
            get {
                return ResourceManager.GetString("DocumentEditor_TOC9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOC Level.
        /// </summary>
        internal static string DocumentEditor_TOCLevel {
            get {
                return ResourceManager.GetString("DocumentEditor_TOCLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tooltip.
        /// </summary>
        internal static string DocumentEditor_Tooltip {
            get {
                return ResourceManager.GetString("DocumentEditor_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top.
        /// </summary>
        internal static string DocumentEditor_Top {
            get {
                return ResourceManager.GetString("DocumentEditor_Top", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top:.
        /// </summary>
        internal static string DocumentEditor_TopMargin {
            get {
                return ResourceManager.GetString("DocumentEditor_TopMargin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triple.
        /// </summary>
        internal static string DocumentEditor_Triple {
            get {
                return ResourceManager.GetString("DocumentEditor_Triple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Two.
        /// </summary>
        internal static string DocumentEditor_Two {
            get {
                return ResourceManager.GetString("DocumentEditor_Two", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type:.
        /// </summary>
        internal static string DocumentEditor_Type {
            get {
                return ResourceManager.GetString("DocumentEditor_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type your comment:.
        /// </summary>
        internal static string DocumentEditor_TypeYourComment {
            get {
                return ResourceManager.GetString("DocumentEditor_TypeYourComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type your comment here..
        /// </summary>
        internal static string DocumentEditor_TypeYourCommentHere {
            get {
                return ResourceManager.GetString("DocumentEditor_TypeYourCommentHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Under&amp;line Errors.
        /// </summary>
        internal static string DocumentEditor_UnderlineErrors {
            get {
                return ResourceManager.GetString("DocumentEditor_UnderlineErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Underline style:.
        /// </summary>
        internal static string DocumentEditor_UnderlineStyle {
            get {
                return ResourceManager.GetString("DocumentEditor_UnderlineStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Un-&amp;posted comments.
        /// </summary>
        internal static string DocumentEditor_UnPostedComments {
            get {
                return ResourceManager.GetString("DocumentEditor_UnPostedComments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unprotect Document.
        /// </summary>
        internal static string DocumentEditor_UnprotectDocument {
            get {
                return ResourceManager.GetString("DocumentEditor_UnprotectDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This format not supported..
        /// </summary>
        internal static string DocumentEditor_UnsupportedFormat {
            get {
                return ResourceManager.GetString("DocumentEditor_UnsupportedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Un&amp;track.
        /// </summary>
        internal static string DocumentEditor_UnTrack {
            get {
                return ResourceManager.GetString("DocumentEditor_UnTrack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the update field from the page field dialog.
        /// </summary>
        internal static string DocumentEditor_UpdateField {
            get {
                return ResourceManager.GetString("DocumentEditor_UpdateField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to up a letter.
        /// </summary>
        internal static string DocumentEditor_UpLetter {
            get {
                return ResourceManager.GetString("DocumentEditor_UpLetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uppercase.
        /// </summary>
        internal static string DocumentEditor_Uppercase {
            get {
                return ResourceManager.GetString("DocumentEditor_Uppercase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper Case Letter.
        /// </summary>
        internal static string DocumentEditor_UpperCaseLetter {
            get {
                return ResourceManager.GetString("DocumentEditor_UpperCaseLetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper Case Roman.
        /// </summary>
        internal static string DocumentEditor_UpperCaseRoman {
            get {
                return ResourceManager.GetString("DocumentEditor_UpperCaseRoman", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up a Roman.
        /// </summary>
        internal static string DocumentEditor_UpRoman {
            get {
                return ResourceManager.GetString("DocumentEditor_UpRoman", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use bookmarks.
        /// </summary>
        internal static string DocumentEditor_UseBookmarks {
            get {
                return ResourceManager.GetString("DocumentEditor_UseBookmarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use &amp;hyperlinks instead of page numbers.
        /// </summary>
        internal static string DocumentEditor_UseHyperlinksInsteadOfPageNumbers {
            get {
                return ResourceManager.GetString("DocumentEditor_UseHyperlinksInsteadOfPageNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        internal static string DocumentEditor_User {
            get {
                return ResourceManager.GetString("DocumentEditor_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        internal static string DocumentEditor_Users {
            get {
                return ResourceManager.GetString("DocumentEditor_Users", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical alignment:.
        /// </summary>
        internal static string DocumentEditor_VerticalAlignment {
            get {
                return ResourceManager.GetString("DocumentEditor_VerticalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        internal static string DocumentEditor_View {
            get {
                return ResourceManager.GetString("DocumentEditor_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We replaced all.
        /// </summary>
        internal static string DocumentEditor_WeReplacedAll {
            get {
                return ResourceManager.GetString("DocumentEditor_WeReplacedAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Whole words.
        /// </summary>
        internal static string DocumentEditor_WholeWords {
            get {
                return ResourceManager.GetString("DocumentEditor_WholeWords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Widow control.
        /// </summary>
        internal static string DocumentEditor_WidowControl {
            get {
                return ResourceManager.GetString("DocumentEditor_WidowControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width:.
        /// </summary>
        internal static string DocumentEditor_Width {
            get {
                return ResourceManager.GetString("DocumentEditor_Width", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width and spacing.
        /// </summary>
        internal static string DocumentEditor_WidthAndSpacing {
            get {
                return ResourceManager.GetString("DocumentEditor_WidthAndSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With.
        /// </summary>
        internal static string DocumentEditor_With {
            get {
                return ResourceManager.GetString("DocumentEditor_With", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You may format text only with certain styles..
        /// </summary>
        internal static string DocumentEditor_YouMayFormatTextOnlyWithCertainStyles {
            get {
                return ResourceManager.GetString("DocumentEditor_YouMayFormatTextOnlyWithCertainStyles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Permissions.
        /// </summary>
        internal static string DocumentEditor_YourPermissions {
            get {
                return ResourceManager.GetString("DocumentEditor_YourPermissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add or edit the footer text..
        /// </summary>
        internal static string DocumentEditorContainer_AddOrEditTheFooter {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AddOrEditTheFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add or edit the header text..
        /// </summary>
        internal static string DocumentEditorContainer_AddOrEditTheHeader {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AddOrEditTheHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add page numbers at the bottom of the document..
        /// </summary>
        internal static string DocumentEditorContainer_AddPageNumbers {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AddPageNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align bottom.
        /// </summary>
        internal static string DocumentEditorContainer_AlignBottom {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AlignBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align center.
        /// </summary>
        internal static string DocumentEditorContainer_AlignCenter {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AlignCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align text left.
        /// </summary>
        internal static string DocumentEditorContainer_AlignLeftTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AlignLeftTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alignment:.
        /// </summary>
        internal static string DocumentEditorContainer_Alignment {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Alignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align text right.
        /// </summary>
        internal static string DocumentEditorContainer_AlignRightTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AlignRightTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align Text:.
        /// </summary>
        internal static string DocumentEditorContainer_AlignText {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AlignText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align top.
        /// </summary>
        internal static string DocumentEditorContainer_Aligntop {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Aligntop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string DocumentEditorContainer_All {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Borders.
        /// </summary>
        internal static string DocumentEditorContainer_AllBorders {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AllBorders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All caps.
        /// </summary>
        internal static string DocumentEditorContainer_AllCaps {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AllCaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternative text.
        /// </summary>
        internal static string DocumentEditorContainer_AlternateText {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AlternateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aspect ratio.
        /// </summary>
        internal static string DocumentEditorContainer_AspectRatio {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_AspectRatio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bold and italic text.
        /// </summary>
        internal static string DocumentEditorContainer_BoldItalicTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_BoldItalicTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bold text.
        /// </summary>
        internal static string DocumentEditorContainer_BoldTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_BoldTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bookmark.
        /// </summary>
        internal static string DocumentEditorContainer_Bookmark {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Bookmark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border color:.
        /// </summary>
        internal static string DocumentEditorContainer_BorderColor {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_BorderColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border Style:.
        /// </summary>
        internal static string DocumentEditorContainer_BorderStyle {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_BorderStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border width:.
        /// </summary>
        internal static string DocumentEditorContainer_BorderWidth {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_BorderWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom:.
        /// </summary>
        internal static string DocumentEditorContainer_Bottom {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Bottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Border.
        /// </summary>
        internal static string DocumentEditorContainer_BottomBorder {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_BottomBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Break.
        /// </summary>
        internal static string DocumentEditorContainer_Break {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Break", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bullets.
        /// </summary>
        internal static string DocumentEditorContainer_Bullets {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Bullets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By Url.
        /// </summary>
        internal static string DocumentEditorContainer_ByURL {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ByURL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string DocumentEditorContainer_Cancel {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capitalize Each Word.
        /// </summary>
        internal static string DocumentEditorContainer_CapitalizeEachWord {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_CapitalizeEachWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell.
        /// </summary>
        internal static string DocumentEditorContainer_Cell {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Cell", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell margin.
        /// </summary>
        internal static string DocumentEditorContainer_CellMargin {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_CellMargin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align text center.
        /// </summary>
        internal static string DocumentEditorContainer_CenterTooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_CenterTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Case.
        /// </summary>
        internal static string DocumentEditorContainer_Changecase {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Changecase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check Box.
        /// </summary>
        internal static string DocumentEditorContainer_CheckBox {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_CheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear All Formatting.
        /// </summary>
        internal static string DocumentEditorContainer_ClearAllFormatting {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ClearAllFormatting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column break.
        /// </summary>
        internal static string DocumentEditorContainer_ColumnBreak {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ColumnBreak", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Columns.
        /// </summary>
        internal static string DocumentEditorContainer_Columns {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Columns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comments.
        /// </summary>
        internal static string DocumentEditorContainer_Comments {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Comments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a new document..
        /// </summary>
        internal static string DocumentEditorContainer_CreateANewDocument {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_CreateANewDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Hyperlink.
        /// </summary>
        internal static string DocumentEditorContainer_CreateHyperlink {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_CreateHyperlink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current page number.
        /// </summary>
        internal static string DocumentEditorContainer_CurrentPageNumber {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_CurrentPageNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decrease indent.
        /// </summary>
        internal static string DocumentEditorContainer_DecreaseIndent {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DecreaseIndent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default tab stops:.
        /// </summary>
        internal static string DocumentEditorContainer_DefaultTabStops {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DefaultTabStops", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Columns.
        /// </summary>
        internal static string DocumentEditorContainer_DeleteColumns {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DeleteColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Rows.
        /// </summary>
        internal static string DocumentEditorContainer_DeleteRows {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DeleteRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Different first page.
        /// </summary>
        internal static string DocumentEditorContainer_DifferentFirstPage {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DifferentFirstPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Different Header and Footer For First Page.
        /// </summary>
        internal static string DocumentEditorContainer_DifferentHeaderAndFooterForFirstPage {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DifferentHeaderAndFooterForFirstPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Different Header and Footer For Odd and Even Pages.
        /// </summary>
        internal static string DocumentEditorContainer_DifferentHeaderAndFooterForOddAndEvenPages {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DifferentHeaderAndFooterForOddAndEvenPages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Different odd and even pages.
        /// </summary>
        internal static string DocumentEditorContainer_DifferentOddAndEvenPages {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DifferentOddAndEvenPages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distance From Bottom Of The Page To Bottom Of The Footer. Default distance will be 0.5 inch..
        /// </summary>
        internal static string DocumentEditorContainer_DistanceFromBottomOfThePageToBottomOfTheFooter {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DistanceFromBottomOfThePageToBottomOfTheFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distance From Top Of The Page To Top Of The Header. Default distance will be 0.5 inch..
        /// </summary>
        internal static string DocumentEditorContainer_DistanceFromTopOfThePageToTopOfTheHeader {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DistanceFromTopOfThePageToTopOfTheHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double.
        /// </summary>
        internal static string DocumentEditorContainer_Double {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Double", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop-Down.
        /// </summary>
        internal static string DocumentEditorContainer_DropDown {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_DropDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show the Endnote dialog..
        /// </summary>
        internal static string DocumentEditorContainer_Endnote_Tooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Endnote_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error in establishing connection with web server.
        /// </summary>
        internal static string DocumentEditorContainer_ErrorInEstablishingConnectionWithWebServer {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_ErrorInEstablishingConnectionWithWebServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill.
        /// </summary>
        internal static string DocumentEditorContainer_Fill {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Fill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill color:.
        /// </summary>
        internal static string DocumentEditorContainer_FillColor {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_FillColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filling in Forms.
        /// </summary>
        internal static string DocumentEditorContainer_FillingInForms {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_FillingInForms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find and Replace.
        /// </summary>
        internal static string DocumentEditorContainer_Find {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Find", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find text.
        /// </summary>
        internal static string DocumentEditorContainer_FindText {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_FindText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit One Page.
        /// </summary>
        internal static string DocumentEditorContainer_FitOnePage {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_FitOnePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit Page Width.
        /// </summary>
        internal static string DocumentEditorContainer_FitPageWidth {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_FitPageWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Font.
        /// </summary>
        internal static string DocumentEditorContainer_Font {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Font", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Font color.
        /// </summary>
        internal static string DocumentEditorContainer_FontColor {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_FontColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Font size.
        /// </summary>
        internal static string DocumentEditorContainer_FontSize {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_FontSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Footer.
        /// </summary>
        internal static string DocumentEditorContainer_Footer {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Footer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Footer from bottom.
        /// </summary>
        internal static string DocumentEditorContainer_FooterFromBottom {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_FooterFromBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show the Footnote dialog..
        /// </summary>
        internal static string DocumentEditorContainer_Footnote_Tooltip {
            get {
                return ResourceManager.GetString("DocumentEditorContainer_Footnote_Tooltip", resourceCulture);
            }
        }
    }
}
