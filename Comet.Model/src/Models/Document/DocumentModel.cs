/*
 * Document view built on the editable fields, adding an id, a thumbnail and a Yes/No text form of
 * the assured flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Document;

public class DocumentModel : DocumentUpdateModel
{
    public Guid DocumentId { get; set; }

    public string Thumbnail { get; set; }

    public string AssuredDocumentString
    {
        get
        {
            if (!AssuredDocument) return "No";
            return "Yes";
        }
    }
}

/// <summary>
/// Editable document fields; the name is required, and both name and description are limited to 255
/// characters.
/// </summary>
public class DocumentUpdateModel
{
    public string Filename { get; set; }

    [Required]
    [StringLength(255)]
    public string Name { get; set; }

    [StringLength(255)]
    public string Description { get; set; }

    public string Type { get; set; }

    public bool AssuredDocument { get; set; }
}
