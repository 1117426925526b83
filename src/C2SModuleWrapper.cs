/*
 * Wraps the C2SModule SDK's Social, Sns, Push, Inapp, Tracker and Promotion calls. Most methods
 * refill one shared Parameter dictionary and pass it with an out Error. On failure they log the
 * error through c2sLog, and the bool-returning ones then return false. Initialization builds
 * nested Parameters, one per module, under the top-level dictionary. Methods that take a
 * CompletionHandler pass it unchanged to the SDK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using C2SModule;


public class C2SModuleWrapper
{
	private ResultDelegate _resultDelegate;
	/// <summary>
	/// Shared argument dictionary, created once in the constructor. Each method that builds
	/// arguments clears it first, so keys from an earlier call never reach a later one.
	/// </summary>
	private Parameter      _argument;

	public C2SModuleWrapper()
	{
		_argument = new Parameter ();
	}

	/// <summary>
	/// A null error returns without logging. Otherwise code and message are joined into one
	/// Debug.Log line.
	/// </summary>
	public void c2sLog(Error error)
	{
		if (error == null) 
			return;
		
		string log = "##[Error] - HIVE error ( " + error.code + " ) : " + error.message;
		Debug.Log (log);
	}

	public void C2SModule_Social_SetCommonResultDelegate(ResultDelegate delegatefunc)
	{
		C2SModule.Social.SetCommonResultDelegate (delegatefunc);
	}

	public bool C2SModule_Social_Initialize()
	{
		// Social Module Initialize
		_argument.Clear ();

		// This single flag feeds the showLog key of the top level and of the Inapp, Push and
		// Promotion parameters, and also the tracker setting.
		bool isDebugMode = false;
		// Despite its name, this value is what goes into the useSandbox key.
		bool usePromoSkip = false;

		_argument ["showLog"] = isDebugMode;
		_argument ["useSandbox"] = usePromoSkip;
		_argument ["permissionWriteExternalStorage"] = true; 
		
		//Server Number 설정
		_argument ["serverId"] = BranchInfo.ISZSN;

		// Sns Parameter 설정
		Parameter snsParam = new Parameter ();
		// An empty Sns parameter is still attached, so the Sns key is present even with no
		// settings.
		_argument ["Sns"] = snsParam;

		// Inapp Parameter 설정
		Parameter inappParam = new Parameter ();
		List<string> pidList = new List<string> ();
		// GetList fills pidList through the ref parameter. Whatever ids it adds become the Inapp
		// module's pidList.
		InAppProductList.GetList(ref pidList);

		inappParam["pidList"] = pidList;
		inappParam["showLog"] = isDebugMode;

		_argument ["Inapp"] = inappParam;

		// Push Parameter 설정
		Parameter pushParam = new Parameter ();
		pushParam ["showLog"] = isDebugMode;

		_argument ["Push"] = pushParam;

		// Promotion Parameter 설정
		Parameter promotionParam = new Parameter ();
		promotionParam ["showLog"] = isDebugMode;

		_argument ["Promotion"] = promotionParam;

		C2SModuleTrackerSetting.IsDebugMode = isDebugMode;

		Debug.Log ("##[Info] Start C2SModule.Social.Initialize !!!");
		Error error;

		// Initialize reads the whole nested dictionary. A false result logs the SDK error and
		// returns false; otherwise the method returns true.
		if (false == C2SModule.Social.Initialize (_argument, out error)) 
		{
			c2sLog (error);
			return false;
		}

		return true;
	}

	public bool C2SModule_Sns_Login(Parameter arg = null)
	{
		// Login
		
		Debug.Log ("##[info] Request C2SModule_Sns_Login");
		Error error;
		
		// Login does not use the shared dictionary. It passes arg as given, which is null when the
		// caller omits it.
		if (false == C2SModule.Sns.Login (arg, out error)) 
		{
			c2sLog (error);
			return false;
		} 

		return true;
	}

	public bool C2SModule_Sns_Logout()
	{
		// Logout
		
		Debug.Log ("##[info] Request C2SModule_Sns_Logout");
		// Logout sends the cleared, empty dictionary.
		_argument.Clear ();
		Error error;
		
		if (false == C2SModule.Sns.Logout (_argument, out error)) 
		{
			c2sLog (error);
			return false;
		} 
		
		return true;
	}

	/// <summary>
	/// Sends the same single type key as C2SModule_Social_Show, but to Sns.Show instead of
	/// Social.Show.
	/// </summary>
	public bool C2SModule_Sns_Show(String type)
	{
		_argument.Clear ();
		_argument ["type"] = type;

		Error error;
		if (false == C2SModule.Sns.Show (_argument, out error)) 
		{
			c2sLog (error);
			return false;
		}
		
		return true;
	}
	public bool C2SModule_Social_Show(String type)
	{
		_argument.Clear ();
		_argument ["type"] = type;

		Error error;
		if (false == C2SModule.Social.Show (_argument, out error)) 
		{
			c2sLog (error);
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Every key is written on each call, optional ones included. For example, omitted strings go
	/// as "" and bucketType/bucketSize go as 0. A failure is only logged, since this method returns
	/// nothing.
	/// </summary>
	public void C2SModule_Push_Register(int pushId, String title, String message, String sound, long after, String type, String bigMessage="", String ticker="", String icon="", String active="", String broadcastAction="", int bucketType = 0, int bucketSize = 0,String bigPicture="")
	{
		_argument.Clear ();
		
		_argument ["pushId"] = pushId;
		_argument ["title"] = title;
		_argument ["message"] = message;
		_argument ["sound"] = sound;
		_argument ["after"] = after;
		_argument ["type"] = type;

		_argument ["bigMessage"] = bigMessage;
		_argument ["ticker"] = ticker;
		_argument ["icon"] = icon;
		_argument ["active"] = active;
		_argument ["broadcastAction"] = broadcastAction;
		_argument ["bucketType"] = bucketType;
		_argument ["bucketSize"] = bucketSize;
		_argument ["bigPicture"] = bigPicture;


		Error error;
		if (false == C2SModule.Push.Register (_argument, out error)) 
			c2sLog (error);

	}

	/// <summary>
	/// Only pushId is sent, so it should match the id given to C2SModule_Push_Register.
	/// </summary>
	public void C2SModule_Push_UnRegister(int pushId)
	{
		_argument.Clear ();
		_argument ["pushId"] = pushId;
		
		Error error;
		if (false == C2SModule.Push.Unregister (_argument, out error)) 
			c2sLog (error);
	
	}
	/// <summary>
	/// The ref parameters are only read here and never written back. Their current values go to
	/// Description together with callbackFunc.
	/// </summary>
	public bool C2SModule_Push_Description(ref bool usePush, ref bool sound, ref bool vibrate, ref bool operationGCM, ref bool operationLocal, ref  bool useNotice, ref bool useNight, CompletionHandler callbackFunc)
	{
		_argument.Clear ();

		_argument["usePush"] = usePush;
		_argument["sound"] = sound;
		_argument["vibrate"] = vibrate;
		_argument["operationGCM"] = operationGCM;
		_argument["operationLocal"] = operationLocal;
		_argument["useNotice"] = useNotice;
		_argument["useNight"] = useNight;

		Error error;
		if (false == C2SModule.Push.Description (_argument, out error, callbackFunc)) {
			c2sLog (error);
			return false;
		}

		return true;
	}

	public bool C2SModule_Sns_Post(String service, String title, String message, Texture2D image, String imageURL, String videoURL, String appLinkURL)
	{
		
		_argument.Clear ();

		// Null optional arguments are left out of the dictionary rather than stored as null. The
		// message key, however, is always written.
		if(service != null)
			_argument["service"] = service;
		if(title != null)
			_argument ["title"] = title;
		
		_argument ["message"] = message;
		
		if(image != null)
			_argument["image"] = System.Convert.ToBase64String( image.EncodeToPNG() );
		if(imageURL != null)
			_argument ["imageURL"] = imageURL;
		
		if(videoURL != null)
			_argument["videoURL"] = videoURL;
		
		if(appLinkURL != null)
			_argument["appLinkURL"] = appLinkURL;


		Error error;
		if (false == C2SModule.Sns.Post (_argument, out error)) 
		{
			c2sLog(error);
			return false;
		}
		
		return true;
	}
	public bool C2SModule_Sns_Friends(String service, String type, int count, CompletionHandler callbackFunc)
	{
		// Friends
		_argument.Clear ();
		
		_argument["service"] = service;
		_argument["type"] = type;
		// The caller's count is sent under the key limit.
		_argument["limit"] = count;
		
		Error error;
		if (false == C2SModule.Sns.Friends (_argument, out error, callbackFunc)) 
		{
			c2sLog (error);
			return false;
		}
		
		return true;
	}
	public bool C2SModule_Sns_Hive_InviteMessage(List<String> vidList, List<String> uidList, String message)
	{
		_argument.Clear ();

		// Both id lists are stored as list objects under the keys vid and uid, not joined into
		// strings.
		_argument["vid"] = vidList;
		_argument["uid"] = uidList;
		_argument["message"] = message;
		
		Error error;
		if (false == C2SModule.Sns.Message (_argument, out error)) 
		{
			c2sLog (error);
			return false;
		}
		
		return true;
	}
	public bool C2SModule_Sns_Facebook_InviteMessage(String message, CompletionHandler callbackFunc)
	{
		_argument.Clear ();
		
		// Service and type are fixed here, so callers supply only the message and the callback.
		_argument["service"] = "facebook";
		_argument["type"] = "inviteDialog";
		_argument["message"] = message;
		
		Error error;
		if (false == C2SModule.Sns.Message (_argument, out error, callbackFunc)) 
		{
			c2sLog (error);
			return false;
		}

		return true;
	}
	public bool C2SModule_Sns_Facebook_Session(String service, CompletionHandler callbackFunc)
	{
		_argument.Clear ();
		
		_argument["service"] = service;
		
		Error error;
		if (false == C2SModule.Sns.Session (_argument, out error, callbackFunc)) 
		{
			c2sLog (error);
			return false;
		}
		
		return true;
	}
	public bool C2SModule_Sns_Facebook_User(CompletionHandler callbackFunc)
	{
		_argument.Clear ();
		
		// The value facebook goes under the key type, whereas the other Sns calls put the service
		// name under service.
		_argument["type"] = "facebook";
		
		Error error;

		if (false == C2SModule.Sns.User (_argument, out error, callbackFunc)) 
		{
			c2sLog (error);
			return false;
		}

		return true;
	}


	public bool C2SModule_Inapp_Restore(CompletionHandler delegateFunc)
	{
		Debug.Log ("##[info] C2SModule_Inapp_Restore ");

		_argument.Clear ();
		// The stored receipt PID is reset to empty before the restore starts, as it is before a
		// purchase.
		InAppProductList.Proudctreceipt.PID = string.Empty;

		Error error;
		if (false == C2SModule.Inapp.Restore (_argument, out error, delegateFunc)) 
		{
			c2sLog (error);
			return false;
		}

		return true;
	}

	public bool C2SModule_Inapp_Purchase(String productId, int quantity, CompletionHandler delegateFunc)
	{
		Debug.LogFormat ("##[info] productId : {0}  quantity : {1}", productId, quantity);
		_argument.Clear ();
		// The product id is sent as pid alongside the requested quantity.
		_argument ["pid"] = productId;
		_argument ["quantity"] = quantity;

		InAppProductList.Proudctreceipt.PID = string.Empty;

		Error error;
		if (false == C2SModule.Inapp.Purchase (_argument, out error, delegateFunc)) 
		{
			c2sLog (error);
			return false;
		}

		return true;
	}

	public bool C2SModule_Inapp_Finish(bool isPurchaseSuccess)
	{
		 
		_argument.Clear ();
		// The caller's purchase outcome is passed to Finish as isPurchaseSuccess.
		_argument ["isPurchaseSuccess"] = isPurchaseSuccess;

		Error error;
		if (false == C2SModule.Inapp.Finish (_argument, out error)) 
		{
			c2sLog (error);
			return false;
		}

		return true;

	}
	public bool C2SModule_Tracker_SendEvent(String eventName)
	{
		_argument.Clear ();
		
		// The event name travels under the key event.
		_argument ["event"] = eventName;
		
		Error error;
		if (false == C2SModule.Tracker.SendEvent (_argument, out error)) 
		{
			c2sLog (error);
			return false;
		}
		
		return true;
	}

	public bool C2SModule_Promotion_Show(string type, bool forced, string additionalInfo, int viewId)
	{
		_argument.Clear ();

		_argument ["type"] = type;
		// All four values are always sent, including a null additionalInfo or a zero viewId.
		_argument ["forced"] = forced;
		_argument ["additionalInfo"] = additionalInfo;
		_argument ["viewId"] = viewId;

		Error error;
		if (false == C2SModule.Promotion.Show (_argument, out error)) 
		{
			c2sLog (error);
			return false;
		} 

		return true;
	}

	public int C2SModule_Promotion_GetOfferwallState()
	{
		// Returns the SDK's integer state unchanged, with no error handling or logging.
		return C2SModule.Promotion.GetOfferwallState ();
	}
	    
}
