/*
 * Renders the assured-video help list as a Syncfusion card holding a data grid, built through
 * RenderTreeBuilder calls instead of Razor markup. BuildRenderTree opens the card and passes
 * BuildCardContent as its child content. That method adds the header and the grid, whose content
 * comes from BuildGridContent: filter, wrap and paging settings plus a columns block filled by
 * BuildColumns. The grid takes its rows from the injected view model, and any property change on
 * that model triggers a re-render.
 */
using Comet.Model.Video;
using Comet.Shared.Help;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using CommonResources = Comet.Resources.Common.Common;

namespace Comet.Shared.HelpAssuredVideos
{
	public class HelpAssuredVideosTable : ComponentBase
	{
		[Inject]
		private HelpViewModel ViewModel { get; set; }

		protected override void OnInitialized()
		{
			// InvokeAsync runs StateHasChanged on the renderer's dispatcher, because
			// PropertyChanged may be raised off that thread. The grid is then rebuilt from
			// ViewModel.AssuredVideos on the next render.
			ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<SfCard>(0);
			builder.AddComponentParameter(1, "CssClass", "e-card-table");
			builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildCardContent);
			builder.CloseComponent();
		}

		private void BuildCardContent(RenderTreeBuilder builder)
		{
			builder.OpenComponent<CardHeader>(3);
			builder.CloseComponent();

			// Sequence numbers are fixed literals so the Blazor diff can match each node between
			// renders, and they must stay constant for each call site.
			builder.OpenComponent<SfGrid<VideoModel>>(5);
			builder.AddComponentParameter(6, "DataSource", ViewModel.AssuredVideos);
			builder.AddComponentParameter(7, "AllowPaging", true);
			builder.AddComponentParameter(8, "AllowSorting", true);
			builder.AddComponentParameter(9, "AllowFiltering", true);
			builder.AddComponentParameter(10, "AllowTextWrap", true);
			builder.AddComponentParameter(11, "ClipMode", ClipMode.Ellipsis);
			builder.AddComponentParameter(12, "Width", "100%");
			builder.AddComponentParameter(13, "Toolbar", new List<string> { "Search" });
			builder.AddAttribute(14, "ChildContent", (RenderFragment)BuildGridContent);
			builder.CloseComponent();
		}

		private void BuildGridContent(RenderTreeBuilder builder)
		{
			builder.OpenComponent<GridFilterSettings>(15);
			builder.AddComponentParameter(16, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
			builder.CloseComponent();

			builder.OpenComponent<GridTextWrapSettings>(18);
			builder.AddComponentParameter(19, "WrapMode", WrapMode.Both);
			builder.CloseComponent();

			builder.OpenComponent<GridPageSettings>(21);
			builder.AddComponentParameter(22, "PageSize", 5);
			builder.CloseComponent();

			builder.OpenComponent<GridColumns>(24);
			builder.AddAttribute(25, "ChildContent", (RenderFragment)BuildColumns);
			builder.CloseComponent();
		}

		private void BuildColumns(RenderTreeBuilder builder)
		{
			builder.OpenComponent<GridColumn>(26);
			// Field binds the column to Details for sorting, filtering and search. The Template
			// below decides what is actually shown.
			builder.AddComponentParameter(27, "Field", "Details");
			builder.AddComponentParameter(28, "HeaderText", CommonResources.Name);
			builder.AddAttribute(29, "Template", (RenderFragment<object>)(context => linkBuilder =>
			{
				// The grid passes each row to the template as object, so it is cast back. The link
				// text is Details, and target _blank opens it in a new tab.
				var video = context as VideoModel;
				linkBuilder.OpenComponent<NavLink>(30);
				linkBuilder.AddAttribute(31, "target", "_blank");
				linkBuilder.AddAttribute(32, "class", "primary-link");
				linkBuilder.AddAttribute(33, "href", video.Link);
				linkBuilder.AddAttribute(34, "ChildContent", (RenderFragment)(text => text.AddContent(35, video.Details)));
				linkBuilder.CloseComponent();
			}));
			builder.CloseComponent();
		}
	}
}
