using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using Bazaar.Data;

class PatchFileInfo
{
	public string URL;
	public string Name;
	public int VERSION;
	public long FL;
}

public class PatchMgr : MonoBehaviourSingleton<PatchMgr>
{
	GameObject _parentUI;

	DelegatePatchProcess _delePatchProcess;
	DefaultDelegate _delePatchEnd;

	bool _isNextProcess = false;

	string _downloadTargetFolder = string.Empty;
	
	string _pathFileListName = "AssetList.json";
	string _pathGameDataVersionName = "gamedata_version.json";

	ICSharpCode.SharpZipLib.Zip.FastZip _fastZip = new ICSharpCode.SharpZipLib.Zip.FastZip();

	public void StartPatch(GameObject parentUI, DelegatePatchProcess delePatchProcess, DefaultDelegate delePatchEnd)
	{
		Debug.Log("##[Info] StartPatch".Str());

		Singleton<UIThrobber>.Inst.ShowThrobber(Singleton<DataMgr>.Inst.GetStringNameData((int)eUISTRING.STR_NAMEID_MSG_STARTTING));

		_downloadTargetFolder = GlobalConst.PersistentDataPath.Str() + "/assetbundles/";

		_parentUI = parentUI;
		_delePatchEnd = delePatchEnd;
		_delePatchProcess = delePatchProcess;

		if (isOnNetworkReachability() == false)
		{
			return;
		}

		StartCoroutine(processPatch());
	}

	public void EndPatch()
	{
		StopAllCoroutines();
	}

