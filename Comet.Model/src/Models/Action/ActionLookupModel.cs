/*
 * Pairs an action's key with a name, for lists that pick an action.
 */
using System;

namespace Comet.Model.Models.Action;

public class ActionLookupModel
{
    public Guid ActionEntityId { get; set; }

    public string Name { get; set; }
}
