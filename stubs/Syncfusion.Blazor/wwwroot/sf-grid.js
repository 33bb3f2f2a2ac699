// Stands in for the Syncfusion Blazor grid's file download: saves a base64 file under the given name.
export function saveFile(fileName, base64, mimeType) {
    const link = document.createElement('a');
    link.href = `data:${mimeType};base64,${base64}`;
    link.download = fileName;
    document.body.appendChild(link);
    link.click();
    link.remove();
}
