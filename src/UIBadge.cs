/*
 * Shows a count on the UILabel attached to the same GameObject: zero becomes "N", anything above
 * 99 becomes "!", and other values, negatives included, become their digits.
 */
using UnityEngine;

public class UIBadge : MonoBehaviour {
    
    private UILabel _lblBadge = null;

    public void SetCount(int count)
    {
        if (_lblBadge == null)
        {
            _lblBadge = gameObject.GetComponent<UILabel>();
            if (_lblBadge == null)
            {
                Debug.LogError("##[Error][UIBadge]Not Exist UILabel Component.");
                return;
            }
        }

        if (count == 0)
        {
            _lblBadge.text = "N";
        }
        else if (count > 99)
        {
            _lblBadge.text = "!";
        }
        else
        {
            _lblBadge.text = count.ToString();
        }

        // Deactivating and then reactivating the object makes Unity run OnDisable and OnEnable on
        // its components, so they react to the new text.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
