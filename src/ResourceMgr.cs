/*
 * Loads prefabs and data assets from asset bundles through AssetBundleMgr, lazily, and hands out
 * pooled instances of them. Each loader follows the same sequence: on the first request it loads
 * the prefab, stores it (in a dedicated field, or in a per-name dictionary for PC, NPC and mask
 * prefabs), calls CreatePool on it, and then Spawns an instance on every call and returns the
 * wanted component. A load that returns null is not stored, so the next call tries again. The two
 * collection assets are cached and returned as they are, without spawning.
 */
using UnityEngine;
using System.Collections.Generic;


public class ResourceMgr : MonoBehaviourSingleton<ResourceMgr> {
	#region Pool
	GameObject _popupBackground;

	// Skill -------------------------------------------------------------------
	GameObject _skillObj;
	GameObject _passiveSkillObj;
	// -------------------------------------------------------------------------
	GameObject _goHpBar;
	GameObject _goPCPosMark;
	GameObject _goBuffText;
	GameObject _goBadge;
	GameObject _goQuestIndicator;
	GameObject _goQuestIndicatorInFieldMap;
	GameObject _goBtnQusetSlot;
	GameObject _goUIStar;
	GameObject _goNaviPiece;
	GameObject _goNaviQI;
	GameObject _goUIGameItemSimpleIconInfo;
	GameObject _goCorpsBattle;
	GameObject _goCameraRenderTexture;
	GameObject _goDarkSoulStorage;

	//-------------------------------------------------------------------------
	Dictionary<string, GameObject> _tablePC = new Dictionary<string, GameObject>();
	/// <summary>
	/// Keyed by the prefab name the caller passes, not by the bundle path. For NPCs and masks the
	/// key is the bare name, while the load adds the Monster/ or Player/mask/ prefix.
	/// </summary>
	Dictionary<string, GameObject> _tableNPC = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> _tableMask = new Dictionary<string, GameObject>();
	#endregion

	/// <summary>
	/// These are cached once loaded and returned directly by their loaders; they are assets, not
	/// pooled prefabs.
	/// </summary>
	CharFXCollection _charFXCollection;
	AirborneCollection _airborneCollection;

	/// <summary>
	/// The base teardown runs first. Then every cached prefab field is nulled and the three tables
	/// are cleared, so a later loader call loads from the bundle again and calls CreatePool again.
	/// </summary>
	protected override void DestroyInSingleton() {
		base.DestroyInSingleton();

		Debug.Log("##[info] ResourceMgr - OnDestroy() !!!!");

		_popupBackground = null;

		// Skill -----------------------------------------------------------------
		_skillObj = null;
		_passiveSkillObj = null;
		// -----------------------------------------------------------------------
		_goHpBar = null;
		_goPCPosMark = null;
		_goBuffText = null;
		_goBadge = null;
		_goQuestIndicator = null;
		_goQuestIndicatorInFieldMap = null;
		_goBtnQusetSlot = null;
		_goUIStar = null;
		_goNaviPiece = null;
		_goNaviQI = null;
		_goUIGameItemSimpleIconInfo = null;
		_goCorpsBattle = null;
		_goCameraRenderTexture = null;
		_goDarkSoulStorage = null;

		_tablePC.Clear();
		_tableNPC.Clear();
		_tableMask.Clear();
	}

	#region Pool Load & Get
	/// <summary>
	/// Uses LoadAsset rather than LoadAssetInStage, and returns null without logging when the
	/// prefab is missing.
	/// </summary>
	public UIPanel LoadPopupBackground() {
		if (_popupBackground == null) {
			_popupBackground = AssetBundleMgr.LoadAsset<GameObject>("assets/resources/ui/lobby/uipopupbackground", "UI/Lobby/UIPopupBackground", ".prefab");
			if (_popupBackground == null) {
				return null;
			}

			_popupBackground.CreatePool();
		}

		// Spawn draws from the pool that CreatePool set up above on the first call.
		GameObject go = _popupBackground.Spawn();
		return go.GetComponent<UIPanel>();
	}

