/*
 * Shows one stat row, copying a name and its before and after values as given into three labels.
 */
using UnityEngine;

public class UILevelUpStat : MonoBehaviour
{
    [SerializeField] private UILabel _lblName;
    [SerializeField] private UILabel _lblBeforeValue;
    [SerializeField] private UILabel _lblAfterValue;

    public void Init(string name, string before, string after)
    {
        _lblName.text = name;
        _lblBeforeValue.text = before;
        _lblAfterValue.text = after;
    }
}
