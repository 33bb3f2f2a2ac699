/*
 * Pairs a field name with the text value saved for it.
 */
namespace Comet.Model.Models.AutoSaveTextField;

public class AutoSaveFieldModel
{
    public string FieldName { get; set; }
    public string FieldValue { get; set; }
}