	public PC LoadPC(string prefabName, Vector3 spawnPosition) {
		GameObject prefabObj = null;

		// Example: the first LoadPC("Player/X", p) loads "assets/resources/Player/X", stores it
		// under "Player/X" and creates its pool. A second call with the same name skips the load
		// and spawns at its own position straight away.
		if (_tablePC.ContainsKey(prefabName) == false) {
			prefabObj = AssetBundleMgr.LoadAssetInStage<GameObject>("assets/resources/" + prefabName, prefabName, ".prefab");
			if (prefabObj == null) {
				Debug.LogWarning("##[Warning] Not Exist PC Prefab : " + prefabName);
				return null;
			}

			_tablePC[prefabName] = prefabObj;
			prefabObj.CreatePool();
		}
		else {
			prefabObj = _tablePC[prefabName];
		}
		
		GameObject go = prefabObj.Spawn(spawnPosition);
		PC pc = go.GetComponent<PC>();
		// Returns null when the spawned object has no PC component.
		if (pc == null) {
			Debug.LogError("##[Error] Not Find PC Component");
			return null;
		}
		return pc;
	}

	public NPC LoadNPC(string assetbundleName, string prefabName, Vector3 pos, Quaternion rot, bool recycle = true) {
		GameObject prefabObj = null;

		if (_tableNPC.ContainsKey(prefabName) == false) {
			// Example: prefabName "Boss" becomes resource "Monster/Boss" and bundle path
			// "assets/resources/Monster/Boss", while the table key stays "Boss".
			string resourceName = "Monster/" + prefabName;
			prefabObj = AssetBundleMgr.LoadAssetInStage<GameObject>("assets/resources/" + resourceName, resourceName, ".prefab");
			if (prefabObj == null) {
				Debug.LogWarning("##[Warning] Not Exist NPC Prefabs : " + prefabName);
				return null;
			}

			_tableNPC[prefabName] = prefabObj;
			prefabObj.CreatePool();
		}
		else {
			prefabObj = _tableNPC[prefabName];
		}

		// Position, rotation and the recycle flag are passed straight to Spawn.
		GameObject go = prefabObj.Spawn(pos, rot, recycle);
		NPC npc = go.GetComponent<NPC>();
		if (npc == null) {
			Debug.LogError("##[Error] Not Find NPC Component");
			return null;
		}
		return npc;
	}

	public GameObject LoadMask(string prefabName) {
		GameObject prefabObj = null;
		if (_tableMask.ContainsKey(prefabName) == false) {
			string resourceName = "Player/mask/" + prefabName;
			prefabObj = AssetBundleMgr.LoadAssetInStage<GameObject>("assets/resources/" + resourceName, resourceName, ".prefab");
			if (prefabObj == null) {
				Debug.LogWarning("##[Warning] Not Exist Mask Prefabs : " + prefabName);
				return null;
			}
			_tableMask[prefabName] = prefabObj;
			prefabObj.CreatePool();
		}
		else {
			prefabObj = _tableMask[prefabName];
		}

		// Returns the raw instance, with no component check.
		GameObject go = prefabObj.Spawn();
		return go;
	}

	public SkillComp LoadSkillComp() {
		if (_skillObj == null) {
			_skillObj = AssetBundleMgr.LoadAssetInStage<GameObject>("assets/resources/skill/skillcomp", "Skill/SkillComp", ".prefab");
			if (_skillObj == null) {
				Debug.LogWarning("##[Warning]## Not Exist Prefabs : Skill/SkillComp");
				return null;
			}

			_skillObj.CreatePool();
		}
		GameObject go = _skillObj.Spawn();
		return go.GetComponent<SkillComp>();
	}

	public PassiveSkillComp LoadPassiveSkillComp() {
		if (_passiveSkillObj == null) {
			_passiveSkillObj = AssetBundleMgr.LoadAssetInStage<GameObject>("assets/resources/passiveskill/passiveskillcomp", "PassiveSKill/PassiveSkillComp", ".prefab");
			if (_passiveSkillObj == null) {
				Debug.LogWarning("##[Warning]## Not Exist Prefabs : PassiveSKill/PassiveSkillComp");
				return null;
			}

			_passiveSkillObj.CreatePool();
		}

		GameObject go = _passiveSkillObj.Spawn();
		return go.GetComponent<PassiveSkillComp>();
	}

	/// <summary>
	/// Returns null for a null prefab; otherwise it forwards to the positioned overload with the
	/// origin and the identity rotation.
	/// </summary>
	public EffectGameObject LoadParticle(GameObject prefabObj, CommonChar owner = null, SkillComp skillComp = null, bool recycle = true) {
		if (prefabObj == null) {
			return null;
		}

		return LoadParticle(prefabObj, Vector3.zero, Quaternion.identity, owner, skillComp, recycle);
	}

