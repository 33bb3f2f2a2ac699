namespace Comet.Application.Administration.Settings;

/// <summary> One entry of a drop-down list: the value it stands for and the text it shows. </summary>
public class DropDownItem<T>
{
    public T Value { get; set; }

    public string Text { get; set; }
}
