using UnityEngine;

/// <summary>
/// Turn On. Turn Off FOG while this camera renders
/// </summary>
public class FogOnOff : MonoBehaviour
{
    bool _revertFogState;
    [SerializeField] bool _enableFog = true;

    void OnPreRender()
    {
        // Saved so that OnPostRender can restore the global fog for other cameras.
        _revertFogState	= RenderSettings.fog;
        RenderSettings.fog	= _enableFog;
    }

    void OnPostRender()
    {
        RenderSettings.fog	= _revertFogState;
    }
}