	public EffectGameObject LoadParticle(GameObject prefabObj, Vector3 pos, Quaternion rot, CommonChar owner = null, SkillComp skillComp = null, bool recycle = true) {
		// No field remembers the caller's prefab, so CreatePool runs on every request. Init
		// receives the owner and skill component only when the spawned object carries an
		// EffectGameObject; otherwise the result is null.
		prefabObj.CreatePool();
		EffectGameObject effectGameObject = prefabObj.Spawn(pos, rot, recycle).GetComponent<EffectGameObject>();
		if (effectGameObject != null) {
			effectGameObject.Init(owner, skillComp);
		}
		return effectGameObject;
	}

	public GameObject LoadGameObject(GameObject prefabObj, bool recycle = true) {
		return LoadGameObject(prefabObj, Vector3.zero, Quaternion.identity, recycle);
	}

	/// <summary>
	/// Same per-call CreatePool and Spawn as LoadParticle, but it returns the instance with no
	/// component lookup.
	/// </summary>
	public GameObject LoadGameObject(GameObject prefabObj, Vector3 pos, Quaternion rot, bool recycle = true) {
		prefabObj.CreatePool();
		return prefabObj.Spawn(pos, rot, recycle);
	}

	public UIProgressBar LoadHPBar() {
		if (_goHpBar == null) {
			_goHpBar = AssetBundleMgr.LoadAssetUI<GameObject>("UI/Ingame/HPBar");
			if (_goHpBar == null) {
				Debug.LogWarning("##[Warning][ResourceMgr.Inst.LoadHPBar] Not Exist HPBar Prefabs : UI/HPBar");
				return null;
			}

			_goHpBar.CreatePool();
		}

		GameObject go = _goHpBar.Spawn();
		return go.GetComponent<UIProgressBar>();
	}

	public UIFollowTarget LoadPCPosMark() {
		if (_goPCPosMark == null) {
			_goPCPosMark = AssetBundleMgr.LoadAssetUI<GameObject>("UI/Ingame/PCPosMark");
			if (_goPCPosMark == null) {
				Debug.LogWarning("##[Warning][ResourceMgr.Inst.LoadHPBar] Not Exist HPBar Prefabs : UI/PCPosMark");
				return null;
			}
			_goPCPosMark.CreatePool();
		}

		GameObject go = _goPCPosMark.Spawn();
		return go.GetComponent<UIFollowTarget>();
	}

	public UIBuffText LoadBuffText() {
		if (_goBuffText == null) {
			_goBuffText = AssetBundleMgr.LoadAssetUI<GameObject>("UI/Controls/UIBuffText");
			if (_goBuffText == null) {
				Debug.LogWarning("##[Warning][ResourceMgr.Inst.LoadBuffText] Not Exist BuffText Prefabs : UI/UIBuffText");
				return null;
			}
			_goBuffText.CreatePool();
		}

		GameObject go = _goBuffText.Spawn();
		return go.GetComponent<UIBuffText>();
	}
	

	public UIQuestIndicator LoadQuestIndicator(Transform parent) {
		if (_goQuestIndicator == null) {
			_goQuestIndicator = AssetBundleMgr.LoadAssetUI<GameObject>("UI/Controls/UIQuestIndicator_Lobby");

			if (_goQuestIndicator == null) {
				Debug.LogError("##[Error] QuestIndcator is null !!");
			}
			_goQuestIndicator.CreatePool();
		}

		GameObject go = _goQuestIndicator.Spawn();
		// Setting transform.parent keeps the world position, rotation and scale, so the local
		// scale and position are reset afterwards. This places the indicator at the parent's
		// origin at unit scale.
		go.gameObject.transform.parent = parent;
		go.gameObject.transform.localScale = Vector3.one;
		go.gameObject.transform.localPosition = Vector3.zero;

		return go.GetComponent<UIQuestIndicator>();
	}

	/// <summary>
	/// Uses a separate prefab, field and pool from the lobby indicator, yet returns the same
	/// UIQuestIndicator component type.
	/// </summary>
	public UIQuestIndicator LoadQuestIndicatorInFieldMap(Transform parent) {
		if (_goQuestIndicatorInFieldMap == null) {
			_goQuestIndicatorInFieldMap = AssetBundleMgr.LoadAssetUI<GameObject>("UI/Controls/UIQuestIndicator");

			if (_goQuestIndicatorInFieldMap == null) {
				Debug.LogError("##[Error] QuestIndcator is null !!");
			}
			_goQuestIndicatorInFieldMap.CreatePool();
		}

		GameObject go = _goQuestIndicatorInFieldMap.Spawn();
		// Same reparent-and-reset steps as in LoadQuestIndicator.
		go.gameObject.transform.parent = parent;
		go.gameObject.transform.localScale = Vector3.one;
		go.gameObject.transform.localPosition = Vector3.zero;

		return go.GetComponent<UIQuestIndicator>();
	}

