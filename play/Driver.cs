// The start's player: taps what a new player taps on the way to the city, through each screen's own handler.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Play
{
	public class Driver
	{
		public string Nickname = "Guest" + new System.Random().Next(1000, 9999);
		public string ClassHandler = "OnClickLambast";
		public bool InCity;
		public readonly List<string> Taps = new List<string>();
		readonly HashSet<object> _done = new HashSet<object>();
		readonly HashSet<GameObject> _seenHidden = new HashSet<GameObject>();

		public void Update()
		{
			answerMessageBox();

			UITitle title = UnityEngine.Object.FindObjectOfType<UITitle>();
			if (title != null)
			{
				// the nickname panel asks a signed-in account that has no name yet
				masquerade_netmodule.Res_General_GetUserInfo user = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo?.BaseInfo;
				bool guest = Appeared(Field<GameObject>(title, "_goHiveGuestButton"));
				bool start = Appeared(Field<GameObject>(title, "_goGameStartButton"));
				if (guest)
					Tap(title, "OnClick_HiveGuestLogin");
				else if (user != null && string.IsNullOrEmpty(user.mName) && Field<GameObject>(title, "_goNickNameInputPanel").activeSelf)
				{
					Field<UIInput>(title, "_inputNickName").value = Nickname;
					Tap(title, "OnClick_OK_CreateNickName", "nickname " + Nickname);
				}
				else if (user != null && !string.IsNullOrEmpty(user.mName) && start)
					Tap(title, "OnClick_GameStart");
			}

			UIPageSelectClass select = UnityEngine.Object.FindObjectOfType<UIPageSelectClass>();
			if (select != null && select.gameObject.activeInHierarchy && Tap(select, ClassHandler))
				Tap(select, "OnClick_SelectClass");

			// a stage's rooms are level art this tree doesn't have: the player leaves through the pause menu
			InGameUIHandler stage = UnityEngine.Object.FindObjectOfType<InGameUIHandler>();
			if (stage != null && !InCity && Time.timeSinceLevelLoad > 3f && Tap(stage, "OnButtonStagePause"))
			{
				UIStagePause pause = UnityEngine.Object.FindObjectOfType<UIStagePause>();
				if (pause != null)
					Tap(pause, "OnButtonGameExit");
			}

			if (!InCity && ScreenLog.Shown.Contains("UICity") && ScreenLog.Shown.Contains("UICityMenu") && ScreenLog.Shown.Contains("UICityTopMenu"))
			{
				InCity = true;
				Console.WriteLine("[Play] in the city as " + ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
			}
		}

		// A message box is answered yes (or OK) through its own button.
		void answerMessageBox()
		{
			UIMsgBox msgBox = UnityEngine.Object.FindObjectOfType<UIMsgBox>();
			if (msgBox != null && msgBox.gameObject.activeInHierarchy)
			{
				Console.WriteLine("[Play] message box: " + Field<UILabel>(msgBox, "_contents").text);
				Tap(msgBox, Field<GameObject>(msgBox, "_button_TwoCount").activeSelf ? "OnButtonYes" : "OnButtonConfirm");
				_done.Remove(((MonoBehaviour)msgBox, "OnButtonYes"));
				_done.Remove(((MonoBehaviour)msgBox, "OnButtonConfirm"));
			}

			GameObject box = Field<GameObject>(Singleton<UISimpleMsgBox>.Inst, "_msgbox");
			if (box == null || !box.activeSelf)
				return;
			Console.WriteLine("[Play] message box: " + Field<UILabel>(Singleton<UISimpleMsgBox>.Inst, "_lblText").text);
			bool two = Field<GameObject>(Singleton<UISimpleMsgBox>.Inst, "_goBtnTwo").activeSelf;
			Field<UIButton>(Singleton<UISimpleMsgBox>.Inst, two ? "_btnYes" : "_btnOK").SendMessage("OnClick");
		}

		/// <summary>A button counts as shown once the screen has hidden it and shown it again (blank scenes start with all parts active).</summary>
		bool Appeared(GameObject button)
		{
			if (!button.activeSelf)
				_seenHidden.Add(button);
			return button.activeSelf && _seenHidden.Contains(button);
		}

		/// <summary>Calls a screen's button handler once per screen object; false if it was called before.</summary>
		public bool Tap(MonoBehaviour screen, string handler, string what = null)
		{
			if (!_done.Add((screen, handler)))
				return false;
			Taps.Add(screen.GetType().Name + "." + handler);
			Console.WriteLine("[Play] tap " + screen.GetType().Name + "." + handler + (what != null ? " (" + what + ")" : ""));
			screen.SendMessage(handler);
			return true;
		}

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}
	}
}
