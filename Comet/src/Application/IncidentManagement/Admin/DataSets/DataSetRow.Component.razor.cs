/*
 * Renders one data set as a row. A saved data set (non-empty DataSetId) appears as a single-item
 * Syncfusion accordion: its header shows the name with edit and delete icons, and its body lists a
 * DataSetValueRow per value. An unsaved data set shows either an "Add New Data Set" prompt or,
 * once editing, a name editor with confirm and cancel icons. Row state and every click go through
 * the injected DataSetRowViewModel. Parameters are pushed into it by SetState, the parent's
 * callbacks are handed over once through Init, and each PropertyChanged it raises re-renders the
 * component.
 */
using Comet.Model.Models.DataSet;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using System;
using System.Linq.Expressions;
using MouseEventArgs = Microsoft.AspNetCore.Components.Web.MouseEventArgs;

namespace Comet.Application.IncidentManagement.Admin.DataSets
{
    [Layout( typeof( MainLayout ) )]
    public class DataSetRow : ComponentBase, IDisposable
    {
        /// <summary>
        /// The component only reads this view model and routes events to it; the render code uses
        /// the view model's copies of the data set and the expansion state.
        /// </summary>
        [Inject] private DataSetRowViewModel ViewModel { get; set; }

        /// <summary>
        /// These parameters are only copied into the view model in OnParametersSet; nothing in the
        /// render code reads them directly.
        /// </summary>
        [Parameter] public DataSetModel DataSet { get; set; }
        /// <summary>
        /// The two callbacks are passed to the view model only in OnInitialized, not on later
        /// parameter updates.
        /// </summary>
        [Parameter] public EventCallback<DataSetModel> OnDataSetAdded { get; set; }
        [Parameter] public EventCallback<Guid> OnDataSetDeleted { get; set; }
        [Parameter] public string IncidentType { get; set; }
        [Parameter] public bool IsExpanded { get; set; }