	public UIGameItemSimpleIconInfo LoadUIGameItemSimpleIconInfo(Transform parent) {
		if (_goUIGameItemSimpleIconInfo == null) {
			_goUIGameItemSimpleIconInfo = AssetBundleMgr.LoadAssetUI<GameObject>(@"UI/Controls/Item/itm_item_simple");

			if (_goUIGameItemSimpleIconInfo == null) {
				Debug.LogError("##[Error] itm_item_simple is null !!");
			}
			_goUIGameItemSimpleIconInfo.CreatePool();
		}

		GameObject go = _goUIGameItemSimpleIconInfo.Spawn();
		// Same reparent-and-reset steps as in LoadQuestIndicator.
		go.gameObject.transform.parent = parent;
		go.gameObject.transform.localScale = Vector3.one;
		go.gameObject.transform.localPosition = Vector3.zero;

		return go.GetComponent<UIGameItemSimpleIconInfo>();
	}

	public UICorpsBattleUserMark LoadCorpsBattleUserMark(Transform parent) {
		if (_goCorpsBattle == null) {
			_goCorpsBattle = AssetBundleMgr.LoadAssetUI<GameObject>("UI/Ingame/UICorpsBattleUserMark");

			if (_goCorpsBattle == null) {
				Debug.LogError("##[Error] UICorpsBattleUserIcon is null !!");
			}
			_goCorpsBattle.CreatePool();
		}

		GameObject go = _goCorpsBattle.Spawn();
		// Same reparent-and-reset steps as in LoadQuestIndicator.
		go.gameObject.transform.parent = parent;
		go.gameObject.transform.localScale = Vector3.one;
		go.gameObject.transform.localPosition = Vector3.zero;

		return go.GetComponent<UICorpsBattleUserMark>();
	}

	public UIListItem LoadUIListItem(GameObject prefab) {
		// Unlike the other loaders, no CreatePool call is made here, and the instance is
		// deactivated straight after spawning.
		GameObject spawned = prefab.Spawn();
		spawned.SetActive(false);
		UIScrollListBase uiListBase = spawned.GetComponent<UIScrollListBase>();

		// A UIListItem wrapper is created only the first time a given instance is seen, so a
		// pooled instance that comes back keeps its existing wrapper, whose Target is that
		// instance. The method returns null when the prefab has no UIScrollListBase.
		if (uiListBase != null && uiListBase.ListItem == null) {
			uiListBase.ListItem = new UIListItem();
			uiListBase.ListItem.Target = spawned;
		}

		return uiListBase != null ? uiListBase.ListItem : null;
	}

	/// <summary>
	/// Loads the stage prefab by resource name and passes it to LoadGameObject, which creates the
	/// pool and spawns at the origin. assetbundleName appears only in the error log.
	/// </summary>
	public GameObject LoadCommonChar(string assetbundleName, string resourceName, string extension = ".prefab") {
		GameObject prefab = AssetBundleMgr.LoadAssetInStage<GameObject>("assets/resources/" + resourceName, resourceName, extension);
		if (prefab == null) {
			Debug.LogError("##[Error] AssetLoad Fail : " + assetbundleName + resourceName);
		}
		return LoadGameObject(prefab);
	}

	public AIData LoadAiData(string assetbundleName, string resourceName, string extension = ".prefab") {
		AIData aiData = AssetBundleMgr.LoadAssetInStage<AIData>("assets/resources/aidata", resourceName, ".asset");
		if (aiData == null) {
			Debug.LogWarning("##[Warning] Fail LoadAIData : " + resourceName);
			return null;
		}
		return aiData;
	}

	public GameObject LoadCameraRenderTexture() {
		if (_goCameraRenderTexture == null) {
			AssetBundleMgr.LoadAssetUI<RenderTexture>(@"UI/Lobby/RenderTexture", ".renderTexture");

			_goCameraRenderTexture = AssetBundleMgr.LoadAssetUI<GameObject>(@"ui/controls/character/camerarendertexture", ".prefab");
			if (_goCameraRenderTexture == null) {
				return null;
			}
			_goCameraRenderTexture.CreatePool();
		}

		GameObject go = _goCameraRenderTexture.Spawn();

		// The prefab's local position and rotation are copied onto the instance, so the spawned
		// copy ends up with the prefab's authored local pose.
		go.transform.localPosition = _goCameraRenderTexture.transform.localPosition;
		go.transform.localRotation = _goCameraRenderTexture.transform.localRotation;


		return go;
	}

