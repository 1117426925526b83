/*
 * Shows a star rating by filling the first stars and hiding the rest, keeping one empty star
 * visible when the count is zero.
 */
using UnityEngine;

public class UIStarGrade : MonoBehaviour
{
    public UISprite[] StarList;

    [SerializeField]
    string _nameImgStar = "icon_star";
    [SerializeField]
    string _nameImgBack = "icon_star_0";

    //------------------------------------------------------
    #region 伐 Unity event methods.
    	
    void Start()
	{
	}

    #endregion

    //------------------------------------------------------
    #region 伐 Custom methods.
    public void SetCount(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            StarList[i].gameObject.SetActive(true);
            StarList[i].spriteName = _nameImgStar;
        }
        for (int i = count; i < StarList.Length; ++i)
        {
            // Slot 0 stays visible with the empty sprite only when count is 0. For example, count
            // 0 with three stars shows one empty star and hides two, while count 2 shows two full
            // stars and hides the third.
            if (i == 0)
            {
                StarList[i].gameObject.SetActive(true);
                StarList[i].spriteName = _nameImgBack;
            }
            else
            {
                StarList[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion
}
