/*
 * Shows a modal dialog for editing one user, chosen by UserId, and binds every input to an
 * injected UserModalViewModel that holds the field values, lookup lists, loading flag and save
 * logic. On initialization the component first subscribes to the view model's PropertyChanged
 * event, so any change it raises re-renders the dialog, and then passes the dialog reference and
 * user id to ViewModel.InitAsync. While ViewModel.IsLoading is true the body shows a spinner. Once
 * it is false, the body shows an EditForm over ViewModel.EditContext with text boxes, role,
 * location and group pickers, checkboxes and an optional login grid. The Cancel button and the
 * dialog's Closed event both call ModalDialogReference.Cancel, Save runs ViewModel.SaveAsync, and
 * disposing the component disposes the view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Comet.Model.Models.Role;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using RuntimeHelpers = Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers;

namespace Comet.Application.Administration.Users {
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class UserModal : ComponentBase, IDisposable {
        /// <summary>
        /// Builds one SfDialog whose templates read ViewModel each time they render, so
        /// re-rendering after a view model change shows its current values. Each sequence number is
        /// a fixed constant that Blazor's diffing uses to match frames between renders, so numbers
        /// must stay unique and must not be computed at run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder) {
            __builder.OpenComponent<Syncfusion.Blazor.Popups.SfDialog>(0);
            __builder.AddComponentParameter(1, "Width", "800");
            // IsModal and a constant Visible of true make the dialog appear as soon as this
            // component renders. Leaving it is handled through the Closed event and the buttons
            // below, never by toggling Visible.
            __builder.AddComponentParameter(2, "IsModal", RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddComponentParameter(3, "Visible", RuntimeHelpers.TypeCheck<bool>(true));
            // AllowPrerender false is passed straight to the dialog. AllowDragging lets the user
            // move the dialog by its header.
            __builder.AddComponentParameter(4, "AllowPrerender", RuntimeHelpers.TypeCheck<bool>(false));
            __builder.AddComponentParameter(5, "AllowDragging", RuntimeHelpers.TypeCheck<bool>(true));
            // The dialog's ChildContent holds three template blocks in order: DialogTemplates for
            // header and body, DialogEvents for open and close hooks, and DialogButtons for the
            // footer.
            __builder.AddAttribute(6, "ChildContent", (RenderFragment)(__builder2 => {
                __builder2.OpenComponent<Syncfusion.Blazor.Popups.DialogTemplates>(7);
                __builder2.AddAttribute(8, "Header", (RenderFragment)((__builder3) => {
                    // AddContent writes the title as text rather than markup, so any characters in
                    // ViewModel.Title are shown literally.
                    __builder3.AddContent(9, ViewModel.Title);
                }));
                // The body template picks exactly one of two branches on each render: the edit
                // form when loading has finished, or the spinner otherwise.
                __builder2.AddAttribute(10, "Content", (RenderFragment)((__builder3) => {
                    if(!ViewModel.IsLoading) {
                        __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.EditForm>(11);
                        // The form is driven by the view model's own EditContext rather than a
                        // Model parameter. EditForm requires exactly one of the two, so adding
                        // Model here as well would make EditForm throw.
                        __builder3.AddComponentParameter(12, "EditContext", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.Forms.EditContext>(ViewModel.EditContext));
                        // The context parameter is the same EditContext. The fields below bind to
                        // ViewModel directly instead of reading from it.
                        __builder3.AddAttribute(13, "ChildContent", (RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)(context => __builder4 => {
                            // Attaches data-annotation validation to the EditContext, so
                            // ValidationMessage components below can show attribute-based errors.
                            __builder4.OpenComponent<Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(14);
                            __builder4.CloseComponent();
                            // Whitespace markup between elements only preserves the spacing of the
                            // rendered HTML. It has no effect on binding.
                            __builder4.AddMarkupContent(15, "\r\n                ");
                            __builder4.OpenElement(16, "p");
                            __builder4.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(17);
                            // A trailing asterisk marks the field as required. For example, a
                            // resource value of "First name" becomes the placeholder "First
                            // name*". Country code, phone and group get no asterisk.
                            __builder4.AddComponentParameter(18, "Placeholder", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Common.Common.FirstName + "*"));
                            // FloatLabelType.Always keeps the placeholder floated above the box as
                            // a label even when the box is empty.
                            __builder4.AddComponentParameter(19, "FloatLabelType", RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(Syncfusion.Blazor.Inputs.FloatLabelType.Always));
                            __builder4.AddComponentParameter(20, "Value", RuntimeHelpers.TypeCheck<string>(ViewModel.Firstname));
                            // Two-way binding: the control reports a new string, the lambda stores
                            // it in ViewModel.Firstname, and because the callback's receiver is
                            // this component, Blazor re-renders it afterwards.
                            __builder4.AddComponentParameter(21, "ValueChanged", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.Firstname = __value, ViewModel.Firstname))));
                            // ValueExpression tells the control which field it edits, so it can
                            // notify the enclosing EditContext about that field.
                            __builder4.AddComponentParameter(22, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => ViewModel.Firstname));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(23, "\r\n                    ");
                            // The message is keyed to ViewModel.User.Firstname, not to the
                            // ViewModel.Firstname property the text box edits. It shows only
                            // errors that the EditContext records against the User object's field.
                            __Blazor.Comet.Application.Administration.Users.UserModal.TypeInference.CreateValidationMessage_0<string>(__builder4, 24, 25, () => ViewModel.User.Firstname);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(26, "\r\n                ");
                            __builder4.OpenElement(27, "p");
                            __builder4.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(28);
                            __builder4.AddComponentParameter(29, "Placeholder", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Common.Common.LastName + "*"));
                            __builder4.AddComponentParameter(30, "FloatLabelType", RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(Syncfusion.Blazor.Inputs.FloatLabelType.Always));
                            __builder4.AddComponentParameter(31, "Value", RuntimeHelpers.TypeCheck<string>(ViewModel.Lastname));
                            // Same binding pattern as first name: edits go into
                            // ViewModel.Lastname, and errors are read from ViewModel.User.Lastname
                            // below.
                            __builder4.AddComponentParameter(32, "ValueChanged", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.Lastname = __value, ViewModel.Lastname))));
                            __builder4.AddComponentParameter(33, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => ViewModel.Lastname));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(34, "\r\n                    ");
                            // Shows errors recorded for ViewModel.User.Lastname.
                            __Blazor.Comet.Application.Administration.Users.UserModal.TypeInference.CreateValidationMessage_1<string>(__builder4, 35, 36, () => ViewModel.User.Lastname);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(37, "\r\n                ");
                            __builder4.OpenElement(38, "p");
                            __builder4.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(39);
                            __builder4.AddComponentParameter(40, "Placeholder", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Common.Common.Email + "*"));
                            __builder4.AddComponentParameter(41, "FloatLabelType", RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(Syncfusion.Blazor.Inputs.FloatLabelType.Always));
                            __builder4.AddComponentParameter(42, "Value", RuntimeHelpers.TypeCheck<string>(ViewModel.Email));
                            // Edits go into ViewModel.Email, while the validation message below
                            // reads ViewModel.User.EmailAddress, a field with a different name.
                            __builder4.AddComponentParameter(43, "ValueChanged", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.Email = __value, ViewModel.Email))));
                            __builder4.AddComponentParameter(44, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => ViewModel.Email));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(45, "\r\n                    ");
                            // Shows errors recorded for ViewModel.User.EmailAddress.
                            __Blazor.Comet.Application.Administration.Users.UserModal.TypeInference.CreateValidationMessage_2<string>(__builder4, 46, 47, () => ViewModel.User.EmailAddress);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(48, "\r\n                ");
                            __builder4.OpenElement(49, "p");
                            __builder4.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(50);
                            __builder4.AddComponentParameter(51, "Placeholder", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Admin.Users.UserModal.UserModal.CountryCode));
                            __builder4.AddComponentParameter(52, "FloatLabelType", RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(Syncfusion.Blazor.Inputs.FloatLabelType.Always));
                            __builder4.AddComponentParameter(53, "Value", RuntimeHelpers.TypeCheck<string>(ViewModel.CountryCode));
                            // Country code is bound to ViewModel.CountryCode. Its placeholder has
                            // no asterisk, unlike the name and email fields.
                            __builder4.AddComponentParameter(54, "ValueChanged", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.CountryCode = __value, ViewModel.CountryCode))));
                            __builder4.AddComponentParameter(55, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => ViewModel.CountryCode));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(56, "\r\n                    ");
                            // Shows errors recorded for ViewModel.User.CountryCode.
                            __Blazor.Comet.Application.Administration.Users.UserModal.TypeInference.CreateValidationMessage_3<string>(__builder4, 57, 58, () => ViewModel.User.CountryCode);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(59, "\r\n                ");
                            __builder4.OpenElement(60, "p");
                            __builder4.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(61);
                            __builder4.AddComponentParameter(62, "Placeholder", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Admin.Users.UserModal.UserModal.Phone));
                            __builder4.AddComponentParameter(63, "FloatLabelType", RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(Syncfusion.Blazor.Inputs.FloatLabelType.Always));
                            __builder4.AddComponentParameter(64, "Value", RuntimeHelpers.TypeCheck<string>(ViewModel.PhoneNumber));
                            // Phone is bound to ViewModel.PhoneNumber, while errors are read from
                            // ViewModel.User.Phone.
                            __builder4.AddComponentParameter(65, "ValueChanged", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.PhoneNumber = __value, ViewModel.PhoneNumber))));
                            __builder4.AddComponentParameter(66, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => ViewModel.PhoneNumber));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(67, "\r\n                    ");
                            // Shows errors recorded for ViewModel.User.Phone.
                            __Blazor.Comet.Application.Administration.Users.UserModal.TypeInference.CreateValidationMessage_4<string>(__builder4, 68, 69, () => ViewModel.User.Phone);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(70, "\r\n                ");
                            __builder4.OpenElement(71, "p");
                            // The multi-select's value type is a List<Guid> of selected keys, and
                            // its items are RoleModel objects from ViewModel.Roles.
                            __builder4.OpenComponent<Syncfusion.Blazor.DropDowns.SfMultiSelect<List<Guid>, RoleModel>>(72);
                            __builder4.AddComponentParameter(73, "FloatLabelType", RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(Syncfusion.Blazor.Inputs.FloatLabelType.Always));
                            __builder4.AddComponentParameter(74, "Placeholder", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Admin.Users.UserModal.UserModal.Roles + "*"));
                            __builder4.AddComponentParameter(75, "DataSource", RuntimeHelpers.TypeCheck<IEnumerable<RoleModel>>(ViewModel.Roles));
                            __builder4.AddComponentParameter(76, "ShowClearButton", RuntimeHelpers.TypeCheck<bool>(true));
                            // Filtering lets the user type to narrow the role list. The clear
                            // button empties the selection in one click.
                            __builder4.AddComponentParameter(77, "AllowFiltering", RuntimeHelpers.TypeCheck<bool>(true));
                            __builder4.AddComponentParameter(78, "Value", RuntimeHelpers.TypeCheck<List<Guid>>(ViewModel.SelectedRoleIds));
                            // The control hands back a list, and the lambda replaces
                            // ViewModel.SelectedRoleIds with it rather than changing the old list
                            // in place.
                            __builder4.AddComponentParameter(79, "ValueChanged", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<List<Guid>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<List<Guid>>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.SelectedRoleIds = __value, ViewModel.SelectedRoleIds))));
                            __builder4.AddComponentParameter(80, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<List<Guid>>>>(() => ViewModel.SelectedRoleIds));
                            __builder4.AddAttribute(81, "ChildContent", (RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<Syncfusion.Blazor.DropDowns.MultiSelectFieldSettings>(82);
                                // The field settings name RoleModel properties by string: RoleName
                                // is shown and RoleId becomes the stored value. Renaming those
                                // properties is not caught at compile time and breaks the mapping.
                                __builder5.AddComponentParameter(83, "Text", "RoleName");
                                __builder5.AddComponentParameter(84, "Value", "RoleId");
                                __builder5.CloseComponent();
                            }));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(85, "\r\n                    ");
                            // Shows errors recorded for ViewModel.User.RoleIds, typed as
                            // List<Guid> to match the selection.
                            __Blazor.Comet.Application.Administration.Users.UserModal.TypeInference.CreateValidationMessage_5<List<Guid>>(__builder4, 86, 87, () => ViewModel.User.RoleIds);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(88, "\r\n                ");
                            __builder4.OpenElement(89, "p");
                            __builder4.OpenComponent<Comet.Shared.Components.Locations.LocationSelector>(90);
                            // Whether the location picker is enabled, and its label, both come
                            // from the view model, so they can change between renders.
                            __builder4.AddComponentParameter(91, "Enabled", RuntimeHelpers.TypeCheck<bool>(ViewModel.LocationEnabled));
                            __builder4.AddComponentParameter(92, "Placeholder", RuntimeHelpers.TypeCheck<string>(ViewModel.LocationLabel));
                            __builder4.AddComponentParameter(93, "Locations", RuntimeHelpers.TypeCheck<IEnumerable<Comet.Model.Location.LocationModel>>(ViewModel.Locations));
                            // Multi-select, archived locations and a select button are switched on
                            // for the location picker. It has no validation message of its own.
                            __builder4.AddComponentParameter(94, "AllowMultiSelect", RuntimeHelpers.TypeCheck<bool>(true));
                            __builder4.AddComponentParameter(95, "AllowArchived", RuntimeHelpers.TypeCheck<bool>(true));
                            __builder4.AddComponentParameter(96, "ShowSelectButton", RuntimeHelpers.TypeCheck<bool>(true));
                            __builder4.AddComponentParameter(97, "SelectedLocationIds", RuntimeHelpers.TypeCheck<Guid[]>(ViewModel.SelectedLocationIds));
                            // The picker hands back a Guid array, and the lambda stores it in
                            // ViewModel.SelectedLocationIds.
                            __builder4.AddComponentParameter(98, "SelectedLocationIdsChanged", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Guid[]>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Guid[]>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.SelectedLocationIds = __value, ViewModel.SelectedLocationIds))));
                            __builder4.AddComponentParameter(99, "SelectedLocationIdsExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<Guid[]>>>(() => ViewModel.SelectedLocationIds));
                            __builder4.CloseComponent();
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(100, "\r\n                ");
                            __builder4.OpenElement(101, "p");
                            // Guid? as the value type lets the group be empty: clearing the
                            // drop-down with its clear button yields null.
                            __builder4.OpenComponent<Syncfusion.Blazor.DropDowns.SfDropDownList<Guid?, Comet.Model.Group.GroupModel>>(102);
                            __builder4.AddComponentParameter(103, "Placeholder", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Admin.Users.UserModal.UserModal.Group));
                            __builder4.AddComponentParameter(104, "FloatLabelType", RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>(Syncfusion.Blazor.Inputs.FloatLabelType.Always));
                            __builder4.AddComponentParameter(105, "DataSource", RuntimeHelpers.TypeCheck<IEnumerable<Comet.Model.Group.GroupModel>>(ViewModel.Groups));
                            __builder4.AddComponentParameter(106, "ShowClearButton", RuntimeHelpers.TypeCheck<bool>(true));
                            __builder4.AddComponentParameter(107, "Value", RuntimeHelpers.TypeCheck<Guid?>(ViewModel.GroupId));
                            __builder4.AddComponentParameter(108, "ValueChanged", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Guid?>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Guid?>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.GroupId = __value, ViewModel.GroupId))));
                            __builder4.AddComponentParameter(109, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<Guid?>>>(() => ViewModel.GroupId));
                            __builder4.AddAttribute(110, "ChildContent", (RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<Syncfusion.Blazor.DropDowns.DropDownListFieldSettings>(111);
                                // GroupId becomes the stored value and Name is the displayed text.
                                // Like the role mapping, these are property names of GroupModel
                                // given as strings.
                                __builder5.AddComponentParameter(112, "Value", RuntimeHelpers.TypeCheck<string>("GroupId"));
                                __builder5.AddComponentParameter(113, "Text", RuntimeHelpers.TypeCheck<string>("Name"));
                                __builder5.CloseComponent();
                            }));
                            __builder4.CloseComponent();
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(114, "\r\n                ");
                            __builder4.OpenElement(115, "p");
                            // Enabled checkbox, bound two-way to ViewModel.Enabled in the same way
                            // as the text boxes, with ViewModel.Enabled as its field expression.
                            __Blazor.Comet.Application.Administration.Users.UserModal.TypeInference.CreateSfCheckBox_6<bool>(__builder4, 116, 117, Comet.Resources.Admin.Users.UserModal.UserModal.Enabled, 118, ViewModel.Enabled, 119, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.Enabled = __value, ViewModel.Enabled)), 120, () => ViewModel.Enabled);
                            __builder4.CloseElement();
                            // The approver checkbox is rendered only while
                            // ViewModel.ActionTrackerApproverVisible is true. When it is hidden,
                            // ViewModel.Approver keeps whatever value it already has.
                            if(ViewModel.ActionTrackerApproverVisible) {
                                __builder4.OpenElement(121, "p");
                                __builder4.OpenComponent<Syncfusion.Blazor.Buttons.SfCheckBox<bool>>(122);
                                __builder4.AddComponentParameter(123, "Label", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Admin.Users.UserModal.UserModal.ActionApprover));
                                __builder4.AddComponentParameter(124, "Checked", RuntimeHelpers.TypeCheck<bool>(ViewModel.Approver));
                                // Checking or unchecking stores the new bool in ViewModel.Approver
                                // and re-renders this component.
                                __builder4.AddComponentParameter(125, "CheckedChanged", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.Approver = __value, ViewModel.Approver))));
                                __builder4.AddComponentParameter(126, "CheckedExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<bool>>>(() => ViewModel.Approver));
                                __builder4.CloseComponent();
                                __builder4.CloseElement();
                            }
                            // The login history heading and grid appear only when
                            // ViewModel.UserLogsVisible is true.
                            if(ViewModel.UserLogsVisible) {
                                __builder4.OpenElement(127, "h5");
                                __builder4.AddContent(128, Comet.Resources.Admin.Users.UserModal.UserModal.Logins);
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(129, "\r\n                    ");
                                // A read-only grid over ViewModel.UserLogs, called with two flags
                                // set to true and a child block that configures paging and
                                // columns.
                                __Blazor.Comet.Application.Administration.Users.UserModal.TypeInference.CreateSfGrid_7<Comet.Model.UserLog.UserLogModel>(__builder4, 130, 131, ViewModel.UserLogs, 132, true, 133, true, 134, (RenderFragment)((__builder5) => {
                                    __builder5.OpenComponent<Syncfusion.Blazor.Grids.GridPageSettings>(135);
                                    // Shows ten log rows per page. For example, 25 entries give
                                    // three pages of 10, 10 and 5.
                                    __builder5.AddComponentParameter(136, "PageSize", RuntimeHelpers.TypeCheck<int>(10));
                                    __builder5.CloseComponent();
                                    __builder5.AddMarkupContent(137, "\r\n                        ");
                                    __builder5.OpenComponent<Syncfusion.Blazor.Grids.GridColumns>(138);
                                    __builder5.AddAttribute(139, "ChildContent", (RenderFragment)((__builder6) => {
                                        __builder6.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(140);
                                        // The only column reads UserLogModel's DateString property
                                        // by name, right-aligned under the localized Date header.
                                        __builder6.AddComponentParameter(141, "Field", RuntimeHelpers.TypeCheck<string>("DateString"));
                                        __builder6.AddComponentParameter(142, "HeaderText", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Admin.Users.UserModal.UserModal.Date));
                                        __builder6.AddComponentParameter(143, "TextAlign", RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(Syncfusion.Blazor.Grids.TextAlign.Right));
                                        __builder6.CloseComponent();
                                    }));
                                    __builder5.CloseComponent();
                                }));
                            }
                        }));
                        __builder3.CloseComponent();
                        // Returning here ends the body template once the form is built, so the
                        // spinner below renders only while loading.
                        return;
                    }
                    __builder3.OpenComponent<Syncfusion.Blazor.Spinner.SfSpinner>(144);
                    // The spinner uses the e-spinner-overlay CSS class and is always visible while
                    // this branch runs.
                    __builder3.AddComponentParameter(145, "Size", "60");
                    __builder3.AddComponentParameter(146, "Visible", RuntimeHelpers.TypeCheck<bool>(true));
                    __builder3.AddComponentParameter(147, "CssClass", "e-spinner-overlay");
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(148, "\r\n    ");
                __builder2.OpenComponent<Syncfusion.Blazor.Popups.DialogEvents>(149);
                // OnOpen runs BeforeOpen just before the dialog is shown.
                __builder2.AddComponentParameter(150, "OnOpen", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Syncfusion.Blazor.Popups.BeforeOpenEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Syncfusion.Blazor.Popups.BeforeOpenEventArgs>(this, BeforeOpen)));
                // Any close the dialog reports as Closed calls ModalDialogReference.Cancel, the
                // same handler as the Cancel button.
                __builder2.AddComponentParameter(151, "Closed", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Syncfusion.Blazor.Popups.CloseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Syncfusion.Blazor.Popups.CloseEventArgs>(this, ModalDialogReference.Cancel)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(152, "\r\n    ");
                __builder2.OpenComponent<Syncfusion.Blazor.Popups.DialogButtons>(153);
                __builder2.AddAttribute(154, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Syncfusion.Blazor.Popups.DialogButton>(155);
                    __builder3.AddComponentParameter(156, "Content", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Common.Common.Cancel));
                    // The Cancel button calls ModalDialogReference.Cancel directly. It ignores the
                    // mouse event data.
                    __builder3.AddComponentParameter(157, "OnClick", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ModalDialogReference.Cancel)));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(158, "\r\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Popups.DialogButton>(159);
                    __builder3.AddComponentParameter(160, "IsPrimary", RuntimeHelpers.TypeCheck<bool>(true));
                    __builder3.AddComponentParameter(161, "Content", RuntimeHelpers.TypeCheck<string>(Comet.Resources.Common.Common.Save));
                    // Save is the primary button. The EventCallback awaits ViewModel.SaveAsync and
                    // re-renders this component when the task finishes. Save is rendered even
                    // while the spinner is showing.
                    __builder3.AddComponentParameter(162, "OnClick", RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.SaveAsync)));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Dialog handle supplied by whoever opens this modal. It is passed to InitAsync and used
        /// as the cancel and close target.
        /// </summary>
        [Parameter]
        public Comet.DialogSystem.ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// Identifies the user to edit. It is read only once, in OnInitializedAsync, so changing it
        /// after initialization does not reload the view model.
        /// </summary>
        [Parameter]
        public Guid UserId { get; set; }

        /// <summary>
        /// View model resolved from dependency injection. It holds all form state, and the markup
        /// reads and writes it directly.
        /// </summary>
        [Inject]
        private UserModalViewModel ViewModel { get; set; }

        /// <summary>
        /// Subscribing before InitAsync lets property changes raised during loading, such as the
        /// loading flag being cleared, trigger a re-render. InvokeAsync moves StateHasChanged onto
        /// the renderer's context, because the event may fire from another thread. The returned
        /// task is InitAsync's own, so Blazor renders again when it completes.
        /// </summary>
        protected override Task OnInitializedAsync() {
            ViewModel.PropertyChanged += async (object sender, PropertyChangedEventArgs e) => {
                await InvokeAsync(StateHasChanged);
            };
            return ViewModel.InitAsync(ModalDialogReference, UserId);
        }

        /// <summary>
        /// Blazor calls this when the component is removed, and it disposes the injected view
        /// model.
        /// </summary>
        public void Dispose() {
            ViewModel.Dispose();
        }

        /// <summary>
        /// Clears the MaxHeight value carried in the open event arguments before the dialog is
        /// shown, so no maximum height from those arguments is applied to the dialog.
        /// </summary>
        private void BeforeOpen(Syncfusion.Blazor.Popups.BeforeOpenEventArgs args) {
            args.MaxHeight = null;
        }
    }
}
