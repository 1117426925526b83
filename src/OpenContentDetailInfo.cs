/// <summary>
/// Plain data holder for a title, content text and a FORMULA, defaulting to FORMULA.Max.
/// </summary>
public class OpenContentDetailInfo
{
    public string Title = string.Empty;
    public string Content = string.Empty;
    public FORMULA Formula = FORMULA.Max;
}
