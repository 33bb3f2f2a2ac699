/*
 * Keeps a client-side copy of one investigation's SID chart nodes and constraints, and turns chart
 * edits into REST calls. LoadNodesForInvestigationAsync and LoadConstraintsForInvestigationAsync
 * fill the caches and publish them through the ChartNodes and ChartConstraints observables. Init
 * must run before any add, align or change-parent call, because every position is computed from
 * the tile and spacing sizes it stores. An edit may prompt for a description and create supporting
 * data, then changes node models in place, PUTs the changed nodes one at a time, and ends with a
 * toast and an investigation refresh. A failed step shows a toast and stops, and steps already
 * sent stay on the server.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Models.SidChart;
using Comet.Reliability.Services.Interfaces;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Comet.Reliability.Services
{
    /// <summary>
    /// All state is per instance and mutable: the two caches are replaced wholesale by each Load
    /// call, and the layout sizes by each Init call.
    /// </summary>
    public class SidChartUiService : ISidChartUiService, IUiService
    {
        /// <summary>
        /// A plain Subject replays nothing, so a subscriber only receives lists published after it
        /// subscribes; the same holds for the node and focused-id subjects.
        /// </summary>
        private readonly Subject<List<SidChartConstraintModel>> chartConstraintsSubject = new Subject<List<SidChartConstraintModel>>();
        private readonly Subject<List<SidChartNodeModel>> chartNodesSubject = new Subject<List<SidChartNodeModel>>();
        private readonly ICometModalUiService cometModalUiService;
        private readonly IInvestigationEventDataRestService investigationEventDataRestService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        /// <summary>
        /// Carries the InvestigationItemId of the node an edit created or moved, pushed through
        /// SetFocusedNodeId just before the success toast.
        /// </summary>
        private readonly Subject<Guid> focusedNodeIdSubject = new Subject<Guid>();
        private readonly IReliabilityModalUiService reliabilityModalUiService;
        private readonly IReliabilityUiService reliabilityUiService;
        private readonly ISidChartConstraintRestService sidChartConstraintRestService;
        private readonly ISidChartNodeRestService sidChartNodeRestService;
        private readonly IToastUiService toastUiService;
        /// <summary>
        /// Derived in Init as one tile plus one gap. Every layout field stays 0 until Init runs,
        /// and with zeros a new child lands exactly on its parent's position.
        /// </summary>
        private int combinedTileHeightAndSpacing;
        private int combinedTileWidthAndSpacing;
        private int horizontalSpacing;
        /// <summary>
        /// Only written and published by LoadConstraintsForInvestigationAsync; no other member here
        /// reads it.
        /// </summary>
        private List<SidChartConstraintModel> sidChartConstraints;
        /// <summary>
        /// Null until LoadNodesForInvestigationAsync runs; every lookup queries it with LINQ, which
        /// throws ArgumentNullException on a null source. Edits change its node objects in place
        /// and DeleteNodeAsync removes from it; otherwise it changes only on reload.
        /// </summary>
        private List<SidChartNodeModel> sidChartNodes;
        private int tileHeight;
        private int tileWidth;
        private int verticalSpacing;

        /// <summary>
        /// Only stores the collaborators; the caches and layout sizes must still be filled by the
        /// Load methods and Init.
        /// </summary>
        public SidChartUiService(IReliabilityUiService reliabilityUiService, ISidChartNodeRestService sidChartNodeRestService, ISidChartConstraintRestService sidChartConstraintRestService,
            IInvestigationEventDataRestService investigationEventDataRestService, IInvestigationStateUiService investigationStateUiService, IToastUiService toastUiService, IReliabilityModalUiService reliabilityModalUiService, ICometModalUiService cometModalUiService)
        {
            this.reliabilityUiService = reliabilityUiService;
            this.sidChartNodeRestService = sidChartNodeRestService;
            this.sidChartConstraintRestService = sidChartConstraintRestService;
            this.investigationEventDataRestService = investigationEventDataRestService;
            this.investigationStateUiService = investigationStateUiService;
            this.toastUiService = toastUiService;
            this.reliabilityModalUiService = reliabilityModalUiService;
            this.cometModalUiService = cometModalUiService;
        }

        /// <summary>
        /// Observables over the subjects, so callers can subscribe but cannot publish.
        /// </summary>
        public IObservable<List<SidChartConstraintModel>> ChartConstraints => chartConstraintsSubject.AsObservable();

        public IObservable<List<SidChartNodeModel>> ChartNodes => chartNodesSubject.AsObservable();

        public IObservable<Guid> FocusedNodeId => focusedNodeIdSubject.AsObservable();

        /// <summary>
        /// Both public overloads reduce their input to an InvestigationEventId and share the
        /// private overload.
        /// </summary>
        public Task AddChildAsync(Model.InvestigationEvent.InvestigationEventModel eventModel, SidChartNodeModel parentSidChartNodeModel)
        {
            return AddChildAsync(eventModel.InvestigationEventId, parentSidChartNodeModel);
        }

        public Task AddChildAsync(Model.InvestigationEventData.InvestigationEventDataModel parentEventData, SidChartNodeModel parentSidChartNodeModel)
        {
            return AddChildAsync(parentEventData.InvestigationEventId, parentSidChartNodeModel);
        }

        /// <summary>
        /// Prompts for a description, creates supporting data under the event, then adds a chart
        /// node for it one level below the parent.
        /// </summary>
        private async Task AddChildAsync(Guid investigationEventId, SidChartNodeModel parentSidChartNodeModel)
        {
            // capture description
            Model.InvestigationEventData.InvestigationEventDataModel eventData = await TryGetDescriptionAndCreateSupportingDataAsync(investigationEventId);
            // Null means the user entered a blank description or creation failed; the failure case
            // has already shown a toast.
            if (eventData is null) { return; }

            // get most recently placed child node to position new child node to the right
            SidChartNodeModel lastChildSidChartNode = GetLastChild(parentSidChartNodeModel.InvestigationItemId);
            // The new child takes the next Order after the rightmost child. Example: rightmost
            // child Order 2 gives 3; with no children the lifted null falls through to 0.
            int childOrder = lastChildSidChartNode?.Order + 1 ?? 0;
            // One row below the parent; tileHeight plus verticalSpacing equals
            // combinedTileHeightAndSpacing.
            double offsetY = parentSidChartNodeModel.OffsetY + tileHeight + verticalSpacing;
            // One slot right of the rightmost child, or directly under the parent when it has
            // none. Example: tile 100, spacing 20, last child at X 240 gives X 360.
            double offsetX = lastChildSidChartNode?.OffsetX + tileWidth + horizontalSpacing ?? parentSidChartNodeModel.OffsetX;

            // create new child with parentId, Order, offsetX, offsetY, Level
            SidChartNodeModel childSidChartNode = await TryCreateSidChartNodeAsync(parentSidChartNodeModel.InvestigationId, eventData.InvestigationEventDataId, parentSidChartNodeModel.InvestigationItemId, parentSidChartNodeModel.Level + 1, childOrder, parentSidChartNodeModel.Order, offsetX, offsetY);
            // TryCreateSidChartNodeAsync has already deleted the new supporting data and shown the
            // error.
            if (childSidChartNode is null) { return; }

            SetFocusedNodeId(childSidChartNode.InvestigationItemId);

            await ShowCreateSuccessAndReloadInvestigationAsync();
        }

        /// <summary>
        /// Posts a new constraint between two chart items; the server's returned model, or null,
        /// decides success.
        /// </summary>
        public async Task AddConstraintAsync(Guid investigationId, Guid sourceItemId, Guid targetItemId, string constraint)
        {
            SidChartConstraintModel createdConstraint = await sidChartConstraintRestService.PostAsync(new SidChartConstraintModel
            {
                InvestigationId = investigationId,
                SourceItemId = sourceItemId,
                TargetItemId = targetItemId,
                Constraint = constraint
            });

            if (createdConstraint is null)
            {
                ShowCreateConstraintErrorMessage();
                return;
            }

            // The new constraint won't be rendered until we load from the DB. Hence, we need to refresh the Gantt.
            await ShowCreateConstraintSuccessAndReloadInvestigationAsync();
        }

        /// <summary>
        /// Inserts a new node between the clicked node and its parent. The new node takes over the
        /// clicked node's parent, Level, Order, ParentOrder and position, and the clicked node with
        /// its whole subtree moves one level and one row down beneath it.
        /// </summary>
        public async Task AddParentAsync(Model.InvestigationEventData.InvestigationEventDataModel eventDataModel, SidChartNodeModel sidChartNodeModel)
        {
            // The (Guid)ParentId cast below throws InvalidOperationException for a node with no
            // parent, but only after the description prompt and the supporting-data creation here.
            Model.InvestigationEventData.InvestigationEventDataModel eventData =
                await TryGetDescriptionAndCreateSupportingDataAsync(eventDataModel.InvestigationEventId);

            if (eventData == null) { return; }

            // Create a new node in the position of the node the user right-clicked on
            SidChartNodeModel newNode = await TryCreateSidChartNodeAsync(sidChartNodeModel.InvestigationId,
                eventData.InvestigationEventDataId, (Guid)sidChartNodeModel.ParentId, sidChartNodeModel.Level,
                sidChartNodeModel.Order, sidChartNodeModel.ParentOrder,
                sidChartNodeModel.OffsetX, sidChartNodeModel.OffsetY);
            if (newNode == null) { return; }

            // Update the node the user right-clicked on
            // This node gets re-positioned by pushing it down a level, which means it needs a new parent and order, and its
            // level must increase by one. 
            // Note, its descendants must also have their levels increased by one. This is taken care of after the parent
            // has been successfully updated.
            sidChartNodeModel.ParentId = eventData.InvestigationEventDataId;
            // Order 0 because the clicked node becomes the only child of the new node.
            sidChartNodeModel.Order = 0;
            sidChartNodeModel.ParentOrder = newNode.Order;
            sidChartNodeModel.Level = newNode.Level + 1;
            sidChartNodeModel.OffsetX = newNode.OffsetX;
            // Same X as the new node, one row lower, so it sits directly under its new parent.
            sidChartNodeModel.OffsetY = newNode.OffsetY + combinedTileHeightAndSpacing;
            // The node is PUT before its descendants are relevelled; a failure here deletes the
            // new supporting data but leaves the node created above.
            SidChartNodeModel tempParent = await TryUpdateSidChartNodeForCreateAsync(sidChartNodeModel, eventData.InvestigationEventDataId);
            if (tempParent == null) { return; }

            // Update its descendants' Level and OffsetY
            if (!await TryReLevelChildrenForCreateAsync(sidChartNodeModel, eventData.InvestigationEventDataId)) { return; }

            // Focus goes to the pushed-down node, not the newly created one.
            SetFocusedNodeId(sidChartNodeModel.InvestigationItemId);
            await ShowCreateSuccessAndReloadInvestigationAsync();
        }

        /// <summary>
        /// Inserts a new sibling immediately left of the clicked node. Siblings already on the left
        /// slide one slot left and keep their Order, while the clicked node and its right-hand
        /// siblings keep their X and gain one Order, freeing the clicked node's old Order for the
        /// new node.
        /// </summary>
        public async Task AddSiblingLeftAsync(Model.InvestigationEventData.InvestigationEventDataModel eventDataModel, SidChartNodeModel sidChartNodeModel)
        {
            Model.InvestigationEventData.InvestigationEventDataModel eventData =
                await TryGetDescriptionAndCreateSupportingDataAsync(eventDataModel.InvestigationEventId);

            if (eventData == null) { return; }

            //Check if we need to shuffle left to make room
            bool hasSiblingsToLeft = HasSiblingsToLeft(sidChartNodeModel);
            //Always place to the left of existing node
            double offsetX = sidChartNodeModel.OffsetX - combinedTileWidthAndSpacing;
            // The new node stays on the clicked node's row. Example: slot 120 and clicked node at
            // X 240 give X 120; a sibling already at 120 moves to 0.
            double offsetY = sidChartNodeModel.OffsetY;

            // Sibling selection is by strictly smaller OffsetX, so a sibling at exactly the same X
            // as the clicked node is neither moved nor counted.
            if (hasSiblingsToLeft)
            {
                List<SidChartNodeModel> siblingsBefore = GetSiblingsBefore(sidChartNodeModel);

                foreach (var sibling in siblingsBefore)
                {
                    // Siblings to the left keep their Order and move one slot left.
                    // shuffle them to the left
                    sibling.OffsetX = sibling.OffsetX - combinedTileWidthAndSpacing;
                    // A failure stops the loop; siblings already PUT keep their new positions, and
                    // the supporting data is deleted.
                    SidChartNodeModel updatedSibling = await TryUpdateSidChartNodeForCreateAsync(sibling, eventData.InvestigationEventDataId);
                    if (updatedSibling == null) { return; }
                }
            }

            // The clicked node and the siblings to its right move up one Order to make room.
            int siblingOrder = sidChartNodeModel.Order;
            // Saved before the loop below, which increments sidChartNodeModel.Order; the new node
            // must get the value from before that.
            List<SidChartNodeModel> siblingsFromClicked = GetSiblingsAfter(sidChartNodeModel);
            // The clicked node is put first so it is renumbered together with the siblings to its
            // right.
            siblingsFromClicked.Insert(0, sidChartNodeModel);
            foreach (var shiftedSibling in siblingsFromClicked)
            {
                shiftedSibling.Order = shiftedSibling.Order + 1;
                SidChartNodeModel updatedShiftedSibling = await TryUpdateSidChartNodeForCreateAsync(shiftedSibling, eventData.InvestigationEventDataId);
                if (updatedShiftedSibling == null) { return; }
            }

            // Created last, after every shift has been saved, with the clicked node's original
            // Order and the slot to its left.
            SidChartNodeModel siblingSidChartNode = await TryCreateSidChartNodeAsync(sidChartNodeModel.InvestigationId, eventData.InvestigationEventDataId,
                (Guid)sidChartNodeModel.ParentId, sidChartNodeModel.Level, siblingOrder, sidChartNodeModel.ParentOrder, offsetX, offsetY);
            if (siblingSidChartNode == null) { return; }

            SetFocusedNodeId(siblingSidChartNode.InvestigationItemId);
            await ShowCreateSuccessAndReloadInvestigationAsync();
        }

        /// <summary>
        /// Inserts a new sibling immediately right of the clicked node; siblings to the right each
        /// move one slot right and gain one Order, and the clicked node keeps its place.
        /// </summary>
        public async Task AddSiblingRightAsync(Model.InvestigationEventData.InvestigationEventDataModel eventDataModel, SidChartNodeModel sidChartNodeModel)
        {
            Model.InvestigationEventData.InvestigationEventDataModel eventData =
                await TryGetDescriptionAndCreateSupportingDataAsync(eventDataModel.InvestigationEventId);

            if (eventData == null) { return; }

            //Check if we need to shuffle right to make room
            bool hasSiblingsToRight = HasSiblingsToRight(sidChartNodeModel);
            //Always place to the right of existing node
            double offsetX = sidChartNodeModel.OffsetX + combinedTileWidthAndSpacing;
            // The new node stays on the clicked node's row, one slot to the right.
            double offsetY = sidChartNodeModel.OffsetY;

            if (hasSiblingsToRight)
            {
                List<SidChartNodeModel> siblingsAfter = GetSiblingsAfter(sidChartNodeModel);

                // Only siblings with strictly larger OffsetX are moved; each is PUT before the
                // next is changed.
                foreach (var sibling in siblingsAfter)
                {
                    // shuffle them to the right
                    sibling.Order = sibling.Order + 1;
                    sibling.OffsetX = sibling.OffsetX + combinedTileWidthAndSpacing;
                    SidChartNodeModel updatedSibling = await TryUpdateSidChartNodeForCreateAsync(sibling, eventData.InvestigationEventDataId);
                    if (updatedSibling == null) { return; }
                }
            }

            // Order is the clicked node's Order plus 1, the value the first right-hand sibling
            // held before its increment.
            SidChartNodeModel siblingSidChartNode = await TryCreateSidChartNodeAsync(sidChartNodeModel.InvestigationId, eventData.InvestigationEventDataId,
                (Guid)sidChartNodeModel.ParentId, sidChartNodeModel.Level, sidChartNodeModel.Order + 1, sidChartNodeModel.ParentOrder, offsetX, offsetY);
            if (siblingSidChartNode == null) { return; }

            SetFocusedNodeId(siblingSidChartNode.InvestigationItemId);
            await ShowCreateSuccessAndReloadInvestigationAsync();
        }

        /// <summary>
        /// Lays the whole subtree under a node out again and saves it. Unlike the add methods,
        /// there is no toast; UpdateNodes triggers the refresh.
        /// </summary>
        public async Task AlignBranch(SidChartNodeModel rootSidChartNode)
        {
            // Recursively align this node's descendants in a vertical line, centred beneath it
            CentreDescendantsOnParent(rootSidChartNode);

            // From this node, traverse this subtree to collect rootSidChartNode's descendants (children)
            List<SidChartNodeModel> descendants = GetDescendants(rootSidChartNode);

            // Persist the new node positions
            await UpdateNodes(descendants);
        }

        /// <summary>
        /// Moves a node, with its subtree, under another node taken from the cache. An id not found
        /// in the cache makes this return silently.
        /// </summary>
        public async Task ChangeParentAsync(SidChartNodeModel sidChartNodeModel, Guid selectedParentId)
        {
            SidChartNodeModel selectedParent = sidChartNodes.FirstOrDefault(x => x.InvestigationItemId == selectedParentId);
            if (selectedParent is null) { return; }

            // Update the node, which will be a child of the selected parent
            sidChartNodeModel.ParentId = selectedParentId;
            // The moved node becomes the parent's first Order and lies one row below it, starting
            // directly under the parent's X.
            sidChartNodeModel.Order = 0;
            sidChartNodeModel.ParentOrder = selectedParent.Order;
            sidChartNodeModel.Level = selectedParent.Level + 1;
            sidChartNodeModel.OffsetY = selectedParent.OffsetY + combinedTileHeightAndSpacing;
            sidChartNodeModel.OffsetX = selectedParent.OffsetX;

            // When the new parent already has children, the moved node goes one slot right of the
            // child with the largest OffsetX.
            SidChartNodeModel lastChild = GetLastChild(selectedParentId);
            if (lastChild != null)
            {
                sidChartNodeModel.OffsetX = lastChild.OffsetX + combinedTileWidthAndSpacing;
            }

            // The moved node is saved before its descendants, whose Level is computed from its new
            // Level.
            SidChartNodeModel newNode = await TryUpdateSidChartNodeForChangeParentAsync(sidChartNodeModel);
            if (newNode == null) { return; }

            // Update its descendants' Level and position
            if (!await TryCentreDescendantsForChangeParentAsync(sidChartNodeModel)) { return; }

            SetFocusedNodeId(sidChartNodeModel.InvestigationItemId);
            await ShowChangeParentSuccessAndReloadInvestigationAsync();
        }

        /// <summary>
        /// Deletes a node after a yes/no prompt, lifting its children one level into its place,
        /// renumbering Order across every level, then deleting the node record and its supporting
        /// data.
        /// </summary>
        public async Task DeleteNodeAsync(SidChartNodeModel sidChartNodeModel)
        {
            // Get confirmation from user
            if (!await cometModalUiService.ConfirmYesNoAsync(Resources.InvestigateModule.Investigation.SidGrid.SidGrid.DeleteSupportingDataT, Resources.InvestigateModule.Investigation.SidGrid.SidGrid.DeleteSupportingDataQMes))
            {
                return;
            }

            // Get the children for the current node.
            // Assign them to the parent of the current node, and re-order them to fit in the parent's vertical line,
            // which means their Order needs to be the Order of the current node + their ordinal
            List<SidChartNodeModel> childNodes = GetChildNodes(sidChartNodeModel);

            // Children are processed in cache order. Child i takes the deleted node's Level,
            // parent, ParentOrder and row, with Order equal to the deleted node's Order plus i;
            // OffsetX is unchanged.
            for (int i = 0; i < childNodes.Count; i++)
            {
                SidChartNodeModel childNode = childNodes[i];
                int originalLevel = childNode.Level;
                int originalOrder = childNode.Order;
                Guid? originalParentId = childNode.ParentId;
                int originalParentOrder = childNode.ParentOrder;

                childNode.Level = sidChartNodeModel.Level;
                childNode.Order = sidChartNodeModel.Order + i;
                childNode.ParentId = sidChartNodeModel.ParentId;
                childNode.ParentOrder = sidChartNodeModel.ParentOrder;
                childNode.OffsetY = sidChartNodeModel.OffsetY;

                // The server update decides success; the in-memory values are rolled back only for
                // this one child on failure.
                SidChartNodeModel newChildNode = await TryUpdateSidChartNodeForDeleteAsync(childNode);
                if (newChildNode == null)
                {
                    childNode.Level = originalLevel;
                    childNode.Order = originalOrder;
                    childNode.ParentId = originalParentId;
                    childNode.ParentOrder = originalParentOrder;
                    // Returning here happens before anything is removed or deleted, but children
                    // saved in earlier iterations stay moved.
                    return;
                }

                // Also update its descendants' levels, offsets
                if (!await TryReLevelChildrenForDeleteAsync(childNode)) { return; }
            }

            // delete the node
            sidChartNodes.Remove(sidChartNodeModel);

            // reorder all supporting data
            await TryReorderAllSupportingDataForDeleteAsync();

            // The chart node record is deleted first, then the supporting-data record it points to
            // through InvestigationItemId.
            await sidChartNodeRestService.DeleteAsync(sidChartNodeModel.SidChartNodeId);
            await investigationEventDataRestService.DeleteAsync(sidChartNodeModel.InvestigationItemId);

            await ShowDeleteSuccessAndReloadInvestigationAsync();
        }

        /// <summary>
        /// Must run before any layout method. Example: verticalSpacing 20, horizontalSpacing 20,
        /// tileHeight 60, tileWidth 100 gives slots of 120 wide and 80 high.
        /// </summary>
        public void Init(int verticalSpacing, int horizontalSpacing, int tileHeight, int tileWidth)
        {
            this.verticalSpacing = verticalSpacing;
            this.horizontalSpacing = horizontalSpacing;
            this.tileHeight = tileHeight;
            this.tileWidth = tileWidth;
            combinedTileWidthAndSpacing = tileWidth + horizontalSpacing;
            combinedTileHeightAndSpacing = tileHeight + verticalSpacing;
        }

        public async Task LoadConstraintsForInvestigationAsync(Guid investigationId)
        {
            // Replaces the cached list and publishes that same list object to ChartConstraints
            // subscribers.
            sidChartConstraints = await sidChartConstraintRestService.GetByInvestigationIdAsync(investigationId);
            chartConstraintsSubject.OnNext(sidChartConstraints);
        }

        public async Task LoadNodesForInvestigationAsync(Guid investigationId)
        {
            // Replaces the node cache; subscribers receive the same list object that later edits
            // mutate in place.
            sidChartNodes = await sidChartNodeRestService.GetByInvestigationIdAsync(investigationId);
            chartNodesSubject.OnNext(sidChartNodes);
        }

        public void SetFocusedNodeId(Guid focusedNodeId)
        {
            focusedNodeIdSubject.OnNext(focusedNodeId);
        }

        /// <summary>
        /// The selected item is stored first so the editor modal opened next can read it from the
        /// investigation state.
        /// </summary>
        public Task ShowEventDataEditor(Model.InvestigationEventData.InvestigationEventDataModel investigationEventDataModel)
        {
            investigationStateUiService.SetSelectedEventData(investigationEventDataModel);
            return cometModalUiService.ShowEventDataEditorModal(false, true);
        }

        public Task ShowEventEditor(Model.InvestigationEvent.InvestigationEventModel investigationEventModel)
        {
            investigationStateUiService.SetSelectedEvent(investigationEventModel);
            return cometModalUiService.ShowEventEditorModal(false, true);
        }
        /// <summary>
        /// PUTs each node in turn, ignoring the returned values, so a failed PUT neither stops the
        /// loop nor shows a toast; one refresh follows at the end.
        /// </summary>
        public async Task UpdateNodes(List<SidChartNodeModel> sidChartNodeModels)
        {
            foreach (var node in sidChartNodeModels)
            {
                await sidChartNodeRestService.PutAsync(node.SidChartNodeId, node);
            }

            await investigationStateUiService.RefreshInvestigationAsync();
        }

        /// <summary>
        /// Moves every given node by tileWidth alone, which is less than the
        /// combinedTileWidthAndSpacing slot the add methods use.
        /// </summary>
        public async Task ShuffleRight(List<SidChartNodeModel> sidChartNodeModels)
        {
            foreach (var node in sidChartNodeModels)
            {
                node.OffsetX += tileWidth;
            }

            await UpdateNodes(sidChartNodeModels);
        }

        /// <summary>
        /// Mirror of ShuffleRight: moves by tileWidth to the left, then saves and refreshes through
        /// UpdateNodes.
        /// </summary>
        public async Task ShuffleLeft(List<SidChartNodeModel> sidChartNodeModels)
        {
            foreach (var node in sidChartNodeModels)
            {
                node.OffsetX -= tileWidth;
            }

            await UpdateNodes(sidChartNodeModels);
        }

        public async Task DeleteConstraintAsync(string constraintId)
        {
            // Guid.Parse throws FormatException when the id is not a GUID; unlike
            // AddConstraintAsync, no toast or refresh follows.
            await sidChartConstraintRestService.DeleteAsync(Guid.Parse(constraintId));
        }

        /// <summary>
        /// Treats both nodes as tile-sized rectangles at their offsets truncated to int.
        /// IntersectsWith uses strict comparisons, so tiles that only touch do not count. Example:
        /// width 100 with X 0 and X 100 gives false.
        /// </summary>
        private bool AreOverlapping(SidChartNodeModel node1, SidChartNodeModel node2)
        {
            Rectangle node1Rect = new Rectangle((int)node1.OffsetX, (int)node1.OffsetY, tileWidth, tileHeight);
            Rectangle node2Rect = new Rectangle((int)node2.OffsetX, (int)node2.OffsetY, tileWidth, tileHeight);

            return node1Rect.IntersectsWith(node2Rect);
        }

        /// <summary>
        /// Recursively lays out each level under the given node: children one row lower, spread in
        /// cache order and centred on the parent's X, each child then laying out its own children.
        /// </summary>
        private void CentreDescendantsOnParent(SidChartNodeModel sidChartNodeModel)
        {
            List<SidChartNodeModel> childNodes = GetChildNodes(sidChartNodeModel);
            double childOffsetY = sidChartNodeModel.OffsetY + combinedTileHeightAndSpacing;

            // A single child sits straight under the parent. With no children, the else branch
            // loops zero times and recursion stops.
            if (childNodes.Count == 1)
            {
                SidChartNodeModel onlyChild = childNodes[0];
                onlyChild.OffsetX = sidChartNodeModel.OffsetX;
                onlyChild.OffsetY = childOffsetY;
            }
            else
            {
                // Integer arithmetic, and the parent's X is truncated to int. Example: 3 children
                // with tile 100 and gap 20 give width 340, start X at the parent's X minus (170
                // minus 50), so children land at X minus 120, X and X plus 120.
                var totalChildrenWidth = childNodes.Count * combinedTileWidthAndSpacing - horizontalSpacing;
                var startOffsetX = (int)sidChartNodeModel.OffsetX - ((totalChildrenWidth / 2) - (tileWidth / 2));

                for (int i = 0; i < childNodes.Count; i++)
                {
                    SidChartNodeModel childNode = childNodes[i];
                    childNode.OffsetX = startOffsetX + (i * combinedTileWidthAndSpacing);
                    childNode.OffsetY = childOffsetY;
                }
            }

            // Recursively align all children to lie centred underneath the current node
            foreach (SidChartNodeModel child in childNodes)
            {
                CentreDescendantsOnParent(child);
            }
        }

        private List<SidChartNodeModel> GetChildNodes(SidChartNodeModel sidChartNodeModel)
        {
            // Matches on ParentId equal to this node's InvestigationItemId, so a node's own Order
            // and Level play no part in finding its children.
            return sidChartNodes.Where(n => n.ParentId == sidChartNodeModel.InvestigationItemId).ToList();
        }

        /// <summary>
        /// Returns the whole subtree below a node, with every parent listed before its descendants.
        /// </summary>
        private List<SidChartNodeModel> GetDescendants(SidChartNodeModel sidChartNodeModel)
        {
            List<SidChartNodeModel> children = GetChildNodes(sidChartNodeModel);
            // The count is fixed before the loop, so only the original children are visited here;
            // appended grandchildren were already expanded by their own recursive call.
            int childCount = children.Count;

            for (int i = 0; i < childCount; i++)
            {
                // Recursively traverse the subtree until all children are collected
                var child = children[i];
                var childDescendants = GetDescendants(child);
                if (childDescendants.Any())
                {
                    // Example: A has children B and C, B has D, C has E; the result is B, C, D, E.
                    // TryCentreDescendantsForChangeParentAsync relies on parents preceding their
                    // children.
                    children.AddRange(childDescendants);
                }
            }

            return children;
        }

        private SidChartNodeModel GetLastChild(Guid parentId)
        {
            // Rightmost means largest OffsetX, not highest Order; with no children it returns
            // null.
            return sidChartNodes.Where(n => n.ParentId == parentId).OrderBy(n => n.OffsetX).LastOrDefault();
        }

        /// <summary>
        /// Nodes of one level across every parent, ordered by parent position then by their own
        /// Order; TryReorderAllSupportingDataForDeleteAsync numbers Order across this whole
        /// sequence.
        /// </summary>
        private List<SidChartNodeModel> GetNodesAtLevel(int level)
        {
            return sidChartNodes
                .Where(n => n.Level == level)
                .OrderBy(n => n.ParentOrder)
                .ThenBy(n => n.Order)
                .ToList();
        }

        private List<SidChartNodeModel> GetOrderedChildNodes(Guid parentId)
        {
            // Get children across (left-to-right) and above/below (nodes may not be all perfectly vertically aligned)
            // Need this for getting unique Order per sibling
            List<SidChartNodeModel> orderedNodes = sidChartNodes
                .Where(n => n.ParentId == parentId)
                .OrderBy(n => n.OffsetX)
                .ToList();

            return orderedNodes;
        }

        private List<SidChartNodeModel> GetSiblingsAfter(SidChartNodeModel sidChartNodeModel)
        {
            // Strictly greater X, so the node itself and any sibling at the same X are left out;
            // the ParentId cast throws for a node with no parent.
            List<SidChartNodeModel> siblings = GetOrderedChildNodes((Guid)sidChartNodeModel.ParentId)
                .Where(n => n.OffsetX > sidChartNodeModel.OffsetX).ToList();
            return siblings;
        }

        private List<SidChartNodeModel> GetSiblingsBefore(SidChartNodeModel sidChartNodeModel)
        {
            // Strictly smaller X, in left-to-right order; the ParentId cast throws for a node with
            // no parent.
            List<SidChartNodeModel> siblings = GetOrderedChildNodes((Guid)sidChartNodeModel.ParentId)
                .Where(n => n.OffsetX < sidChartNodeModel.OffsetX).ToList();
            return siblings;
        }

        private bool HasSiblingsToLeft(SidChartNodeModel sidChartNodeModel)
        {
            // Compares the nullable ParentId directly, so a node with no parent matches the other
            // parentless nodes.
            return sidChartNodes.Any(n => n.ParentId == sidChartNodeModel.ParentId && n.OffsetX < sidChartNodeModel.OffsetX);
        }

        private bool HasSiblingsToRight(SidChartNodeModel sidChartNodeModel)
        {
            return sidChartNodes.Any(n => n.ParentId == sidChartNodeModel.ParentId && n.OffsetX > sidChartNodeModel.OffsetX);
        }

        private void ShowChangeParentError()
        {
            toastUiService.ShowError(Resources.Common.Common.Warning, Resources.InvestigateModule.Investigation.SidGrid.SidGrid.ChangeParentErrorMes);
        }

        /// <summary>
        /// Each Show...Success method shows its toast before awaiting the refresh.
        /// </summary>
        private async Task ShowChangeParentSuccessAndReloadInvestigationAsync()
        {
            toastUiService.ShowSuccess(Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Success, Resources.InvestigateModule.Investigation.SidGrid.SidGrid.ChangeParentSuccessAndReloadInvestigationMes);
            await investigationStateUiService.RefreshInvestigationAsync();
        }

        private void ShowCreateConstraintErrorMessage()
        {
            toastUiService.ShowError(Resources.Common.Common.Warning, Resources.InvestigateModule.Investigation.SidGrid.SidGrid.UnexpectedErrorConstraint);
        }

        private async Task ShowCreateConstraintSuccessAndReloadInvestigationAsync()
        {
            toastUiService.ShowSuccess(Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Success, Resources.InvestigateModule.Investigation.SidGrid.SidGrid.CreateConstraintSuccessAndReloadInvestigationMes);
            await investigationStateUiService.RefreshInvestigationAsync();
        }

        private async Task ShowCreateSuccessAndReloadInvestigationAsync()
        {
            toastUiService.ShowSuccess(Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Success, Resources.InvestigateModule.Investigation.SidGrid.SidGrid.CreateSuccessAndReloadInvestigationMes);
            await investigationStateUiService.RefreshInvestigationAsync();
        }

        private void ShowCreateSupportingDataError()
        {
            toastUiService.ShowError(Resources.Common.Common.Warning, Resources.InvestigateModule.Investigation.SidGrid.SidGrid.UnexpectedError);
        }

        private async Task ShowDeleteSuccessAndReloadInvestigationAsync()
        {
            toastUiService.ShowSuccess(Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Success, Resources.InvestigateModule.Investigation.SidGrid.SidGrid.SupportingDeleteSuccess);
            await investigationStateUiService.RefreshInvestigationAsync();
        }

        private void ShowDeleteSupportingDataError()
        {
            toastUiService.ShowError(Resources.Common.Common.Warning, Resources.InvestigateModule.Investigation.SidGrid.SidGrid.DeleteSupportingDataErrorMes);
        }

        /// <summary>
        /// Relays out the moved node's subtree and saves every descendant with its Level rebuilt
        /// from its parent.
        /// </summary>
        private async Task<bool> TryCentreDescendantsForChangeParentAsync(SidChartNodeModel sidChartNodeModel)
        {
            CentreDescendantsOnParent(sidChartNodeModel);

            List<SidChartNodeModel> tempDescendants = GetDescendants(sidChartNodeModel);
            foreach (SidChartNodeModel tempDescendant in tempDescendants)
            {
                // Each descendant's Level is set to one more than its parent's Level.
                int parentLevel = tempDescendant.ParentId == sidChartNodeModel.InvestigationItemId
                    ? sidChartNodeModel.Level
                    : tempDescendants.First(n => n.InvestigationItemId == tempDescendant.ParentId).Level;
                // The parent's Level is already updated because GetDescendants lists parents
                // first; a node directly under the moved node takes the moved node's Level plus 1.
                tempDescendant.Level = parentLevel + 1;

                // Stops at the first failed PUT; descendants saved earlier keep their new values.
                SidChartNodeModel newDescendant = await TryUpdateSidChartNodeForChangeParentAsync(tempDescendant);
                if (newDescendant == null) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Creates the node through the reliability service. On null it shows the error and deletes
        /// the supporting-data record passed as investigationItemId, so the new supporting data is
        /// not left on the server without a node.
        /// </summary>
        private async Task<SidChartNodeModel> TryCreateSidChartNodeAsync(Guid investigationId, Guid investigationItemId, Guid parentId, int level, int order, int parentOrder, double offsetX, double offsetY)
        {
            SidChartNodeModel sidChartNode = await reliabilityUiService.CreateSidChartNodeAsync(investigationId, investigationItemId, parentId, level, order, parentOrder, offsetX, offsetY);

            if (sidChartNode == null)
            {
                ShowCreateSupportingDataError();
                await investigationEventDataRestService.DeleteAsync(investigationItemId);
            }

            return sidChartNode;
        }

        /// <summary>
        /// Shows a toast on failure but deletes nothing, since no record exists yet.
        /// </summary>
        private async Task<Model.InvestigationEventData.InvestigationEventDataModel> TryCreateSupportingDataAsync(Guid investigationEventId, string description)
        {
            Model.InvestigationEventData.InvestigationEventDataModel eventData = await reliabilityUiService.CreateSupportingDataAsync(investigationEventId, description);

            if (eventData == null)
            {
                ShowCreateSupportingDataError();
            }

            return eventData;
        }

        /// <summary>
        /// Null, empty or whitespace input from the modal returns null without a toast, and no
        /// supporting data is created.
        /// </summary>
        private async Task<Model.InvestigationEventData.InvestigationEventDataModel> TryGetDescriptionAndCreateSupportingDataAsync(Guid investigationEventId)
        {
            string description = await reliabilityModalUiService.ShowNewSupportingDataModal();
            if (string.IsNullOrWhiteSpace(description)) { return null; }

            return await TryCreateSupportingDataAsync(investigationEventId, description);
        }

        /// <summary>
        /// Moves every descendant one level and one row down to make room for the inserted parent;
        /// the list is built from cached ParentIds, which the caller's edit to the clicked node
        /// does not change.
        /// </summary>
        private async Task<bool> TryReLevelChildrenForCreateAsync(SidChartNodeModel sidChartNodeModel, Guid investigationEventDataId)
        {
            List<SidChartNodeModel> descendants = GetDescendants(sidChartNodeModel);
            foreach (SidChartNodeModel descendant in descendants)
            {
                descendant.Level += 1;
                descendant.OffsetY += combinedTileHeightAndSpacing;
                SidChartNodeModel updatedDescendant = await TryUpdateSidChartNodeForCreateAsync(descendant, investigationEventDataId);

                // Returning false stops AddParentAsync before its focus and success toast.
                if (updatedDescendant == null) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Moves every descendant of a lifted child one level and one row up, matching the child's
        /// move into the deleted node's place.
        /// </summary>
        private async Task<bool> TryReLevelChildrenForDeleteAsync(SidChartNodeModel sidChartNodeModel)
        {
            // After (attempting to) update child's level, also update its descendants' levels
            List<SidChartNodeModel> descendants = GetDescendants(sidChartNodeModel);
            foreach (SidChartNodeModel descendant in descendants)
            {
                descendant.Level -= 1;
                descendant.OffsetY -= combinedTileHeightAndSpacing;
                SidChartNodeModel updatedDescendant = await TryUpdateSidChartNodeForDeleteAsync(descendant);

                if (updatedDescendant == null) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Renumbers Order within each level to 0, 1, 2 and so on in parent-then-order sequence,
        /// PUTting only the nodes whose Order changes.
        /// </summary>
        private async Task TryReorderAllSupportingDataForDeleteAsync()
        {
            // Max throws InvalidOperationException if no nodes remain in the cache after the
            // removal.
            int lastLevel = sidChartNodes.Max(n => n.Level);

            // level 0 is INV, hence level starts at 1
            for (int level = 1; level <= lastLevel; level++)
            {
                List<SidChartNodeModel> levelNodes = GetNodesAtLevel(level);

                for (int i = 0; i < levelNodes.Count; i++)
                {
                    SidChartNodeModel levelNode = levelNodes[i];
                    // Example: level 2 holding (ParentOrder, Order) pairs (0,0), (0,2), (1,0)
                    // becomes Orders 0, 1, 2; only the second and third nodes are saved.
                    if (levelNode.Order != i)
                    {
                        int originalOrder = levelNode.Order;
                        levelNode.Order = i;
                        SidChartNodeModel newLevelNode = await TryUpdateSidChartNodeForDeleteAsync(levelNode);

                        if (newLevelNode == null)
                        {
                            levelNode.Order = originalOrder;
                            // Stops all renumbering and rolls back only this node's Order;
                            // DeleteNodeAsync does not check this outcome and still deletes the
                            // node.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The three TryUpdate variants send the same PUT and differ only in the toast and cleanup
        /// they perform on a null result.
        /// </summary>
        private async Task<SidChartNodeModel> TryUpdateSidChartNodeForChangeParentAsync(SidChartNodeModel sidChartNode)
        {
            SidChartNodeModel updatedChild = await sidChartNodeRestService.PutAsync(sidChartNode.SidChartNodeId, sidChartNode);
            if (updatedChild is null)
            {
                ShowChangeParentError();
            }
            return updatedChild;
        }

        private async Task<SidChartNodeModel> TryUpdateSidChartNodeForCreateAsync(SidChartNodeModel sidChartNode, Guid eventDataId)
        {
            SidChartNodeModel updatedChild = await sidChartNodeRestService.PutAsync(sidChartNode.SidChartNodeId, sidChartNode);

            if (updatedChild == null)
            {
                ShowCreateSupportingDataError();
                // Deletes the supporting data created for the current add, so on failure that
                // record is removed; nodes already updated keep their changes.
                await investigationEventDataRestService.DeleteAsync(eventDataId);
            }

            return updatedChild;
        }

        /// <summary>
        /// Shows the delete-specific error on failure and undoes nothing itself; the calling method
        /// decides whether to roll back in memory.
        /// </summary>
        private async Task<SidChartNodeModel> TryUpdateSidChartNodeForDeleteAsync(SidChartNodeModel sidChartNode)
        {
            SidChartNodeModel updatedChild = await sidChartNodeRestService.PutAsync(sidChartNode.SidChartNodeId, sidChartNode);
            if (updatedChild is null)
            {
                ShowDeleteSupportingDataError();
            }
            return updatedChild;
        }
    }
}
