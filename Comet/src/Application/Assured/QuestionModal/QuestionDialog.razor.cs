/*
 * Shows a modal dialog for viewing and editing one audit question: its question and compliance
 * text, a form for audit sample, commentary, tags, criteria, score and completion, three panels
 * that can be switched on and off, and Close and Save buttons. All displayed data and every edit
 * go through the injected view model. On initialization the component subscribes to the view
 * model's PropertyChanged event and then calls Init with its three parameters. Nothing renders
 * until the view model reports StateLoaded. Inputs write straight into ViewModel.CurrentQuestion,
 * and Save and Close are handed to view model methods.
 */
using System;
using System.Threading.Tasks;
using Comet.Application.Assured.QuestionModal.QuestionDocuments;
using Comet.DialogSystem;
using Comet.Model.AuditSectionQuestion;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Assured.QuestionModal;

/// <summary>
/// A thin view over QuestionDialogViewModel. The component holds no state of its own beyond its
/// parameters. It forwards those parameters once in OnInitializedAsync, re-renders whenever the
/// view model raises PropertyChanged, and disposes the view model when it is itself disposed.
/// </summary>
[Layout(typeof(MainLayout))]
public class QuestionDialog : ComponentBase, IDisposable
{
    /// <summary>
    /// Set by dependency injection before OnInitializedAsync runs. Every value rendered below,
    /// every enabled flag and every panel flag is read from this object, so a render only reflects
    /// changes that have already been applied to it.
    /// </summary>
    [Inject]
    private QuestionDialogViewModel ViewModel { get; set; }
    /// <summary>
    /// Only forwarded to ViewModel.Init. The rendering code never reads it.
    /// </summary>
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }
    /// <summary>
    /// The question passed to ViewModel.Init. The form binds to ViewModel.CurrentQuestion, not to
    /// this parameter, so any change made here after initialization is not seen by the rendered
    /// inputs.
    /// </summary>
    [Parameter]
    public AuditSectionQuestionModel Question { get; set; }
    /// <summary>
    /// Passed once to ViewModel.Init. Rendering reads ViewModel.IsReview, which disables every
    /// input and hides the Complete checkbox block when true.
    /// </summary>
    [Parameter]
    public bool IsReview { get; set; }

    /// <summary>
    /// Subscribing before awaiting Init means property changes the view model raises while Init is
    /// still running also trigger a re-render. Blazor renders once at the first await and again
    /// after this method completes; each of those renders draws nothing until StateLoaded is true.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // PropertyChanged may be raised off the renderer's synchronization context. InvokeAsync
        // moves StateHasChanged back onto it, because calling StateHasChanged directly from
        // another thread throws. The lambda is not stored, so it cannot be removed with -=.
        // Cleanup relies on Dispose disposing the view model.
        ViewModel.PropertyChanged += async (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
        {
            await InvokeAsync(StateHasChanged);
        };
        // Hands the parameters to the view model, which prepares CurrentQuestion,
        // QuestionEditContext, the lists and the flags the render tree reads.
        await ViewModel.Init(ModalDialogReference, Question, IsReview);
    }
    
    /// <summary>
    /// Called by Blazor when the component leaves the render tree. The null-conditional operator
    /// avoids a NullReferenceException if ViewModel was never assigned.
    /// </summary>
    public void Dispose() {
        ViewModel?.Dispose();
    }

    /// <summary>
    /// Builds the whole dialog. The integer passed first to each builder call is a sequence number
    /// the renderer uses to match frames between renders. Each call site keeps its own fixed
    /// number, so new frames need new, unused numbers placed in increasing order rather than reused
    /// or computed ones. Conditional blocks below change which frames appear, which is why those
    /// numbers must stay tied to their call sites.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Until Init has set StateLoaded, the tree is empty. This guard is also what keeps
        // CurrentQuestion and the other view model members from being read before they are ready.
        if (ViewModel.StateLoaded) {
            // Visible is fixed to true rather than bound, so the dialog stays open for as long as
            // this component is rendered. Closing goes through ViewModel.CloseQuestionDialog. The
            // dialog is modal, 1200 pixels wide and can be dragged.
            __builder.OpenComponent<SfDialog>(0);
            __builder.AddComponentParameter(1, "Width", (object)"1200");
            __builder.AddComponentParameter(2, "IsModal", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
            __builder.AddComponentParameter(3, "Visible", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
            __builder.AddComponentParameter(4, "AllowDragging", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
            // The dialog body has three parts: DialogTemplates, which supplies a fixed Header and
            // a Content fragment, and then a DialogButtons footer.
            __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<DialogTemplates>(6);
                __builder2.AddAttribute(7, "Header", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(8, "Question Details");
                }
                ));
                // Content has two rows. The first shows the question and its compliance example as
                // text only. The second splits into a nine-column form area and a three-column
                // stack of panel toggle buttons.
                __builder2.AddAttribute(9, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(10, "div");
                    __builder3.AddAttribute(11, "class", "row");
                    __builder3.AddAttribute(12, "b-ofzjwof4tv");
                    __builder3.OpenElement(13, "div");
                    __builder3.AddAttribute(14, "class", "col-md-12 mt-1");
                    __builder3.AddAttribute(15, "b-ofzjwof4tv");
                    __builder3.OpenElement(16, "p");
                    __builder3.AddAttribute(17, "b-ofzjwof4tv");
                    __builder3.AddMarkupContent(18, "<span class=\"primary-text\" b-ofzjwof4tv>Question: </span>");
                    __builder3.OpenElement(19, "span");
                    __builder3.AddAttribute(20, "b-ofzjwof4tv");
                    // AddContent with a string renders it as encoded text, so any markup
                    // characters in the question text are shown literally instead of being parsed.
                    __builder3.AddContent(21, ViewModel.CurrentQuestion.Question);
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(22, "\r\n                        ");
                    __builder3.OpenElement(23, "p");
                    __builder3.AddAttribute(24, "b-ofzjwof4tv");
                    __builder3.AddMarkupContent(25, "<span class=\"primary-text\" b-ofzjwof4tv>Example of Compliance / Best Practice: </span>");
                    __builder3.OpenElement(26, "span");
                    __builder3.AddAttribute(27, "b-ofzjwof4tv");
                    // Same rendering as the question text, for the compliance example. Neither
                    // value can be edited in this dialog.
                    __builder3.AddContent(28, ViewModel.CurrentQuestion.Compliance);
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(29, "\r\n                ");
                    __builder3.OpenElement(30, "div");
                    __builder3.AddAttribute(31, "class", "row");
                    __builder3.AddAttribute(32, "b-ofzjwof4tv");
                    __builder3.OpenElement(33, "div");
                    __builder3.AddAttribute(34, "class", "col-md-9");
                    __builder3.AddAttribute(35, "b-ofzjwof4tv");
                    // The form uses the view model's EditContext rather than a Model parameter, so
                    // validation state lives in the view model and stays there across renders. No
                    // submit handler is attached here. Save is a dialog footer button outside the
                    // form, so submitting the form is not what saves.
                    __builder3.OpenComponent<EditForm>(36);
                    __builder3.AddComponentParameter(37, "EditContext", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.Forms.EditContext>(ViewModel.QuestionEditContext));
                    __builder3.AddAttribute(38, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder4) => {
                        // Runs data-annotation validation against QuestionEditContext. Each
                        // ValidationMessage below shows messages for the field named by its
                        // expression: the object that expression reads the member from, plus the
                        // member's name.
                        __builder4.OpenComponent<DataAnnotationsValidator>(39);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(40, "\r\n                            ");
                        __builder4.OpenElement(41, "div");
                        __builder4.AddAttribute(42, "class", "row mt-2");
                        __builder4.AddAttribute(43, "b-ofzjwof4tv");
                        __builder4.OpenElement(44, "div");
                        __builder4.AddAttribute(45, "class", "col-md");
                        __builder4.AddAttribute(46, "b-ofzjwof4tv");
                        __builder4.OpenElement(47, "div");
                        __builder4.AddAttribute(48, "class", "label-container");
                        __builder4.AddAttribute(49, "b-ofzjwof4tv");
                        __builder4.OpenComponent<SfTooltip>(50);
                        __builder4.AddComponentParameter(51, "Content", (object)"Capture here what you examined/inspected. Be as specific as possible.");
                        __builder4.AddAttribute(52, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.AddMarkupContent(53, "<i class=\"fas fa-info-circle info-icon mr-2\" b-ofzjwof4tv></i>");
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(54, "\r\n                                        ");
                        __builder4.OpenElement(55, "label");
                        __builder4.AddAttribute(56, "b-ofzjwof4tv");
                        __builder4.AddContent(57, "Audit Sample");
                        // An asterisk is appended when the question has at least one finding. For
                        // example, one finding renders "Audit Sample*" and none renders "Audit
                        // Sample". Enumerable.Any throws ArgumentNullException on a null sequence,
                        // so AuditSectionQuestionFindings must not be null when this renders.
                        __builder4.AddContent(58, System.Linq.Enumerable.Any<Comet.Model.AuditSectionQuestionFinding.AuditSectionQuestionFindingModel>(ViewModel.CurrentQuestion.AuditSectionQuestionFindings) ? "*" : "");
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(59, "\r\n                                    ");
                        __builder4.OpenComponent<SfTextBox>(60);
                        __builder4.AddComponentParameter(61, "Multiline", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
                        // Editable only when the dialog is not in review mode, the question is not
                        // completed and the view model is not read-only. The same three-part test
                        // gates commentary, tags and attachments. Criteria and score add a further
                        // condition. Checking Complete therefore disables all of these on the next
                        // render.
                        __builder4.AddComponentParameter(62, "Enabled", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(!ViewModel.IsReview && !ViewModel.CurrentQuestion.Completed && !ViewModel.IsReadOnly)));
                        __builder4.AddComponentParameter(63, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)(ViewModel.CurrentQuestion.AuditSample)));
                        // Two-way binding. ValueChanged writes the new text straight into
                        // CurrentQuestion.AuditSample, and because the callback's receiver is this
                        // component, the component re-renders afterwards. ValueExpression names
                        // the field so validation messages can be matched to it.
                        __builder4.AddComponentParameter(64, "ValueChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.CurrentQuestion.AuditSample = __value, ViewModel.CurrentQuestion.AuditSample))));
                        __builder4.AddComponentParameter(65, "ValueExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<string>>>(() => ViewModel.CurrentQuestion.AuditSample));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(66, "\r\n                                    ");
                        // Shows validation messages for AuditSample directly under the text box.
                        __Blazor.Comet.Application.Assured.QuestionModal.QuestionDialog.TypeInference.CreateValidationMessage_0<string>(__builder4, 67, 68, () => ViewModel.CurrentQuestion.AuditSample);
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(69, "\r\n                            ");
                        __builder4.OpenElement(70, "div");
                        __builder4.AddAttribute(71, "class", "row mt-2");
                        __builder4.AddAttribute(72, "b-ofzjwof4tv");
                        __builder4.OpenElement(73, "div");
                        __builder4.AddAttribute(74, "class", "col-md");
                        __builder4.AddAttribute(75, "b-ofzjwof4tv");
                        __builder4.OpenElement(76, "div");
                        __builder4.AddAttribute(77, "class", "label-container ");
                        __builder4.AddAttribute(78, "b-ofzjwof4tv");
                        __builder4.OpenComponent<SfTooltip>(79);
                        __builder4.AddComponentParameter(80, "Content", (object)"Capture supporting evidence for your audit sample and any additional information.");
                        __builder4.AddAttribute(81, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.AddMarkupContent(82, "<i class=\"fas fa-info-circle info-icon mr-2\" b-ofzjwof4tv></i>");
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(83, "\r\n                                        ");
                        __builder4.OpenElement(84, "label");
                        __builder4.AddAttribute(85, "b-ofzjwof4tv");
                        // The label reads "Auditor's Commentary", but the box binds to
                        // CurrentQuestion.Evidence. It gets the same findings asterisk rule as the
                        // audit sample label.
                        __builder4.AddContent(86, "Auditor's Commentary");
                        __builder4.AddContent(87, System.Linq.Enumerable.Any<Comet.Model.AuditSectionQuestionFinding.AuditSectionQuestionFindingModel>(ViewModel.CurrentQuestion.AuditSectionQuestionFindings) ? "*" : "");
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(88, "\r\n                                        ");
                        __builder4.OpenComponent<SfTextBox>(89);
                        __builder4.AddComponentParameter(90, "Multiline", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
                        __builder4.AddComponentParameter(91, "Enabled", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(!ViewModel.IsReview && !ViewModel.CurrentQuestion.Completed && !ViewModel.IsReadOnly)));
                        __builder4.AddComponentParameter(92, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)(ViewModel.CurrentQuestion.Evidence)));
                        // Writes edits into CurrentQuestion.Evidence. The validation message below
                        // is keyed to the same property through the expression on the next lines.
                        __builder4.AddComponentParameter(93, "ValueChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.CurrentQuestion.Evidence = __value, ViewModel.CurrentQuestion.Evidence))));
                        __builder4.AddComponentParameter(94, "ValueExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<string>>>(() => ViewModel.CurrentQuestion.Evidence));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(95, "\r\n                                        ");
                        __Blazor.Comet.Application.Assured.QuestionModal.QuestionDialog.TypeInference.CreateValidationMessage_1<string>(__builder4, 96, 97, () => ViewModel.CurrentQuestion.Evidence);
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(98, "\r\n                            ");
                        __builder4.OpenElement(99, "div");
                        __builder4.AddAttribute(100, "class", "row mt-2");
                        __builder4.AddAttribute(101, "b-ofzjwof4tv");
                        __builder4.OpenElement(102, "div");
                        __builder4.AddAttribute(103, "class", "col-md-4");
                        __builder4.AddAttribute(104, "b-ofzjwof4tv");
                        __builder4.OpenElement(105, "p");
                        __builder4.AddAttribute(106, "b-ofzjwof4tv");
                        __builder4.OpenElement(107, "div");
                        __builder4.AddAttribute(108, "class", "label-container");
                        __builder4.AddAttribute(109, "b-ofzjwof4tv");
                        __builder4.OpenComponent<SfTooltip>(110);
                        __builder4.AddComponentParameter(111, "Content", (object)"Add tags to your finding. These can be used as an additional criteria to find trends.\r\n                                                                If the tag you are looking for cannot be found, you may need to request that it is added\r\n                                                                by an administrator.");
                        __builder4.AddAttribute(112, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.AddMarkupContent(113, "<i class=\"fas fa-info-circle info-icon mr-2\" b-ofzjwof4tv></i>");
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(114, "\r\n                                            ");
                        __builder4.OpenElement(115, "label");
                        // The for attribute must match the multiselect ID
                        // "QuestionDetailsTagSelect" set just below. The label's class comes from
                        // ViewModel.DisabledLabel, not from the Enabled expression used on the
                        // inputs.
                        __builder4.AddAttribute(116, "for", "QuestionDetailsTagSelect");
                        __builder4.AddAttribute(117, "class", (string)(ViewModel.DisabledLabel));
                        __builder4.AddAttribute(118, "b-ofzjwof4tv");
                        __builder4.AddContent(119, "Tags");
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(120, "\r\n                                        ");
                        // Checkbox-mode multiselect with filtering, over ViewModel.Tags. Its value
                        // type is Guid[], so selecting tags replaces CurrentQuestion.TagIds with
                        // the array the control passes to ValueChanged.
                        __builder4.OpenComponent<SfMultiSelect<Guid[], Comet.Model.Tag.TagModel>>(121);
                        __builder4.AddComponentParameter(122, "ID", (object)"QuestionDetailsTagSelect");
                        __builder4.AddComponentParameter(123, "Mode", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.DropDowns.VisualMode>((Syncfusion.Blazor.DropDowns.VisualMode)(VisualMode.CheckBox)));
                        __builder4.AddComponentParameter(124, "Enabled", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(!ViewModel.IsReview && !ViewModel.CurrentQuestion.Completed && !ViewModel.IsReadOnly)));
                        __builder4.AddComponentParameter(125, "DataSource", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<Comet.Model.Tag.TagModel>>(ViewModel.Tags));
                        __builder4.AddComponentParameter(126, "AllowFiltering", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
                        __builder4.AddComponentParameter(127, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Guid[]>((System.Guid[])(ViewModel.CurrentQuestion.TagIds)));
                        __builder4.AddComponentParameter(128, "ValueChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Guid[]>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Guid[]>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.CurrentQuestion.TagIds = __value, ViewModel.CurrentQuestion.TagIds))));
                        __builder4.AddComponentParameter(129, "ValueExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Guid[]>>>(() => ViewModel.CurrentQuestion.TagIds));
                        __builder4.AddAttribute(130, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            // Text and Value are property names given as strings. "TagId" must
                            // name a TagModel property whose type matches the Guid elements of the
                            // value array. A renamed property would not be caught at compile time.
                            __builder5.OpenComponent<MultiSelectFieldSettings>(131);
                            __builder5.AddComponentParameter(132, "Text", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)("Name")));
                            __builder5.AddComponentParameter(133, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)("TagId")));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(134, "\r\n                                ");
                        __builder4.OpenElement(135, "div");
                        __builder4.AddAttribute(136, "class", "col-md-4");
                        __builder4.AddAttribute(137, "b-ofzjwof4tv");
                        __builder4.OpenElement(138, "p");
                        __builder4.AddAttribute(139, "b-ofzjwof4tv");
                        __builder4.OpenElement(140, "div");
                        __builder4.AddAttribute(141, "class", "label-container ");
                        __builder4.AddAttribute(142, "b-ofzjwof4tv");
                        __builder4.OpenComponent<SfTooltip>(143);
                        __builder4.AddComponentParameter(144, "Content", (object)"Audit criteria is central to the audit process, as it serves as a set of standards, benchmarks,\r\n                                                                or reference points that auditors use to evaluate the subject of the audit. Audit criteria are\r\n                                                                essential for ensuring objectivity, consistency, and effectiveness in the audit process.\r\n                                                                Audit criteria offer guidance to auditors on what to look for and what questions to ask during the audit.\r\n                                                                This guidance helps auditors focus their efforts and conduct a thorough examination. The criteria available\r\n                                                                for selection here have been added during audit creation.");
                        __builder4.AddAttribute(145, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.AddMarkupContent(146, "<i class=\"fas fa-info-circle info-icon mr-2\" b-ofzjwof4tv></i>");
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(147, "\r\n                                            ");
                        __builder4.AddMarkupContent(148, "<label b-ofzjwof4tv>Audit Criteria</label>");
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(149, "\r\n                                        ");
                        // This tooltip targets "#criteria-disabled". The wrapper div below gets
                        // that id only when AuditCriteriaHasValue is false. For an audit with no
                        // criteria, hovering shows "No Audit Criteria has been allocated to this
                        // Audit". With criteria, the id is empty and the selector matches nothing.
                        __builder4.OpenComponent<SfTooltip>(150);
                        __builder4.AddComponentParameter(151, "Target", (object)"#criteria-disabled");
                        __builder4.AddComponentParameter(152, "Content", (object)"No Audit Criteria has been allocated to this Audit");
                        __builder4.AddAttribute(153, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenElement(154, "div");
                            __builder5.AddAttribute(155, "id", !ViewModel.AuditCriteriaHasValue ? "criteria-disabled" : "");
                            __builder5.AddAttribute(156, "b-ofzjwof4tv");
                            // Works like the tags control, but its value is List<Guid> bound to
                            // CurrentQuestion.AuditCriteriaIds. Enabled adds AuditCriteriaHasValue
                            // to the usual three checks, so with an empty criteria list the
                            // control is disabled even for an editable question.
                            __builder5.OpenComponent<SfMultiSelect<System.Collections.Generic.List<System.Guid>, Comet.Model.AuditCriteria.AuditCriteriaModel>>(157);
                            __builder5.AddComponentParameter(158, "Mode", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.DropDowns.VisualMode>((Syncfusion.Blazor.DropDowns.VisualMode)(VisualMode.CheckBox)));
                            __builder5.AddComponentParameter(159, "ID", (object)"AuditCriteriaSelect");
                            __builder5.AddComponentParameter(160, "DataSource", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<Comet.Model.AuditCriteria.AuditCriteriaModel>>(ViewModel.AuditCriteria));
                            __builder5.AddComponentParameter(161, "Enabled", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(!ViewModel.IsReview && ViewModel.AuditCriteriaHasValue && !ViewModel.CurrentQuestion.Completed && !ViewModel.IsReadOnly)));
                            __builder5.AddComponentParameter(162, "AllowFiltering", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
                            __builder5.AddComponentParameter(163, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<System.Guid>>((System.Collections.Generic.List<System.Guid>)(ViewModel.CurrentQuestion.AuditCriteriaIds)));
                            __builder5.AddComponentParameter(164, "ValueChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Collections.Generic.List<System.Guid>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Collections.Generic.List<System.Guid>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.CurrentQuestion.AuditCriteriaIds = __value, ViewModel.CurrentQuestion.AuditCriteriaIds))));
                            __builder5.AddComponentParameter(165, "ValueExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Collections.Generic.List<System.Guid>>>>(() => ViewModel.CurrentQuestion.AuditCriteriaIds));
                            __builder5.AddAttribute(166, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenComponent<MultiSelectFieldSettings>(167);
                                __builder6.AddComponentParameter(168, "Text", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)("Name")));
                                // "AuditCriteriaId" must name the AuditCriteriaModel property
                                // holding the Guid stored in AuditCriteriaIds.
                                __builder6.AddComponentParameter(169, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)("AuditCriteriaId")));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(170, "\r\n                                                ");
                            // The validation message sits inside the wrapper div, so it belongs to
                            // the same tooltip target area as the criteria control.
                            __Blazor.Comet.Application.Assured.QuestionModal.QuestionDialog.TypeInference.CreateValidationMessage_2<System.Collections.Generic.List<System.Guid>>(__builder5, 171, 172, () => ViewModel.CurrentQuestion.AuditCriteriaIds);
                            __builder5.CloseElement();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(173, "\r\n                                ");
                        __builder4.OpenElement(174, "div");
                        __builder4.AddAttribute(175, "class", "col-md-4");
                        __builder4.AddAttribute(176, "b-ofzjwof4tv");
                        __builder4.OpenElement(177, "p");
                        __builder4.AddAttribute(178, "b-ofzjwof4tv");
                        __builder4.AddMarkupContent(179, "<div class=\"label-container \" b-ofzjwof4tv><label b-ofzjwof4tv>Question Score</label></div>\r\n                                        ");
                        // Uses the same id-toggling pattern as the criteria tooltip. The wrapper
                        // div is "score-disabled" only when ScoringSetAssigned is false. The
                        // tooltip text comes from ViewModel.ScoreDisabledMessage, so the view
                        // model decides what reason is shown.
                        __builder4.OpenComponent<SfTooltip>(180);
                        __builder4.AddComponentParameter(181, "ID", (object)"tooltip");
                        __builder4.AddComponentParameter(182, "Target", (object)"#score-disabled");
                        __builder4.AddComponentParameter(183, "Content", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)(ViewModel.ScoreDisabledMessage)));
                        __builder4.AddAttribute(184, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenElement(185, "div");
                            __builder5.AddAttribute(186, "id", !ViewModel.ScoringSetAssigned ? "score-disabled" : "");
                            __builder5.AddAttribute(187, "b-ofzjwof4tv");
                            // Single-choice dropdown over ViewModel.QuestionScores bound to the
                            // nullable CurrentQuestion.ScoreId. A null value means no score is
                            // chosen. Enabled also requires QuestionHasScores.
                            __builder5.OpenComponent<SfDropDownList<System.Nullable<System.Guid>, Comet.Model.ScoringSet.ScoreModel>>(188);
                            __builder5.AddComponentParameter(189, "DataSource", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<Comet.Model.ScoringSet.ScoreModel>>(ViewModel.QuestionScores));
                            __builder5.AddComponentParameter(190, "Enabled", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(!ViewModel.IsReview && ViewModel.QuestionHasScores && !ViewModel.CurrentQuestion.Completed && !ViewModel.IsReadOnly)));
                            __builder5.AddComponentParameter(191, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Guid>>((System.Nullable<System.Guid>)(ViewModel.CurrentQuestion.ScoreId)));
                            __builder5.AddComponentParameter(192, "ValueChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Nullable<System.Guid>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<System.Guid>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.CurrentQuestion.ScoreId = __value, ViewModel.CurrentQuestion.ScoreId))));
                            __builder5.AddComponentParameter(193, "ValueExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Nullable<System.Guid>>>>(() => ViewModel.CurrentQuestion.ScoreId));
                            __builder5.AddAttribute(194, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenComponent<DropDownListFieldSettings>(195);
                                __builder6.AddComponentParameter(196, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)("ScoreId")));
                                __builder6.AddComponentParameter(197, "Text", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)("Name")));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(198, "\r\n                                                    ");
                                // Besides the two-way binding, every score change is also sent to
                                // ViewModel.CheckCanComplete with the Syncfusion change arguments.
                                // The Complete checkbox calls the same method with Blazor's
                                // ChangeEventArgs, so CheckCanComplete is reached from two
                                // different event argument types.
                                __builder6.OpenComponent<DropDownListEvents<System.Nullable<System.Guid>, Comet.Model.ScoringSet.ScoreModel>>(199);
                                __builder6.AddComponentParameter(200, "ValueChange", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<ChangeEventArgs<System.Nullable<System.Guid>, Comet.Model.ScoringSet.ScoreModel>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ChangeEventArgs<System.Nullable<System.Guid>, Comet.Model.ScoringSet.ScoreModel>>(this, ViewModel.CheckCanComplete)));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(201, "\r\n                                                ");
                            __Blazor.Comet.Application.Assured.QuestionModal.QuestionDialog.TypeInference.CreateValidationMessage_3<System.Nullable<System.Guid>>(__builder5, 202, 203, () => ViewModel.CurrentQuestion.ScoreId);
                            __builder5.CloseElement();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(204, "\r\n                            ");
                        __builder4.OpenElement(205, "div");
                        __builder4.AddAttribute(206, "class", "row mt-1");
                        __builder4.AddAttribute(207, "b-ofzjwof4tv");
                        // The empty eight-column div pushes the Complete checkbox into the
                        // right-hand four columns.
                        __builder4.AddMarkupContent(208, "<div class=\"col-md-8\" b-ofzjwof4tv></div>\r\n                                ");
                        __builder4.OpenElement(209, "div");
                        __builder4.AddAttribute(210, "class", "col-md-4");
                        __builder4.AddAttribute(211, "b-ofzjwof4tv");
                        // In review mode the whole block is left out: neither the Complete
                        // checkbox nor the cannot-complete message is rendered.
                        if (!ViewModel.IsReview)
                        {
                            __builder4.OpenElement(212, "p");
                            __builder4.AddAttribute(213, "class", "complete-checkbox");
                            __builder4.AddAttribute(214, "b-ofzjwof4tv");
                            // Builds the "Complete" checkbox with its label placed before the box.
                            // It is bound two-way to CurrentQuestion.Completed, and each change
                            // also calls CheckCanComplete. ViewModel.IsReadOnly is passed as its
                            // first setting. Unlike the other inputs, it is not gated on
                            // Completed, so the flag that disables the form is set from here.
                            __Blazor.Comet.Application.Assured.QuestionModal.QuestionDialog.TypeInference.CreateSfCheckBox_4<bool>(__builder4, 215, 216, (ViewModel.IsReadOnly), 217, "Complete", 218, (Syncfusion.Blazor.Buttons.LabelPosition)(LabelPosition.Before), 219, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, ViewModel.CheckCanComplete), 220, ViewModel.CurrentQuestion.Completed, 221, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.CurrentQuestion.Completed = __value, ViewModel.CurrentQuestion.Completed)), 222, () => ViewModel.CurrentQuestion.Completed);
                            // The message appears whenever the view model's QuestionCantComplete
                            // flag is true at render time. Nothing in this component sets that
                            // flag.
                            if (ViewModel.QuestionCantComplete)
                            {
                                __builder4.AddMarkupContent(223, "<p b-ofzjwof4tv><span class=\"error-text\" b-ofzjwof4tv>Please add a finding to mark this as complete</span></p>");
                            }
                            __builder4.CloseElement();
                        }
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                    }
                    ));
                    __builder3.CloseComponent();
                    // Each optional panel appears when its flag is on. The flags are flipped by
                    // the buttons in the right-hand column. The reference documents panel receives
                    // the view model's AuditReferenceFiles list.
                    if (ViewModel.QuestionReferenceDocumentsVisible)
                    {
                        __builder3.OpenComponent<AuditReferenceDocuments>(224);
                        __builder3.AddComponentParameter(225, "AuditReferenceFiles", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Comet.Model.AuditReferenceFile.AuditReferenceFileModel>>(ViewModel.AuditReferenceFiles));
                        __builder3.CloseComponent();
                    }
                    if (ViewModel.QuestionAttachmentVisible)
                    {
                        __builder3.OpenComponent<AuditQuestionAttachments>(226);
                        // Attachments use the same three-part editable test as the form inputs,
                        // and the panel is scoped to the question by its AuditSectionQuestionId.
                        __builder3.AddComponentParameter(227, "Enabled", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(!ViewModel.IsReview && !ViewModel.CurrentQuestion.Completed && !ViewModel.IsReadOnly)));
                        __builder3.AddComponentParameter(228, "QuestionId", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Guid>((System.Guid)(ViewModel.CurrentQuestion.AuditSectionQuestionId)));
                        __builder3.CloseComponent();
                    }
                    if (ViewModel.QuestionDocumentsVisible)
                    {
                        // Question documents need both the visible flag and a template question
                        // id. If the id is null, the toggle button can switch the flag on, but
                        // nothing is drawn.
                        if (ViewModel.CurrentQuestion.AuditTemplateSectionQuestionId.HasValue)
                        {
                            __builder3.OpenComponent<QuestionDocuments.QuestionDocuments>(229);
                            // Reading .Value is safe only because HasValue was checked just above.
                            // The result is cast back to Guid? because that is the parameter's
                            // type.
                            __builder3.AddComponentParameter(230, "TemplateQuestionId", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Guid>>((System.Nullable<System.Guid>)(ViewModel.CurrentQuestion.AuditTemplateSectionQuestionId.Value)));
                            __builder3.CloseComponent();
                        }
                    }
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(231, "\r\n                    ");
                    __builder3.OpenElement(232, "div");
                    __builder3.AddAttribute(233, "class", "col-md-3 d-flex flex-column");
                    __builder3.AddAttribute(234, "style", "padding-top: 28px");
                    __builder3.AddAttribute(235, "b-ofzjwof4tv");
                    __builder3.OpenComponent<SfButton>(236);
                    // The button is drawn solid while its panel is open and outlined while it is
                    // closed. For example, with QuestionReferenceDocumentsVisible true, CssClass
                    // is "", and with it false, CssClass is "e-outline".
                    __builder3.AddComponentParameter(237, "CssClass", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)(ViewModel.QuestionReferenceDocumentsVisible ? "" : "e-outline")));
                    __builder3.AddComponentParameter(238, "IsPrimary", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
                    __builder3.AddComponentParameter(239, "Content", (object)"View Reference Files");
                    // Flips the flag directly on the view model. Because the callback's receiver
                    // is this component, the component re-renders and the panel appears or
                    // disappears.
                    __builder3.AddComponentParameter(240, "onclick", (object)Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(() =>  {
                        ViewModel.QuestionReferenceDocumentsVisible = !ViewModel.QuestionReferenceDocumentsVisible;
                    }
                    )));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(241, "\r\n                        ");
                    __builder3.OpenComponent<SfButton>(242);
                    __builder3.AddComponentParameter(243, "CssClass", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)(ViewModel.QuestionDocumentsVisible ? "mt-2" : "e-outline mt-2")));
                    __builder3.AddComponentParameter(244, "IsPrimary", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
                    __builder3.AddComponentParameter(245, "Content", (object)"View Question Documents");
                    // With a QuestionDocumentCount of zero the button is disabled, so the
                    // documents panel cannot be opened from here.
                    __builder3.AddComponentParameter(246, "Disabled", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(ViewModel.QuestionDocumentCount == 0)));
                    __builder3.AddComponentParameter(247, "onclick", (object)Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(() =>  {
                        ViewModel.QuestionDocumentsVisible = !ViewModel.QuestionDocumentsVisible;
                    }
                    )));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(248, "\r\n                        ");
                    __builder3.OpenComponent<SfButton>(249);
                    // Same solid-or-outline rule as the other toggles, with "mt-2" kept in both
                    // cases so the spacing does not change when the panel opens.
                    __builder3.AddComponentParameter(250, "CssClass", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)(ViewModel.QuestionAttachmentVisible ? "mt-2" : "e-outline mt-2")));
                    __builder3.AddComponentParameter(251, "IconCss", (object)"far fa-paperclip");
                    __builder3.AddComponentParameter(252, "IsPrimary", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
                    __builder3.AddComponentParameter(253, "Content", (object)"Attachments");
                    __builder3.AddComponentParameter(254, "onclick", (object)Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(() =>  {
                        ViewModel.QuestionAttachmentVisible = !ViewModel.QuestionAttachmentVisible;
                    }
                    )));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(255, "\r\n        ");
                // Footer buttons of the dialog, drawn outside the EditForm.
                __builder2.OpenComponent<DialogButtons>(256);
                __builder2.AddAttribute(257, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<DialogButton>(258);
                    __builder3.AddComponentParameter(259, "Content", (object)"Close");
                    // Calls CloseQuestionDialog with no arguments. Edits made in the form have
                    // already been written into CurrentQuestion, and this component does nothing
                    // to undo them.
                    __builder3.AddComponentParameter(260, "OnClick", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(ViewModel.CloseQuestionDialog))));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(261, "\r\n            ");
                    __builder3.OpenComponent<DialogButton>(262);
                    __builder3.AddComponentParameter(263, "Content", (object)"Save");
                    __builder3.AddComponentParameter(264, "IsPrimary", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((bool)(true)));
                    // Calls UpdateQuestionDetails with the click arguments. Type Button keeps the
                    // click from acting as a form submit, and the button sits outside the EditForm
                    // anyway. Any validation on save therefore happens only through what
                    // UpdateQuestionDetails does with QuestionEditContext.
                    __builder3.AddComponentParameter(265, "OnClick", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.UpdateQuestionDetails)));
                    __builder3.AddComponentParameter(266, "Type", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Popups.ButtonType>((Syncfusion.Blazor.Popups.ButtonType)(Syncfusion.Blazor.Popups.ButtonType.Button)));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
