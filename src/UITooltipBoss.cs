/*
 * Plays an effect each time it is enabled and hides itself when the effect reports it has
 * finished. With no effect assigned, it hides at once.
 */
using UnityEngine;

public class UITooltipBoss : MonoBehaviour
{
    [SerializeField]
    private NSUIEffect _goFX;

    private bool _isFinishEffect;

    private void OnEnable()
    {
        if (_goFX != null)
        {
            _goFX.Play(OnFinishEffect);
            _isFinishEffect = false;
        }
        else
        {
            OnFinishEffect();
        }
    }

    public void OnFinishEffect()
    {
        _isFinishEffect = true;
        gameObject.SetActive(false);
    }
}