	public CharFXCollection LoadCharFXCollection() {
		// Later calls return the cached collection, so the wake-up pass below runs only on the
		// call that loads it.
		if (_charFXCollection != null) {
			return _charFXCollection;
		}
		_charFXCollection = AssetBundleMgr.LoadAsset<CharFXCollection>("assets/resources/skill/charfxcollection", "Skill/CharFXCollection", ".asset", false, AssetBundleGroup.Normal);

		// Note : 이펙트나 사운드를 지우지 않는 상태로 게임 상태 진입을 하면서도 불필요한 리소스는 이 코드를 통한 메모리 편의를 사전 제공하여 정상 작동을 하게함.
		// 컴포넌트만 Find or Add 하고 오브젝트 상태를 활성 or 비활성화 함으로 정상 실행.
		// 일일히 리소스 삭제하지 않는 이유는 리소스 자체가 단일성 성격이 아니라 공용 리소스로서의 성격이 강해서 wd_win 뿐만 아니라 넘겨지고 상속된 리소스들이 있음.
		GlobalFunction.AwakeSoundStuff(_charFXCollection.Win.Snd);
		// Every entry of Move, DmgEffectStuff and DmgSoundStuff is visited, so entries added to
		// those arrays need no change here. The other members are listed one by one and must be
		// added by hand.
		for (int moveIndex = 0; moveIndex < _charFXCollection.Move.Length; ++moveIndex) {
			GlobalFunction.AwakeSoundStuff(_charFXCollection.Move[moveIndex].Snd);
		}
		GlobalFunction.AwakeParticleStuffs(_charFXCollection.FallTouch.Fx);
		GlobalFunction.AwakeSoundStuffs(_charFXCollection.FallTouch.Snd);

		GlobalFunction.AwakeParticleStuff(_charFXCollection.LastDamage.Fx);
		GlobalFunction.AwakeSoundStuff(_charFXCollection.LastDamage.Snd);

		GlobalFunction.AwakeSoundStuff(_charFXCollection.Rush.AnimSnd.Snd);

		for (int damageIndex = 0; damageIndex < _charFXCollection.DmgEffectStuff.Length; ++damageIndex) {
			GlobalFunction.AwakeParticleStuff(_charFXCollection.DmgEffectStuff[damageIndex].Fx);
		}
		for (int damageIndex = 0; damageIndex < _charFXCollection.DmgSoundStuff.Length; ++damageIndex) {
			GlobalFunction.AwakeSoundStuffs(_charFXCollection.DmgSoundStuff[damageIndex].Snd);
		}

		GlobalFunction.AwakeParticleStuff(_charFXCollection.Critical.Fx);
		GlobalFunction.AwakeSoundStuff(_charFXCollection.Critical.Snd);

		GlobalFunction.AwakeParticleStuff(_charFXCollection.Block.Fx);
		GlobalFunction.AwakeSoundStuff(_charFXCollection.Block.Snd);

		GlobalFunction.AwakeParticleStuff(_charFXCollection.Resist.Fx);
		GlobalFunction.AwakeSoundStuff(_charFXCollection.Resist.Snd);

		return _charFXCollection;
	}

	public AirborneCollection LoadAirborneCollection() {
		// A null result is not remembered, because this check tests for null, so the next call
		// loads again.
		if (_airborneCollection != null) {
			return _airborneCollection;
		}
		_airborneCollection = AssetBundleMgr.LoadAsset<AirborneCollection>("assets/resources/skill/airbornecollection", "Skill/AirborneCollection", ".asset", false, AssetBundleGroup.Normal);
		return _airborneCollection;
	}

	public DarkSoulStorage LoadDarkSoulStorage() {
		if (_goDarkSoulStorage == null) {
			// Loaded with LoadAsset and the Normal group, like the two collection assets, rather
			// than with LoadAssetInStage.
			_goDarkSoulStorage = AssetBundleMgr.LoadAsset<GameObject>("assets/resources/skillobject/skillobjectcollection/darksoulstorage", "SkillObject/SkillObjectCollection/DarkSoulStorage", ".prefab", false, AssetBundleGroup.Normal);
			if (_goDarkSoulStorage == null) {
				Debug.LogWarning("##[Warning][ResourceMgr.LoadDarkSoulStorage] Not Exist Object");
				return null;
			}
			_goDarkSoulStorage.CreatePool();
		}
		GameObject go = _goDarkSoulStorage.Spawn();
		return go.GetComponent<DarkSoulStorage>();
	}
	#endregion



}
