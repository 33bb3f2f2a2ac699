/*
 * Creates the starting records for a new investigation through REST services and places them on
 * the SID chart. CreateDefaultItemsForNewInvestigationAsync makes four posts in a fixed order: an
 * event named after the consequence, a "Why?" supporting-data item under that event, a root chart
 * node for the event, and a child chart node for the data. Each post needs an id returned by an
 * earlier one, so the order cannot change. The first null result ends the method with false.
 */
using Comet.Model.Investigation;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Models.SidChart;
using Comet.Reliability.Services.Interfaces;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Reliability.Services;

public class ReliabilityUiService : IReliabilityUiService, IUiService
{
    private readonly IInvestigationEventDataRestService investigationEventDataRestService;
    private readonly IInvestigationEventRestService investigationEventRestService;
    private readonly ISidChartNodeRestService sidChartNodeRestService;

    public ReliabilityUiService(ISidChartNodeRestService sidChartNodeRestService,
        IInvestigationEventRestService investigationEventRestService,
        IInvestigationEventDataRestService investigationEventDataRestService)
    {
        this.sidChartNodeRestService = sidChartNodeRestService;
        this.investigationEventRestService = investigationEventRestService;
        this.investigationEventDataRestService = investigationEventDataRestService;
    }

    /// <summary>
    /// Returns true only when all four posts return a non-null model. A null at any step skips the
    /// remaining posts.
    /// </summary>
    public async Task<bool> CreateDefaultItemsForNewInvestigationAsync(InvestigationModel investigationModel,
        string consequenceName)
    {
        var incidentEventModel =
            await investigationEventRestService.PostAsync(new InvestigationEventCreateModel
            {
                Description = consequenceName,
                InvestigationId = investigationModel.InvestigationId
            });

        if (incidentEventModel == null)
        {
            return false;
        }

        //Creat ISD Event created by default
        var eventData = await CreateSupportingDataAsync(incidentEventModel.InvestigationEventId, "Why?");

        // The supporting data is tied to the new event's InvestigationEventId.
        if (eventData == null)
        {
            return false;
        }

        //Created in Chart
        var incidentNode = await CreateSidChartNodeAsync(investigationModel.InvestigationId,
            incidentEventModel.InvestigationEventId, null, 0, 0, 0, 600, 80);

        // The root node is posted with no parent at level 0, order 0 and parent order 0, at offset
        // (600, 80).
        if (incidentNode == null)
        {
            return false;
        }

        //Linked in Chart
        var eventDataNode = await CreateSidChartNodeAsync(investigationModel.InvestigationId,
            eventData.InvestigationEventDataId, incidentNode.InvestigationItemId, 1, 0, 0, 600, 310);

        // The child node's parent is the root node's InvestigationItemId, and it sits at level 1.
        // Its offset (600, 310) places it at the root's X, 230 further down the Y offset.
        return eventDataNode != null;
    }

    /// <summary>
    /// Copies the arguments into a new node model, posts it, and returns whatever the REST service
    /// returns. Callers test that value for null.
    /// </summary>
    public async Task<SidChartNodeModel> CreateSidChartNodeAsync(Guid investigationId, Guid investigationItemId,
        Guid? parentId, int level, int order, int parentOrder, double offsetX, double offsetY)
    {
        var node = new SidChartNodeModel
        {
            InvestigationItemId = investigationItemId,
            InvestigationId = investigationId,
            ParentId = parentId,
            Level = level,
            ParentOrder = parentOrder,
            Order = order,
            OffsetX = offsetX,
            OffsetY = offsetY
        };

        return await sidChartNodeRestService.PostAsync(node);
    }

    /// <summary>
    /// Posts a supporting-data item with the given description under the given event and returns
    /// the service's result unchanged.
    /// </summary>
    public async Task<InvestigationEventDataModel> CreateSupportingDataAsync(Guid investigationEventId,
        string description)
    {
        return await investigationEventDataRestService.PostAsync(new InvestigationEventDataCreateModel
        {
            InvestigationEventId = investigationEventId, Description = description
        });
    }
}
