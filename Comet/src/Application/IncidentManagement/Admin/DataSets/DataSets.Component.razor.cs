/*
 * A routable admin page that lists data sets grouped by incident type. Each entry in the view
 * model's RootNodes becomes its own single-item accordion. The accordion header shows the type,
 * and the body renders a DataSetRow for every data set matching that type, with expansion state
 * taken from the view model. Rows report additions and deletions back to the view model, and each
 * PropertyChanged it raises re-renders the page.
 */
using Comet.Model;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Navigations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq;
using System.Threading.Tasks;
using Comet.Model.Models.DataSet;
using Comet.Common.Constants;
using Comet.Shared;

namespace Comet.Application.IncidentManagement.Admin.DataSets
{
    [Layout( typeof( MainLayout ) )]
    [Route( "/incidentmanagement/admin/data-sets" )]
    [Route( "/admin/data-sets" )]
    public class DataSets : ComponentBase, IDisposable
    {
        [Inject] private DataSetsViewModel ViewModel { get; set; }

        protected override void BuildRenderTree( RenderTreeBuilder builder )
        {
            builder.OpenElement( 0, "div" );
            builder.AddAttribute( 1, "class", "data-sets" );
            builder.OpenElement( 2, "div" );
            builder.AddAttribute( 3, "class", "content-scrolling-container" );

            if( ViewModel.IsInitialized )
            {
                // The loop variable is captured by the header and content lambdas. C# gives each
                // foreach iteration its own variable, so each accordion shows its own type when
                // the fragments run later.
                foreach( var incidentType in ViewModel.RootNodes )
                {
                    builder.OpenComponent<SfAccordion>( 4 );
                    builder.AddAttribute( 5, "ChildContent", (RenderFragment)( itemsBuilder =>
                    {
                        itemsBuilder.OpenComponent<AccordionItems>( 0 );
                        itemsBuilder.AddAttribute( 1, "ChildContent", (RenderFragment)( itemBuilder =>
                        {
                            itemBuilder.OpenComponent<AccordionItem>( 0 );
                            itemBuilder.AddComponentParameter( 1, "CssClass", "accordion-background" );
                            itemBuilder.AddAttribute( 2, "HeaderTemplate", (RenderFragment)( headerBuilder =>
                            {
                                headerBuilder.OpenElement( 0, "div" );
                                headerBuilder.AddContent( 1, incidentType );
                                headerBuilder.CloseElement();
                            } ) );
                            itemBuilder.AddAttribute( 3, "ContentTemplate", (RenderFragment)( contentBuilder => RenderDataSetRows( contentBuilder, incidentType ) ) );
                            itemBuilder.CloseComponent();
                        } ) );
                        itemsBuilder.CloseComponent();
                    } ) );
                    builder.CloseComponent();
                }
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderDataSetRows( RenderTreeBuilder builder, string incidentType )
        {
            builder.OpenElement( 0, "div" );
            builder.AddAttribute( 1, "class" );

            // Data sets are matched against the type returned by
            // IncidentTypeConstant.GetValueOrAll, and the same converted value is passed to each
            // row as IncidentType.
            foreach( var dataSet in ViewModel.DataSets.Where( x => x.IncidentType == IncidentTypeConstant.GetValueOrAll( incidentType ) ) )
            {
                builder.OpenComponent<DataSetRow>( 2 );
                builder.AddComponentParameter( 3, "DataSet", dataSet );
                builder.AddComponentParameter( 4, "IncidentType", IncidentTypeConstant.GetValueOrAll( incidentType ) );
                // Expansion state is read from the view model on each render, so each row receives
                // the state recorded for its id.
                builder.AddComponentParameter( 5, "IsExpanded", ViewModel.IsDataSetExpanded( dataSet.DataSetId ) );
                builder.AddComponentParameter( 6, "OnDataSetAdded", EventCallback.Factory.Create<DataSetModel>( this, ViewModel.UpdateDataSets ) );
                builder.AddComponentParameter( 7, "OnDataSetDeleted", EventCallback.Factory.Create<Guid>( this, ViewModel.RemoveDataSet ) );
                // Keying by DataSetId keeps each DataSetRow instance, and its injected view model,
                // tied to the same data set when the filtered list changes.
                builder.SetKey( dataSet.DataSetId );
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // Subscribing before InitAsync means changes raised during initialization already
            // trigger a re-render. InvokeAsync moves StateHasChanged onto the renderer's context.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync( StateHasChanged );
            await ViewModel.InitAsync();
        }

        public void Dispose()
        {
            ViewModel.Dispose();
        }
    }
}
