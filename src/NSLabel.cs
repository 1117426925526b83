/*
 * Label that takes its text from the string table by StringID during init and turns literal "\n"
 * sequences into line breaks. An id of 0, or an empty lookup result, leaves the text set in the
 * scene.
 */
using UnityEngine;

/// <summary>
/// Label for localincetext
/// </summary>
public class NSLabel : UILabel 
{
    public int StringID = 0;
    private SystemLanguage _localizeLanguage = SystemLanguage.Korean;

    protected override void OnInit() 
    {
        base.OnInit();
        if (StringID == 0)
            return;
        
        string text = Singleton<DataMgr>.Inst.GetStringNameData(StringID);
        if (!string.IsNullOrEmpty(text))
        {
            this.text = text.Replace("\\n", "\n");
        }
    }

    /// <summary>
    /// Re-runs OnInit, including the base label init, so the new id takes effect at once.
    /// </summary>
    public void ChangeStringID(int id)
    {
        StringID = id;
        OnInit();
    }
}
