/// <summary>
/// Holds only a settable Name string for a markup view.
/// </summary>
public class InkMarkupView
{
    public string Name
    {
        get;
        set;
    }

    public InkMarkupView()
    {
    }
}
