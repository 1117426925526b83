/*
 * Plays its effect, if one is assigned, each time it is enabled; confirming hides the object.
 */
using masquerade_netmodule;
using UnityEngine;

public class UITooltipArenaNewSeason : MonoBehaviour
{
    [SerializeField]
    private NSUIEffect _goFX;

    private void OnEnable()
    {
        if (_goFX != null)
        {
            _goFX.Play(null);
        }
    }

    public void OnClick_Confirm()
    {
        gameObject.SetActive(false);
    }
}
