/*
 * Renders one audit finding as a single Syncfusion tab item: the header numbers the finding, and
 * the body shows a notepad beside the finding's details, above a nested tab strip of attachments
 * and actions. The parent supplies Finding and Index, and every template reads them when
 * Syncfusion renders it. The injected view model handles attachment downloads and action updates.
 * Its PropertyChanged event makes this component render again, so the work and the refresh both go
 * through that one shared instance. Finding, its document collection and its action collection
 * must all be set before the first render.
 */
using Comet.Application.Investigation.CometNotePad;
using Comet.Common.Constants;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.Assured.QuestionFindingSideBar;

/// <summary>
/// The component outputs a bare TabItem with no tab strip of its own, so it only fits inside a
/// parent's TabItems collection.
/// </summary>
[Layout(typeof(MainLayout))]
public class QuestionFindingTabItem : ComponentBase
{
    /// <summary>
    /// Must be non-null before the first render because every content line reads from it; its
    /// document and action collections must also be non-null for the Any() checks.
    /// </summary>
    [Parameter]
    public Model.AuditSectionQuestionFinding.AuditSectionQuestionFindingModel Finding { get; set; }

    /// <summary>
    /// Zero-based position of this finding in the parent's list; only used to number the tab
    /// header.
    /// </summary>
    [Parameter]
    public int Index { get; set; }

    /// <summary>
    /// Supplies the download and action-update handlers used by the nested grid and table.
    /// </summary>
    [Inject]
    private QuestionFindingTabItemViewModel ViewModel { get; set; }

