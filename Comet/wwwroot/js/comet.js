// Browser functions that the client calls through IJSRuntime.

window.blazorCulture = {
    get: () => window.localStorage['BlazorCulture'],
    set: (value) => window.localStorage['BlazorCulture'] = value
};

// Saves bytes as a file. Callers hand one object ({ byteArray | contentBytes, fileName, contentType | fileType | type })
// or the three values in that order. byte[] arrives as a Uint8Array; a string is taken as base64.
window.downloadFromByteArray = (options, fileName, contentType) => {
    if (options instanceof Uint8Array || typeof options === 'string') {
        options = { byteArray: options, fileName: fileName, contentType: contentType };
    }
    const data = options.byteArray ?? options.contentBytes;
    const bytes = typeof data === 'string' ? Uint8Array.from(atob(data), c => c.charCodeAt(0)) : data;
    const type = options.contentType || options.fileType || options.type || 'application/octet-stream';
    const url = URL.createObjectURL(new Blob([bytes], { type: type }));
    const link = document.createElement('a');
    link.href = url;
    link.download = options.fileName;
    document.body.appendChild(link);
    link.click();
    link.remove();
    setTimeout(() => URL.revokeObjectURL(url), 10000);
};

// A box is often asked for focus as it is set to show, before the render that draws it: it is looked for again for a few frames.
window.focus = (id, frames = 10) => {
    const element = document.getElementById(id);
    if (element) element.focus();
    else if (frames > 0) requestAnimationFrame(() => window.focus(id, frames - 1));
};
window.blur = (id) => document.getElementById(id)?.blur();

window.scrollLeft = (id) => document.getElementById(id)?.scrollBy({ left: -200, behavior: 'smooth' });
window.scrollRight = (id) => document.getElementById(id)?.scrollBy({ left: 200, behavior: 'smooth' });
window.scrollToContentById = (id) => document.getElementById(String(id))?.scrollIntoView({ behavior: 'smooth' });
window.scrollToSidGridTile = (id) => document.getElementById(String(id))?.scrollIntoView({ behavior: 'smooth', block: 'center', inline: 'center' });

// Empties the search box of the grid with the given id.
window.clearSearch = (gridId) => {
    const input = document.querySelector('#' + gridId + ' input[type=search], #' + gridId + '_searchbar');
    if (input) input.value = '';
};

window.disableDropdownListItems = (cssClass, indexes) => {
    document.querySelectorAll('.' + cssClass + ' li, .' + cssClass + ' option').forEach((item, index) => {
        if (indexes.includes(index)) item.setAttribute('disabled', 'disabled');
    });
};

window.elementIsOverflowing = (element) => !!element && element.scrollWidth > element.clientWidth;

window.getContainerChildrenTotalWidth = (element) =>
    Array.from(element?.children ?? []).reduce((width, child) => width + child.getBoundingClientRect().width, 0);

window.getBoundingRectangle = (element) => {
    if (!element) return null;
    const r = element.getBoundingClientRect();
    return { x: r.x, y: r.y, width: r.width, height: r.height, top: r.top, right: r.right, bottom: r.bottom, left: r.left };
};

window.getElementScrollSize = (element) => element
    ? { scrollWidth: element.scrollWidth, clientWidth: element.clientWidth, scrollLeft: element.scrollLeft, maxScrollLeft: element.scrollWidth - element.clientWidth }
    : null;

window.scrollElementBy = (element, left) => element?.scrollBy({ left: left });

// The SID grid overview map: element events are handed on to its .NET object.
let sidGridOverviewMapRef = null;
const resizeObservers = new Map();
const onElementScroll = (e) => sidGridOverviewMapRef?.invokeMethodAsync('ElementScrollEvent', { scrollLeft: e.target.scrollLeft });
const onMouseUp = () => sidGridOverviewMapRef?.invokeMethodAsync('MouseUpEvent');

window.setDotNetSidGridOverviewMapRef = (ref) => sidGridOverviewMapRef = ref;
window.listenToElementResize = (element) => {
    const observer = new ResizeObserver(() => sidGridOverviewMapRef?.invokeMethodAsync('ElementResizeEvent'));
    observer.observe(element);
    resizeObservers.set(element, observer);
};
window.removeElementResizeListener = (element) => {
    resizeObservers.get(element)?.disconnect();
    resizeObservers.delete(element);
};
window.listenToElementScroll = (element) => element?.addEventListener('scroll', onElementScroll);
window.removeElementScrollListener = (element) => element instanceof Element && element.removeEventListener('scroll', onElementScroll);
window.listenToMouseUp = () => document.addEventListener('mouseup', onMouseUp);
window.removeMouseUpListener = () => document.removeEventListener('mouseup', onMouseUp);
