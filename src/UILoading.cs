/*
 * Drives the loading screen: it picks a loading tip from DataMgr at random, by operation point or
 * by index, fills the two tip labels from string IDs, and loads one background texture per
 * _imgLoading slot. The texture path comes from the tip's resource name for the current localize
 * language. Each Init variant must set _loadingTiData before SetResourceNameByLocalizeLanguage
 * reads it. processProgress is a coroutine that animates the slider and percent label, and
 * InitializeProgress and Init reset them to zero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 로딩화면 진행을 UI적으로 처리함
/// </summary>
public class UILoading : MonoBehaviour
{
    [SerializeField] private UILabel _lblTipTop;                  // 팁 상단
    [SerializeField] private UILabel _lblTipBottom;               // 팁 하단
    /// <summary>
    /// One texture slot per background image; slot i loads the file suffixed with i + 1, so the
    /// array length decides how many numbered images are tried.
    /// </summary>
    [SerializeField] private UITexture[] _imgLoading;             // 로딩 배경
    [SerializeField] private UISlider _sliderProgress = null;
    [SerializeField] private UILabel _lblProgres;

    LoadingTipData _loadingTiData = null;

    /// <summary>
    /// Drops references to the serialized widgets and the tip data when the component is destroyed;
    /// each slot in _imgLoading is nulled before the array itself.
    /// </summary>
    void OnDestroy()
    {
        _lblTipTop = null;
        _lblTipBottom = null;
        _sliderProgress = null;
        _lblProgres = null;
        _loadingTiData = null;
        for (int i = 0; i < _imgLoading.Length; i++)
            _imgLoading[i] = null;
        _imgLoading = null;
    }

    /// <summary>
    /// Resets the gauge, then picks a tip from the full list. Any exception raised here, including
    /// from missing data or widgets, goes to CrashReportToolWrapper instead of propagating, so
    /// callers never see a failure.
    /// </summary>
    public void Init()
    {
        try
        {
            _sliderProgress.value = 0;
            _lblProgres.text = "0%";

            // With an empty tip list only the gauge reset happens; labels and images keep their
            // previous content.
            if (Singleton<DataMgr>.Inst.GetLoadingTipList().Count <= 0)
                return;

            // With a single tip this is Random.Range(0, 0), which returns index 0.
            _loadingTiData = Singleton<DataMgr>.Inst.GetLoadingTipList()[Random.Range(0, Singleton<DataMgr>.Inst.GetLoadingTipList().Count - 1)];
            if (_loadingTiData == null)
                return;

            // A string index of 0 means no text, so the label is blanked instead of looked up.
            _lblTipTop.text = _loadingTiData.StringIndex_top == 0 ? string.Empty : Singleton<DataMgr>.Inst.GetStringNameData(_loadingTiData.StringIndex_top);
            _lblTipBottom.text = _loadingTiData.StringIndex_bottom == 0 ? string.Empty : Singleton<DataMgr>.Inst.GetStringNameData(_loadingTiData.StringIndex_bottom);

            string resourceName = SetResourceNameByLocalizeLanguage();

            for (int i = 0; i < _imgLoading.Length; i++)
            {
                // UnityEditor.EditorUtility.CompressTexture는 안먹힘;;
                // Lobby내 로딩팁으로했더니 experienced copying or compressing texture file in Unity editor의 예외 발생
                // 그래서 로딩팁 UI에서 쓰는 이미지는 Lobby밖에 존재하기때문에 이렇게 처리함
                string filePath = Text.Str("UI/texture/loading/", resourceName, "_", i + 1);
                Texture texture = AssetBundleMgr.LoadAssetUI<Texture2D>(filePath, ".jpg");
                // A missing image hides its slot instead of showing a stale texture, and the loop
                // still goes on to the remaining slots.
                if (texture == null)
                {
                    Debug.Log("##[info] Loading Tip is null : " + filePath);
                    _imgLoading[i].gameObject.SetActive(false);
                }
                else
                {
                    _imgLoading[i].gameObject.SetActive(true);
                    _imgLoading[i].mainTexture = AssetBundleMgr.LoadAssetUI<Texture2D>(filePath, ".jpg");
                }
            }

        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }

    }


    /// <summary>
    /// Releases the textures assigned to every slot without hiding the slots; the next Init variant
    /// reassigns or hides them.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < _imgLoading.Length; i++)
            _imgLoading[i].mainTexture = null;
    }

    /// <summary>
    /// 던전입장했을때 LoadingTip을 세팅하는경우!
    /// </summary>
    public void SelectedOperationInit(OPERATIONPOINT operationPoint)
    {
        try
        {
            // Only tips for the given operation point are candidates, and unlike Init the gauge is
            // not reset here.
            var tipList = Singleton<DataMgr>.Inst.GetAllLoadingTipByOperationPoint(operationPoint);
            _loadingTiData = tipList[Random.Range(0, tipList.Count - 1)];
            _lblTipTop.text = _loadingTiData.StringIndex_top == 0 ? string.Empty : Singleton<DataMgr>.Inst.GetStringNameData(_loadingTiData.StringIndex_top);
            _lblTipBottom.text = _loadingTiData.StringIndex_bottom == 0 ? string.Empty : Singleton<DataMgr>.Inst.GetStringNameData(_loadingTiData.StringIndex_bottom);

            string resourceName = SetResourceNameByLocalizeLanguage();

            for (int i = 0; i < _imgLoading.Length; i++)
            {
                string filePath = Text.Str("UI/texture/loading/", resourceName, "_", i + 1);
                Texture texture = AssetBundleMgr.LoadAssetUI<Texture2D>(filePath, ".jpg");
                if (texture == null)
                {
                    Debug.Log("##[info] Loading Tip is null : " + filePath);
                    _imgLoading[i].gameObject.SetActive(false);
                }
                else
                {
                    _imgLoading[i].gameObject.SetActive(true);
                    _imgLoading[i].mainTexture = AssetBundleMgr.LoadAssetUI<Texture2D>(filePath, ".jpg");
                }
            }


        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }


        return;
    }


    /// <summary>
    /// 종족전멸 팁이 떠야하는데 팁의 ID를 가지고 있음
    /// </summary>
    public void SelectInit(int loadingTipIndex)
    {
        try
        {
            // Looks up one specific tip by index, so the shown text and images are the same every
            // time for a given loadingTipIndex.
            _loadingTiData = Singleton<DataMgr>.Inst.GetLoadingTipByIndex(loadingTipIndex);
            _lblTipTop.text = _loadingTiData.StringIndex_top == 0 ? string.Empty : Singleton<DataMgr>.Inst.GetStringNameData(_loadingTiData.StringIndex_top);
            _lblTipBottom.text = _loadingTiData.StringIndex_bottom == 0 ? string.Empty : Singleton<DataMgr>.Inst.GetStringNameData(_loadingTiData.StringIndex_bottom);

            string resourceName = SetResourceNameByLocalizeLanguage();

            for (int i = 0; i < _imgLoading.Length; i++)
            {
                string filePath = Text.Str("UI/texture/loading/", resourceName, "_", i + 1);
                Texture texture = AssetBundleMgr.LoadAssetUI<Texture2D>(filePath, ".jpg");
                if (texture == null)
                {
                    // Texture가 null일때는 paths out of bound이 예외가 남.. 그리고 텍스처는 꺼진다
                    Debug.Log("##[info] Loading Tip Texture is null : " + filePath);
                    _imgLoading[i].gameObject.SetActive(false);
                    // Stops at the first missing image: slot i is hidden, and slots after it keep
                    // whatever state they had.
                    return;
                }

                _imgLoading[i].gameObject.SetActive(true);
                _imgLoading[i].mainTexture = AssetBundleMgr.LoadAssetUI<Texture2D>(filePath, ".jpg");

            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }

        return;
    }

    /// <summary>
    /// Fills the gauge over real time using RealTime.deltaTime. It jumps to startGaugeValue and
    /// finishes at once if that is already 1. Otherwise each frame sets value = elapsed / duration,
    /// so the first frame replaces the start value with 0.1 / duration.
    /// </summary>
    public IEnumerator processProgress(float duration = 2.0f, float startGaugeValue = 0)
    {
        // 로딩게이지 초기화
        _sliderProgress.value = startGaugeValue;
        _lblProgres.text = Text.Str((int)(startGaugeValue * 100), "%");

        if (startGaugeValue >= 1f)
            yield break;

        // Example with duration 2: the first frame shows 5%, and the loop exits once elapsed
        // reaches 1.8 (90%). After 0.3 more seconds the gauge jumps to 100%. A startGaugeValue of
        // 0.9 or more skips the loop entirely.
        float elapsed = 0.1f;
        while (_sliderProgress.value < 0.9f)
        {
            _sliderProgress.value = elapsed / duration;
            _lblProgres.text = Text.Str((int)(_sliderProgress.value * 100), "%");
            elapsed += RealTime.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(0.3f);

        _sliderProgress.value = 1f;
        _lblProgres.text = "100%";
    }

    public void InitializeProgress()
    {
        _sliderProgress.value = 0;
        _lblProgres.text = "0%";
    }

    /// <summary>
    /// Maps the current localize language to the matching resource-name field of _loadingTiData,
    /// which must already be set. Any language not listed logs an error and returns null.
    /// </summary>
    private string SetResourceNameByLocalizeLanguage()
    {
        switch (Singleton<LocalizeMgr>.Inst.LocalizeLanguage)
        {
            case SystemLanguage.Korean: return _loadingTiData.ResourceName_kr;
            case SystemLanguage.ChineseSimplified: return _loadingTiData.ResourceName_cn;
            case SystemLanguage.ChineseTraditional: return _loadingTiData.ResourceName_tw;
            case SystemLanguage.Japanese: return _loadingTiData.ResourceName_jp;
            case SystemLanguage.English: return _loadingTiData.ResourceName_us;
            case SystemLanguage.Spanish: return _loadingTiData.ResourceName_es;
            case SystemLanguage.German: return _loadingTiData.ResourceName_de;
            case SystemLanguage.French: return _loadingTiData.ResourceName_fr;
            case SystemLanguage.Russian: return _loadingTiData.ResourceName_ru;
            case SystemLanguage.Portuguese: return _loadingTiData.ResourceName_pt;
            case SystemLanguage.Vietnamese: return _loadingTiData.ResourceName_vn;
            case SystemLanguage.Thai: return _loadingTiData.ResourceName_th;
            case SystemLanguage.Indonesian: return _loadingTiData.ResourceName_id;
        }

        Debug.Log("##[error] don't have this LocalizeLanguage Resource : " + Singleton<LocalizeMgr>.Inst.LocalizeLanguage.ToString());
        return null;
    }


}