        protected override void BuildRenderTree( RenderTreeBuilder builder )
        {
            builder.OpenElement( 0, "div" );
            builder.AddAttribute( 1, "class", "data-set-row" );

            // Nothing but the empty wrapper div renders until the view model reports it is
            // initialized.
            if( ViewModel.IsInitialized )
            {
                // A DataSetId of Guid.Empty marks a data set that has not been saved yet; only
                // saved ones get the collapsible accordion.
                if( ViewModel.DataSet?.DataSetId != Guid.Empty )
                {
                    builder.OpenComponent<SfAccordion>( 2 );
                    builder.AddAttribute( 3, "ChildContent", (RenderFragment)( itemsBuilder =>
                    {
                        itemsBuilder.OpenComponent<AccordionItems>( 0 );
                        itemsBuilder.AddAttribute( 1, "ChildContent", (RenderFragment)( itemBuilder =>
                        {
                            itemBuilder.OpenComponent<AccordionItem>( 0 );
                            // Expansion is two-way: the accordion reads IsExpanded from the view
                            // model and reports each toggle to UpdateExpandedDataSets.
                            itemBuilder.AddComponentParameter( 1, "Expanded", ViewModel.IsExpanded );
                            itemBuilder.AddComponentParameter( 2, "ExpandedChanged", EventCallback.Factory.Create<bool>( this, ViewModel.UpdateExpandedDataSets ) );
                            // Header and body are method groups converted to RenderFragment, so
                            // they read whatever the view model holds at the moment the accordion
                            // renders them.
                            itemBuilder.AddAttribute( 3, "HeaderTemplate", (RenderFragment)RenderHeader );
                            itemBuilder.AddAttribute( 4, "ContentTemplate", (RenderFragment)RenderValueList );
                            itemBuilder.CloseComponent();
                        } ) );
                        itemsBuilder.CloseComponent();
                    } ) );
                    builder.CloseComponent();
                }
                else if( ViewModel.IsEditing )
                {
                    builder.OpenElement( 4, "div" );
                    builder.AddAttribute( 5, "class", "new-data-set-row" );
                    RenderNameEditor( builder, 6 );
                    RenderEditButtons( builder, 7 );
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement( 8, "div" );
                    builder.AddAttribute( 9, "class", "new-data-set-row-button" );
                    // A click switches the view model into editing. Propagation is stopped so the
                    // click does not also reach enclosing elements.
                    builder.AddAttribute( 10, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, ViewModel.EditRow ) );
                    builder.AddEventStopPropagationAttribute( 11, "onclick", true );
                    builder.AddMarkupContent( 12, "<i class=\"far fa-plus mr-2\"></i>" );
                    builder.AddMarkupContent( 13, "<span>Add New Data Set</span>" );
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }

        private void RenderHeader( RenderTreeBuilder builder )
        {
            // While editing, the header is replaced by the same name editor and buttons used for a
            // new data set, so renaming happens inside the accordion header.
            if( ViewModel.IsEditing )
            {
                RenderNameEditor( builder, 0 );
                RenderEditButtons( builder, 1 );
                return;
            }

            // The non-editing branch starts its sequence numbers at 2, after the two used by the
            // editing branch, so the diff treats the two layouts as distinct content.
            builder.OpenElement( 2, "div" );
            builder.AddAttribute( 3, "class", "data-set-container" );
            builder.OpenElement( 4, "div" );
            builder.AddAttribute( 5, "class", "data-set-name-container" );
            builder.OpenElement( 6, "span" );
            builder.AddAttribute( 7, "class", "data-set-name" );
            builder.AddContent( 8, ViewModel.DataSet.Name );
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement( 9, "div" );
            builder.AddAttribute( 10, "class", "data-set-row-action-buttons" );
            RenderIconButton( builder, 11, "far fa-pencil mr-2", EventCallback.Factory.Create<MouseEventArgs>( this, ViewModel.EditRow ) );
            RenderIconButton( builder, 12, "far fa-trash", EventCallback.Factory.Create<MouseEventArgs>( this, ViewModel.OnValueDeleted ) );
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderValueList( RenderTreeBuilder builder )
        {
            builder.OpenElement( 0, "div" );
            builder.AddAttribute( 1, "class", "data-set-value-list" );

            // Each value becomes its own DataSetValueRow. Additions and deletions reported by a
            // child go to the view model's UpdateDataSetValues and RemoveDataSetValue.
            foreach( var dataSetValue in ViewModel.DataSet?.DataSetValues )
            {
                builder.OpenComponent<DataSetValueRow>( 2 );
                builder.AddComponentParameter( 3, "DataSetId", ViewModel.DataSet.DataSetId );
                builder.AddComponentParameter( 4, "DataSetValue", dataSetValue );
                builder.AddComponentParameter( 5, "OnDataSetValueAdded", EventCallback.Factory.Create<DataSetValueModel>( this, ViewModel.UpdateDataSetValues ) );
                builder.AddComponentParameter( 6, "OnDataSetValueDeleted", EventCallback.Factory.Create<Guid>( this, ViewModel.RemoveDataSetValue ) );
                // Keying by DataSetValueId keeps each child component, with its own edit state,
                // attached to the same value when the list changes. Keys must be unique among
                // these siblings.
                builder.SetKey( dataSetValue.DataSetValueId );
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Builds a validated form for the data set name inside a region, so callers can place it
        /// at any sequence number without renumbering its contents.
        /// </summary>
        private void RenderNameEditor( RenderTreeBuilder builder, int sequence )
        {
            builder.OpenRegion( sequence );
            builder.OpenElement( 0, "div" );
            builder.AddAttribute( 1, "class", "edit-name-input" );
            builder.OpenComponent<EditForm>( 2 );
            builder.AddComponentParameter( 3, "EditContext", ViewModel.EditContext );
            // The form uses the view model's EditContext object, so validation here and any
            // Validate call on that context work on the same state.
            builder.AddAttribute( 4, "ChildContent", (RenderFragment<EditContext>)( context => formBuilder =>
            {
                // DataAnnotationsValidator attaches the model's data annotation rules to the
                // form's EditContext. The ValidationMessage below displays the results for Name.
                formBuilder.OpenComponent<DataAnnotationsValidator>( 0 );
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<SfTextBox>( 1 );
                formBuilder.AddComponentParameter( 2, "CssClass", "mr-3" );
                // Stopping propagation keeps clicks in the text box from reaching enclosing
                // elements, such as the accordion header when renaming.
                formBuilder.AddEventStopPropagationAttribute( 3, "onclick", true );
                // Value, ValueChanged and ValueExpression make a two-way binding on DataSet.Name.
                // The expression lets the form identify the field whose validation messages belong
                // to it.
                formBuilder.AddComponentParameter( 4, "Value", ViewModel.DataSet.Name );
                formBuilder.AddComponentParameter( 5, "ValueChanged", EventCallback.Factory.Create<string>( this, value => ViewModel.DataSet.Name = value ) );
                formBuilder.AddComponentParameter( 6, "ValueExpression", (Expression<Func<string>>)( () => ViewModel.DataSet.Name ) );
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<ValidationMessage<string>>( 7 );
                formBuilder.AddComponentParameter( 8, "For", (Expression<Func<string>>)( () => ViewModel.DataSet.Name ) );
                formBuilder.CloseComponent();
            } ) );
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Confirm submits through OnNewValueSubmitted and cancel calls CancelEdit, each built with
        /// RenderIconButton inside this method's own region.
        /// </summary>
        private void RenderEditButtons( RenderTreeBuilder builder, int sequence )
        {
            builder.OpenRegion( sequence );
            builder.OpenElement( 0, "div" );
            builder.AddAttribute( 1, "class", "data-set-row-action-buttons" );
            RenderIconButton( builder, 2, "far fa-check mr-2", EventCallback.Factory.Create<MouseEventArgs>( this, ViewModel.OnNewValueSubmitted ) );
            RenderIconButton( builder, 3, "far fa-times", EventCallback.Factory.Create<MouseEventArgs>( this, ViewModel.CancelEdit ) );
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a clickable icon element. Stopping propagation matters because these icons can
        /// sit in the accordion header, where an unstopped click would also reach the header.
        /// </summary>
        private static void RenderIconButton( RenderTreeBuilder builder, int sequence, string cssClass, EventCallback<MouseEventArgs> onClick )
        {
            builder.OpenRegion( sequence );
            builder.OpenElement( 0, "i" );
            builder.AddAttribute( 1, "class", cssClass );
            builder.AddAttribute( 2, "onclick", onClick );
            builder.AddEventStopPropagationAttribute( 3, "onclick", true );
            builder.CloseElement();
            builder.CloseRegion();
        }

        protected override void OnInitialized()
        {
            // PropertyChanged may be raised outside the renderer's synchronization context, so the
            // re-render is marshalled through InvokeAsync.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync( StateHasChanged );
            // OnInitialized runs before the first OnParametersSet, so the callbacks are handed
            // over before SetState is first called.
            ViewModel.Init( OnDataSetAdded, OnDataSetDeleted );
        }

        protected override void OnParametersSet()
        {
            // Runs before the first render and again whenever the parent re-renders with
            // parameters, refreshing the view model's state from them.
            ViewModel.SetState( DataSet, IncidentType, IsExpanded );
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