    /// <summary>
    /// The handler ignores both the sender and the property name, so a change to any view model
    /// property re-renders the whole tab.
    /// </summary>
    protected override void OnInitialized()
    {
        // PropertyChanged may be raised off the renderer's context, so InvokeAsync marshals
        // StateHasChanged back onto it.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Sequence numbers are fixed per source position so Blazor's diff can match frames between
    /// renders; inserting markup means renumbering after it, never reusing a number for a different
    /// frame.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // HeaderTemplate and ContentTemplate are passed as render fragments rather than finished
        // markup. Syncfusion invokes them when it draws the header and the body, so they read
        // Finding and Index as they are at that moment.
        __builder.OpenComponent<Syncfusion.Blazor.Navigations.TabItem>(0);
        // The header is an h5 that holds the localised finding label, one space and the one-based
        // number, giving text such as the label followed by 3.
        __builder.AddAttribute(1, "HeaderTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(2, "h5");
            __builder2.AddContent(3, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Finding);
            __builder2.AddContent(4, " ");
            // Turns the zero-based index into a one-based label, e.g. Index 0 shows "Finding 1".
            __builder2.AddContent(5, Index + 1);
            __builder2.CloseElement();
        }
        ));
        // The body stacks two parts: a titles row split into a notepad column and a details
        // column, then the nested tab strip below that row.
        __builder.AddAttribute(6, "ContentTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            // The Bootstrap classes col-md-4 and col-md-8 add up to twelve, so at medium width and
            // above the notepad takes one third of the row and the details take two thirds.
            __builder2.OpenElement(7, "div");
            __builder2.AddAttribute(8, "class", "titles");
            __builder2.OpenElement(9, "div");
            __builder2.AddAttribute(10, "class", "sidebar-containers col-md-4");
            // Each column heading gets the same bold class, bottom margin and fixed 16px font
            // size, so the notepad and details headings look alike.
            __builder2.OpenElement(11, "p");
            __builder2.AddAttribute(12, "class", "font-weight-bold mb-2");
            __builder2.AddAttribute(13, "style", "font-size: 16px");
            __builder2.AddContent(14, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.CometNotepad);
            __builder2.CloseElement();
            // These whitespace runs only reproduce the spacing between elements; they render as at
            // most a single space in HTML and carry no data.
            __builder2.AddMarkupContent(15, "\r\n                ");
            __builder2.OpenComponent<Comet.Application.Investigation.CometNotePad.CometNotepad>(16);
            // The notepad receives the finding's own note list, so it works on that same list
            // rather than on a separate copy made here.
            __builder2.AddComponentParameter(17, "Notes", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<global::Comet.Model.AuditFindingNote.AuditFindingNoteModel>>(Finding.AuditFindingNotes));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(18, "\r\n            ");
            __builder2.OpenElement(19, "div");
            __builder2.AddAttribute(20, "class", "sidebar-containers col-md-8");
            __builder2.OpenElement(21, "p");
            __builder2.AddAttribute(22, "class", "font-weight-bold mb-2");
            __builder2.AddAttribute(23, "style", "font-size: 16px");
            __builder2.AddContent(24, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.FindingDetails);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(25, "\r\n                ");
            // Each detail line follows one pattern: a paragraph holding a bold localised label and
            // a colon, then a space and the value. Because AddContent renders strings as encoded
            // text, any markup inside the finding's fields shows literally and is not interpreted.
            __builder2.OpenElement(26, "p");
            __builder2.OpenElement(27, "b");
            __builder2.AddContent(28, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.FindingName);
            __builder2.AddContent(29, ":");
            __builder2.CloseElement();
            __builder2.AddContent(30, " ");
            __builder2.AddContent(31, Finding.Name);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(32, "\r\n                ");
            __builder2.OpenElement(33, "p");
            __builder2.OpenElement(34, "b");
            __builder2.AddContent(35, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.FindingScore);
            __builder2.AddContent(36, ":");
            __builder2.CloseElement();
            // Here the whitespace between the bold label and the coloured dot plays the part of
            // the explicit single space that the other detail lines add.
            __builder2.AddMarkupContent(37, "\r\n                    ");
            // The score is shown as a Font Awesome circle coloured by ScoreColour, followed by
            // ScoreName in a separate span.
            __builder2.OpenElement(38, "span");
            __builder2.AddAttribute(39, "class", "fas fa-circle");
            // ScoreColour is written straight into the inline style, so it must be a valid CSS
            // colour value; an empty value leaves the dot with no colour set.
            __builder2.AddAttribute(40, "style", "color: " + Finding.ScoreColour + ";");
            __builder2.CloseElement();
            // The ml-1 class puts a small left margin between the dot and the score name.
            __builder2.OpenElement(41, "span");
            __builder2.AddAttribute(42, "class", "ml-1");
            __builder2.AddContent(43, Finding.ScoreName);
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(44, "\r\n                ");
            __builder2.OpenElement(45, "p");
            __builder2.OpenElement(46, "b");
            __builder2.AddContent(47, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Question);
            __builder2.AddContent(48, ":");
            __builder2.CloseElement();
            __builder2.AddContent(49, " ");
            __builder2.AddContent(50, Finding.QuestionDescription);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(51, "\r\n                ");
            __builder2.OpenElement(52, "p");
            __builder2.OpenElement(53, "b");
            __builder2.AddContent(54, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.IssueIdentified);
            __builder2.AddContent(55, ":");
            __builder2.CloseElement();
            __builder2.AddContent(56, " ");
            // The labels and the properties do not share names. The IssueIdentified heading shows
            // Description, and the AuditorsCommentary heading below shows Evidence, so any change
            // to either line must keep that pairing.
            __builder2.AddContent(57, Finding.Description);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(58, "\r\n                ");
            __builder2.OpenElement(59, "p");
            __builder2.OpenElement(60, "b");
            __builder2.AddContent(61, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.AuditorsCommentary);
            __builder2.AddContent(62, ":");
            __builder2.CloseElement();
            __builder2.AddContent(63, " ");
            __builder2.AddContent(64, Finding.Evidence);
            __builder2.CloseElement();
            // These two closes end the details column and then the titles row, so the nested tab
            // strip that follows sits below both columns instead of inside one of them.
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(65, "\r\n        ");
            // A nested tab strip, separate from the sidebar's strip, so switching between
            // attachments and actions does not change the selected finding.
            __builder2.OpenComponent<Syncfusion.Blazor.Navigations.SfTab>(66);
            // The child content of SfTab holds the animation settings first and then the item
            // list.
            __builder2.AddAttribute(67, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                // The animation settings set only the effects for moving to the next tab and to
                // the previous tab; everything else keeps the tab strip's defaults.
                __builder3.OpenComponent<Syncfusion.Blazor.Navigations.TabAnimationSettings>(68);
                __builder3.AddAttribute(69, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<Syncfusion.Blazor.Navigations.TabAnimationNext>(70);
                    // Both next and previous use SlideRight, so every switch animates in the same
                    // direction whichever way the user moves.
                    __builder4.AddComponentParameter(71, "Effect", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.AnimationEffect>(global::Syncfusion.Blazor.AnimationEffect.SlideRight));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(72, "\r\n                ");
                    __builder4.OpenComponent<Syncfusion.Blazor.Navigations.TabAnimationPrevious>(73);
                    __builder4.AddComponentParameter(74, "Effect", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.AnimationEffect>(global::Syncfusion.Blazor.AnimationEffect.SlideRight));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(75, "\r\n            ");
                // The nested strip has two items: Attachments first, then Actions. With no
                // selected index given, Attachments is the tab shown first.
                __builder3.OpenComponent<Syncfusion.Blazor.Navigations.TabItems>(76);
                __builder3.AddAttribute(77, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<Syncfusion.Blazor.Navigations.TabItem>(78);
                    __builder4.AddAttribute(79, "HeaderTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // Both nested headers are plain localised text, with no count or icon.
                        __builder5.AddContent(80, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Attachments);
                    }
                    ));
                    __builder4.AddAttribute(81, "ContentTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // An empty collection shows the "no attachments" message instead of an
                        // empty grid; a null collection throws here.
                        if (Finding.AuditSectionQuestionFindingDocuments.Any())
                        {
                            // The grid binds directly to the finding's document collection, so
                            // only the items present when this renders are shown.
                            __Blazor.Comet.Application.Assured.QuestionFindingSideBar.QuestionFindingTabItem.TypeInference.CreateSfGrid_0(__builder5, 82, 83, Finding.AuditSectionQuestionFindingDocuments, 84, true, 85, (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                // The page settings sit inside the grid's own child content, so
                                // they apply only to this attachments grid.
                                __builder6.OpenComponent<Syncfusion.Blazor.Grids.GridPageSettings>(86);
                                // Ten rows per page, e.g. 23 attachments give three pages with 10,
                                // 10 and 3 rows.
                                __builder6.AddComponentParameter(87, "PageSize", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(10));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(88, "\r\n                                ");
                                // The grid has three columns: the attachment name, the upload date
                                // and a download button.
                                __builder6.OpenComponent<Syncfusion.Blazor.Grids.GridColumns>(89);
                                __builder6.AddAttribute(90, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(91);
                                    // nameof keeps the column bound to the property, so renaming
                                    // Name on the base model updates the grid binding too.
                                    __builder7.AddComponentParameter(92, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(nameof(global::Comet.Model.Models.Attachment.AttachmentModelBase.Name)));
                                    __builder7.AddComponentParameter(93, "HeaderText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(global::Comet.Resources.Common.Common.Name));
                                    __builder7.AddComponentParameter(94, "TextAlign", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(Syncfusion.Blazor.Grids.TextAlign.Left));
                                    // The widths of 150, 100 and 150 are given as strings, as the
                                    // Width parameter here takes them.
                                    __builder7.AddComponentParameter(95, "Width", "150");
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(96, "\r\n                                    ");
                                    // Field still names Created, so the column stays bound to that
                                    // property, while the template below decides the text shown in
                                    // each cell.
                                    __builder7.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(97);
                                    __builder7.AddComponentParameter(98, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(nameof(global::Comet.Model.Models.Attachment.AttachmentModelBase.Created)));
                                    __builder7.AddComponentParameter(99, "HeaderText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Uploaded));
                                    __builder7.AddComponentParameter(100, "TextAlign", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(Syncfusion.Blazor.Grids.TextAlign.Left));
                                    __builder7.AddComponentParameter(101, "Width", "100");
                                    // The template replaces the default cell text so the date uses
                                    // the shared FormatConstants.DateFormat.
                                    __builder7.AddAttribute(102, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder8) => {
                                        // The as-cast yields null for any row that is not a
                                        // finding document, and the next line would then throw.
                                        var attachment = context as Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel;
                                        __builder8.AddContent(103, attachment.Created.ToString(FormatConstants.DateFormat));
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(104, "\r\n                                    ");
                                    // This column has no Field, so it is tied to no property and
                                    // each cell's content comes only from the template.
                                    __builder7.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(105);
                                    __builder7.AddComponentParameter(106, "HeaderText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Actions));
                                    __builder7.AddComponentParameter(107, "Width", "150");
                                    __builder7.AddAttribute(108, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder8) => {
                                        var document = context as Model.AuditSectionQuestionFindingDocument.AuditSectionQuestionFindingDocumentModel;
                                        // The wrapping div gives each row's button a single
                                        // container inside the cell.
                                        __builder8.OpenElement(109, "div");
                                        __builder8.OpenComponent<Syncfusion.Blazor.Buttons.SfButton>(110);
                                        // Each row's lambda captures its own document, so the
                                        // download always uses that row's id, name and type.
                                        __builder8.AddComponentParameter(111, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => {
                                            // The download itself is handed to the view model with
                                            // the row's id, name and type. Because the callback is
                                            // created with this as the receiver, Blazor re-renders
                                            // this component after the awaited call finishes.
                                            await ViewModel.DownloadDocumentAsync(document.AuditSectionQuestionFindingDocumentId, document.Name, document.Type);
                                        }
                                        ));
                                        // CssClass combines Syncfusion's e-link class, which makes
                                        // the button look like a link, with the
                                        // document-action-btn class.
                                        __builder8.AddComponentParameter(112, "CssClass", "e-link document-action-btn");
                                        __builder8.AddComponentParameter(113, "IconCss", "far fa-download");
                                        __builder8.AddAttribute(114, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder9) =>
                                        {
                                            __builder9.AddContent(115, global::Comet.Resources.Common.Common.Download);
                                        }
                                        ));
                                        __builder8.CloseComponent();
                                        __builder8.CloseElement();
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                        }
                        else
                        {
                            // This paragraph shows the localised FindingAttachments text where the
                            // grid would otherwise appear.
                            __builder5.OpenElement(116, "p");
                            __builder5.AddContent(117, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.FindingAttachments);
                            __builder5.CloseElement();
                        }
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(118, "\r\n                ");
                    __builder4.OpenComponent<Syncfusion.Blazor.Navigations.TabItem>(119);
                    __builder4.AddAttribute(120, "HeaderTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddContent(121, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Actions);
                    }
                    ));
                    __builder4.AddAttribute(122, "ContentTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // With no actions a plain message is shown, so ActionsTable is never given
                        // an empty list; a null collection throws here.
                        if (Finding.AssuredActions.Any())
                        {
                            // ActionsTable receives the actions, a HasAudits flag and a callback
                            // for when an action changes.
                            __builder5.OpenComponent<global::Comet.Shared.Components.ActionsTable.ActionsTable>(123);
                            // Each render builds a new list holding the ActionEntity of every
                            // assured action, in the same order. The list is new, but its elements
                            // are whatever ActionEntity returns.
                            __builder5.AddComponentParameter(124, "Actions", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<global::Comet.Model.Action.ActionTableRowModel>>(
                                Finding.AssuredActions.Select(x => x.ActionEntity).ToList<global::Comet.Model.Action.ActionTableRowModel>()
                            ));
                            // From this tab HasAudits is always passed as true.
                            __builder5.AddComponentParameter(125, "HasAudits", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(
                                true
                            ));
                            // The update is handed to ViewModel.ActionUpdated. With this as the
                            // receiver, the component re-renders once the handler completes,
                            // besides any refresh that arrives through the PropertyChanged
                            // subscription.
                            __builder5.AddComponentParameter(126, "ActionUpdated", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::Comet.Model.Action.ActionTableRowModel>>(
                                EventCallback.Factory.Create<Model.Action.ActionTableRowModel>(this, ViewModel.ActionUpdated)
                            ));
                            __builder5.CloseComponent();
                        }
                        else
                        {
                            // This paragraph shows the localised FindingActions text in place of
                            // the table.
                            __builder5.OpenElement(127, "p");
                            __builder5.AddContent(128, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.FindingActions);
                            __builder5.CloseElement();
                        }
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            // This close ends the nested SfTab, which completes the content template.
            __builder2.CloseComponent();
        }
        ));
        // This close ends the TabItem opened at the top of BuildRenderTree. Every Open above is
        // matched by a Close in reverse order, and an unmatched pair would throw or put content
        // under the wrong parent.
        __builder.CloseComponent();
    }
}
