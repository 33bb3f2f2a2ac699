// Stands in for the Syncfusion Blazor tooltip's target lookup: whether the tooltip's content holds an element its Target selector matches.
export function hasTarget(element, selector) {
    return element.querySelector(selector) !== null;
}