	IEnumerator processPatch()
	{
		yield return null;

		long totalSize = 0;

		List<PatchFileInfo> downloadingListPatchFile = new List<PatchFileInfo>();

		WWW wwwAssetBundleList = null;
		
		_isNextProcess = false;
		int curAssetbundleVer = 0;

		getCurABVersion(ref curAssetbundleVer);
		
		int latestAssetbundleVer = 0;

		bool isDownloadPatch = true;
		List<PatchFileInfo> listPatchFile = null;
		byte[] buffer = new byte[4096];
		if (isDownloadPatch == true)
		{
			string fullPath = GlobalConst.PatchURL + _pathFileListName;

			Debug.Log("##[info] Patch FullPath : " + fullPath);

			wwwAssetBundleList = new WWW(fullPath);
			yield return wwwAssetBundleList;

			if (wwwAssetBundleList.error != null)
			{
				Debug.LogWarning("##[Warning]WWW download had an error : ".Str(wwwAssetBundleList.error, " \nURL : ", fullPath));
			}
			else
			{
				processLoadPatchList(wwwAssetBundleList.text, ref latestAssetbundleVer, ref listPatchFile);

				Debug.LogFormat("##[info] cur abver - {0} : lastest abver - {1}", curAssetbundleVer, latestAssetbundleVer);
				Debug.Log("##[info] download files !!!");

				if (listPatchFile != null)
				{
					List<PatchFileInfo> listLocalPatchInfo = null;

					processLoadLocalPatchList(_downloadTargetFolder.Str() + _pathFileListName, ref listLocalPatchInfo);

					Debug.Log("##[info] compare old file and lates file (patchinfo) !!!");

					totalSize = 0;

					for (int i = 0; i < listPatchFile.Count; ++i)
					{
						if (listLocalPatchInfo != null)
						{
							int findedIndex = listLocalPatchInfo.FindIndex(lpi => string.Compare(lpi.URL, listPatchFile[i].URL) == 0);
							if (findedIndex != -1)
							{
								if (listPatchFile[i].VERSION != listLocalPatchInfo[findedIndex].VERSION || listPatchFile[i].FL != listLocalPatchInfo[findedIndex].FL)
								{
									downloadingListPatchFile.Add(listPatchFile[i]);
									totalSize += listPatchFile[i].FL;
								}
							}
							else
							{
								downloadingListPatchFile.Add(listPatchFile[i]);
								totalSize += listPatchFile[i].FL;
							}
						}
						else
						{
							downloadingListPatchFile.Add(listPatchFile[i]);
							totalSize += listPatchFile[i].FL;

						}
					}
				}
			}
		}

		if (totalSize > 0)
		{
			Singleton<UIThrobber>.Inst.HideThrobber();

			float fTotalSize = totalSize / 1024f / 1024f;
			if (fTotalSize < 0.1f)
			{
				fTotalSize = 0.1f;
			}

			string dataLength = fTotalSize.ToString("0.0");

			#if UNITY_EDITOR
			long freeSpace = 0;
			#elif UNITY_ANDROID
			long freeSpace = 0;
			
			freeSpace = totalSize;
			
			freeSpace = Nativefunction.GetFreeMemorySize_MB();
			#else
			long freeSpace = Nativefunction.GetFreeMemorySize_MB();
			#endif
			
			Debug.Log("##[Info] freeSpace:".Str(freeSpace, " < totalSize:", fTotalSize));
			
			if (freeSpace < fTotalSize)
			{
				Singleton<UISimpleMsgBox>.Inst.Show(string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)eUISTRING.STR_NAMEID_LABEL_SPACE_LACK), dataLength), MODAL_TYPE.OK, onConfirmQuit);
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				Singleton<UISimpleMsgBox>.Inst.Show(string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)eUISTRING.STR_NAMEID_TITLE_PATCH_ON_MOBILE), dataLength), MODAL_TYPE.YESNO, resultStartDownload);
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				Singleton<UISimpleMsgBox>.Inst.Show(string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)eUISTRING.STR_NAMEID_TITLE_PATCH_ON_WIFI), dataLength), MODAL_TYPE.YESNO, resultStartDownload);
			}
			else
			{
				Singleton<UISimpleMsgBox>.Inst.Show((int)eUISTRING.STR_NAMEID_MSG_NETWORK_OFFLINE, MODAL_TYPE.OK, onConfirmQuit);
			}

			while (_isNextProcess == false)
			{
				yield return null;
			}

			PlayerPrefs.SetInt("patch_try", 999);

			yield return null;

			if (downloadingListPatchFile != null && downloadingListPatchFile.Count > 0)
			{
				string msg = string.Empty;

				List<PatchFileInfo> listFailed = new List<PatchFileInfo>();

				float startTimeforPatch = Time.realtimeSinceStartup;

				string downloadMsg = Singleton<DataMgr>.Inst.GetStringNameData((int)eUISTRING.STR_NAMEID_MSG_PATCH_DOWNLOAD);
				for (int i = 0; i < downloadingListPatchFile.Count; ++i)
				{
					msg = string.Format(downloadMsg, i + 1, downloadingListPatchFile.Count);
					_delePatchProcess(msg, 0);

					yield return StartCoroutine(downloadFiles(msg, downloadingListPatchFile[i].Name, string.Empty, buffer));

					if (File.Exists(_downloadTargetFolder.Str() + downloadingListPatchFile[i].Name) == false)
					{
						listFailed.Add(downloadingListPatchFile[i]);
					}
				}

				Debug.Log("##[info] it takes time to finish to patch : " + (Time.realtimeSinceStartup - startTimeforPatch));

				masquerade_netmodule.ResBase resBase = NetModule.General_CompleteFileDownload(HiveMgr.UserInfo.DID, HiveMgr.OSType);

				if (resBase != null && resBase.mResult == (int)masquerade_netmodule.ERROR.SUCCESS)
				{
					// FALLBACK 업데이트 성공 했다면~
					PlayerPrefs.DeleteKey("patch_try");
				}

				for (int i = 0; i < listFailed.Count; ++i)
				{
					Debug.Log("##[error] failed to download url : " + listFailed[i].URL);
				}

				Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);

				yield return null;

				// 압축 해제

				msg = Singleton<DataMgr>.Inst.GetStringNameData((int)eUISTRING.STR_NAMEID_MSG_PATCH_UNZIP);
				for (int i = 0; i < downloadingListPatchFile.Count; ++i)
				{
					_delePatchProcess(string.Format(msg, "(".Str(i+1, "/",downloadingListPatchFile.Count,")")), (float)(i + 1) / (float)downloadingListPatchFile.Count);


					yield return null;

					yield return StartCoroutine(extractFile(_downloadTargetFolder.Str() + downloadingListPatchFile[i].Name, _downloadTargetFolder.Str() + downloadingListPatchFile[i].URL, buffer));
				}

				Debug.Log("##[Info] write AssetList.json   listFailedCount ".Str(listFailed.Count, " wwwAssetBundleListError ", wwwAssetBundleList.error));

				if (listFailed.Count <= 0 && wwwAssetBundleList.error == null)
				{
					saveAssetListJson(wwwAssetBundleList);
				}
			}
		}

		processReadAssetBundleList(_downloadTargetFolder.Str() + "AssetBundleList.json", ref Singleton<AssetBundleMgr>.Inst.ListABInfo);

		int patchtry = PlayerPrefs.GetInt("patch_try", 0);
		if (patchtry == 999)
		{
			// FALLBACK 업데이트를 통해 패치가 된 경우라면 지정된 파일을 서버로 다시 보내도록 시도
			masquerade_netmodule.ResBase resBase = NetModule.General_CompleteFileDownload(HiveMgr.UserInfo.DID, HiveMgr.OSType);
			if (resBase != null && resBase.mResult == (int)masquerade_netmodule.ERROR.SUCCESS)
			{
				// FALLBACK 업데이트 성공 했다면~
				PlayerPrefs.DeleteKey("patch_try");
			}
		}
		
		string gameDataVersioinFilePath = GlobalConst.PatchURL + _pathGameDataVersionName;
		
		Debug.Log("##[info] Patch GameData_Version FullPath : " + gameDataVersioinFilePath);
		
		WWW wwwGameDataVersion = new WWW(gameDataVersioinFilePath);
		
		yield return wwwGameDataVersion;
		
		if (wwwGameDataVersion.error != null)
		{
			Debug.LogWarning("##[Warning]WWW download had an error : ".Str(wwwGameDataVersion.error, " \nURL : ", gameDataVersioinFilePath));
		}
		else
		{
			JSONObject jsonObj = JSONObject.Parse(wwwGameDataVersion.text);
			if (jsonObj != null)
			{
				string downloadMsg = Singleton<DataMgr>.Inst.GetStringNameData((int)eUISTRING.STR_NAMEID_MSG_PATCH_DOWNLOAD);
				
				long gameDataVersion = (long)jsonObj.GetNumber("gamedata_version");
				long stringDataVersion = (long)jsonObj.GetNumber("stringdata_version");
				
				if (gameDataVersion != GlobalFunction.GetGameDataVersion())
				{
					Debug.Log("##[Info] Download new gamedata version : ".Str(gameDataVersion));
					
					string msg = string.Format(downloadMsg, 1, 1);
					_delePatchProcess(msg, 0);
					yield return StartCoroutine(downloadFiles(msg, "GameData.bytes", "assets/resources/gamedata/GameData.bytes", buffer));
				}
				
				if (stringDataVersion != GlobalFunction.GetStringDataVersion())
				{
					Debug.Log("##[Info] Download new stringdata version : ".Str(stringDataVersion));
					
					string msg = string.Format(downloadMsg, 1, 1);
					_delePatchProcess(msg, 0);
					yield return StartCoroutine(downloadFiles(msg, "StringData.bytes", "assets/resources/gamedata/StringData.bytes", buffer));
				}
			}
		}

		if (_delePatchProcess != null)
		{
			_delePatchProcess(string.Empty, -1);
		}

		if (_delePatchEnd != null)
		{
			_delePatchEnd();
			_delePatchEnd = null;
		}
	}

	void saveAssetListJson(WWW wwwAssetBundleList)
	{
		string filename = _downloadTargetFolder.Str() + _pathFileListName;

		if (File.Exists(filename))
		{
			File.Delete(filename);
		}

		Debug.Log("##[Info] create ".Str(filename));

		using (FileStream fs = new FileStream(filename, FileMode.CreateNew, FileAccess.ReadWrite))
		{
			using (StreamWriter sw = new StreamWriter(fs))
			{
				Debug.Log("##[Info] write wwwAssetBundleList.text ".Str(wwwAssetBundleList.text, " to ", filename));

				sw.Write(wwwAssetBundleList.text);
			}
		}
	}

	void resultStartDownload(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.RESULT_OK)
		{
			_isNextProcess = true;
		}
		else
		{
			Application.Quit();
		}
	}

	void getCurABVersion(ref int curAssetbundleVer)
	{
		string strFilename = _downloadTargetFolder.Str() + _pathFileListName;

		Debug.Log("##[info] getCurABVersion ".Str(strFilename));

		if (File.Exists(strFilename))
		{
			using (StreamReader sr = new StreamReader(strFilename))
			{
				if (sr != null)
				{
					string json = sr.ReadToEnd();

					JSONObject jsonObj = JSONObject.Parse(json);
					if (jsonObj != null)
					{
						curAssetbundleVer = (int)jsonObj.GetNumber("ver");

						Debug.LogFormat("##[info] getCurABVersion {0} - from json !!!", curAssetbundleVer);

						return;
					}
				}
			}
		}

		curAssetbundleVer = CurrentAssetBundleVersion.AssetBundleVersion;

		Debug.LogFormat("##[info] getCurABVersion {0} - from Code!!!", curAssetbundleVer);
	}

	void processLoadLocalPatchList(string patchFilename, ref List<PatchFileInfo> listLocalPatchInfo)
	{
		Debug.LogFormat("##[info] processLoadLocalPatchList - {0}", patchFilename);

		if (File.Exists(patchFilename) == false)
		{
			return;
		}

		using (StreamReader sr = new StreamReader(patchFilename))
		{
			if (sr != null)
			{
				int _ver = 0;

				string json = sr.ReadToEnd();

				processLoadPatchList(json, ref _ver, ref listLocalPatchInfo);
			}
		}
	}

	void processLoadPatchList(string content, ref int abVer, ref List<PatchFileInfo> listPatchFileInfo)
	{
		JSONObject jsonObj = JSONObject.Parse(content);
		if (jsonObj == null)
		{
			return;
		}

		abVer = (int)jsonObj.GetNumber("ver");
		JSONArray jsonArr = jsonObj["list"].Array;
		if (jsonArr == null)
		{
			return;
		}

		if (listPatchFileInfo == null)
		{
			listPatchFileInfo = new List<PatchFileInfo>();
		}
		else
		{
			listPatchFileInfo.Clear();
		}

		for (int i = 0; i < jsonArr.Length; ++i)
		{
			JSONObject jsonItemObj = jsonArr[i].Obj;
			if (jsonItemObj == null)
			{
				continue;
			}
		
			PatchFileInfo pfi = new PatchFileInfo();
		
			pfi.URL = jsonItemObj.GetString("URL");
			pfi.Name = jsonItemObj.GetString("NAME");
			pfi.VERSION = (int)jsonItemObj.GetNumber("VERSION");
			pfi.FL = (long)jsonItemObj.GetNumber("FL");
		
			listPatchFileInfo.Add(pfi);
		}
	}

	void processReadAssetBundleList(string filename, ref List<AssetBundleInfo> listABInfo)
	{
		if (File.Exists(filename) == false)
		{
			return;
		}

		using (StreamReader ts = new StreamReader(filename))
		{
			if (ts != null)
			{
				string json = ts.ReadToEnd();

				Debug.Log("##[info] assetbundleList : " + json);

				JSONObject jsonObj = JSONObject.Parse(json);
				if (jsonObj == null)
				{
					Debug.Log("loadAssetBundleList Fail".Str());
					return;
				}

				int ver = (int)jsonObj.GetNumber("ver");
				JSONArray jsonArr = jsonObj["list"].Array;
				if (jsonArr == null)
				{
					Debug.Log("loadAssetBundleList Array Fail".Str());
					return;
				}

				long totalSize = 0;

				if (listABInfo == null)
				{
					listABInfo = new List<AssetBundleInfo>();
				}
				else
				{
					listABInfo.Clear();
				}

				for (int i = 0; i < jsonArr.Length; ++i)
				{
					JSONObject jsonItemObj = jsonArr[i].Obj;
					if (jsonItemObj == null)
					{
						continue;
					}

					string strAB = jsonItemObj.GetString("AB");
					long filesize = (long)jsonItemObj.GetNumber("FL");
					string strHash = jsonItemObj.GetString("HASH");

					List<string> deps = null;
					if (jsonItemObj["DABs"] != null)
					{
						JSONArray depsArr = jsonItemObj["DABs"].Array;
						deps = new List<string>();

						for (int j = 0; j < depsArr.Length; ++j)
						{
							if (depsArr[j] == null)
							{
								continue;
							}

							deps.Add(depsArr[j].Str);
						}
					}

					AssetBundleInfo abi = new AssetBundleInfo(strAB, strHash, filesize, deps);

					listABInfo.Add(abi);
				}
			}
		}
	}

	void writeToAssetBundleFile(byte[] bytes, string fullzipToPath, byte[] buffer)
	{
		using (MemoryStream ms = new MemoryStream(bytes))
		{
			string directoryName = Path.GetDirectoryName(fullzipToPath);
			if (directoryName.Length > 0 && !Directory.Exists(directoryName))
			{
				Directory.CreateDirectory(directoryName);
			}
			
			using (FileStream streamWriter = File.Create(fullzipToPath))
			{
				StreamUtils.Copy(ms, streamWriter, buffer);
				streamWriter.Close();
			}
		}
	}

	IEnumerator downloadFiles(string msg, string assetbundlePath, string downloadPath, byte[] buffer)
	{
		string fullPath = GlobalConst.PatchURL + assetbundlePath;
		
		using (WWW wwwDownload = new WWW(fullPath))
		{
			while (wwwDownload.isDone == false) 
			{
				_delePatchProcess(msg, wwwDownload.progress);
				
				yield return null;
			}
			
			if (wwwDownload.error != null)
			{
				Debug.LogError("##[Error] WWW download had an error: ".Str(wwwDownload.error, " URL : ", fullPath));
			}
			else
			{
				string fullzipToPath = _downloadTargetFolder.Str() + ( downloadPath == string.Empty ? assetbundlePath : downloadPath);
				
				if (isInsideDownloadFolder(fullzipToPath) == false)
				{
					Debug.LogError("##[Error] download path is outside of the download folder: ".Str(fullzipToPath, " URL : ", fullPath));
				}
				else
				{
					writeToAssetBundleFile(wwwDownload.bytes, fullzipToPath, buffer);
				}
			}
			wwwDownload.Dispose();
		}
		Debug.LogFormat("##[info] complete to download : {0}", fullPath);
	}

	IEnumerator extractFile(string fullPath, string targetFolder, byte[] buffer)
	{
		if (isInsideDownloadFolder(fullPath) == false || isInsideDownloadFolder(targetFolder) == false)
		{
			Debug.LogError("##[Error] extract path is outside of the download folder: ".Str(fullPath, " -> ", targetFolder));
			yield break;
		}

		if (File.Exists(fullPath) == false)
		{
			yield break;
		}

		_fastZip.ExtractZip(fullPath, targetFolder, null);

		yield return null;

		File.Delete(fullPath);
	}

	private bool isInsideDownloadFolder(string path)
	{
		string basePath = Path.GetFullPath(_downloadTargetFolder);
		string targetPath = Path.GetFullPath(path);
		return targetPath.StartsWith(basePath, System.StringComparison.Ordinal);
	}

	bool isOnNetworkReachability()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Singleton<UISimpleMsgBox>.Inst.Show((int)eUISTRING.STR_NAMEID_MSG_NETWORK_OFFLINE, MODAL_TYPE.OK, onConfirmQuit);

			return false;
		}

		return true;
	}
	void onConfirmQuit(MSGBOX_RESULT result)
	{
		Application.Quit();
	}
}
