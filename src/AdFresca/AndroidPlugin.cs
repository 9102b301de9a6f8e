/*
 * Wraps one Java class through Unity's AndroidJavaClass and turns each C# method into a static
 * Java call of the named method with the same arguments. The only state is the class handle,
 * created in the constructor and held by a lazily created shared instance; anything the calls set
 * is kept on the Java side. Only IsVisible and TestDeviceId return values, typed through
 * CallStatic<T>. The Java method is picked by the string literal, not the C# name, so a mismatch
 * shows up only at run time.
 */
using UnityEngine;

namespace AdFresca {
	public class AndroidPlugin {
		private static AndroidPlugin _instance;
		private AndroidJavaClass pluginClass;
		
		public AndroidPlugin() {
			pluginClass = new AndroidJavaClass("com.dorlefen.vs.VSPlugin");
		}
		/// <summary>
		/// The first read builds the instance and binds the Java class; every later read returns
		/// that same object.
		/// </summary>
		public static AndroidPlugin Instance {
			get {
				if (_instance == null) {
					_instance = new AndroidPlugin();
				}
				return _instance;
			}
		}

		public void Init(string apiKey) {
			pluginClass.CallStatic("init", apiKey);
		}

		public void SetGCMSenderId(string gcmSenderId) {
            pluginClass.CallStatic("setGCMSenderId", gcmSenderId);
		}

		public void SetNativeData(string s) {
			// The string must match the Java method exactly, and this one starts with an uppercase
			// letter while the others are lowercase.
			pluginClass.CallStatic("SetNativeData", s);
		}

		public void SetGCMPushRegistrationIdentifier(string pushRegistrationId) {
            pluginClass.CallStatic("setGCMPushRegistrationIdentifier", pushRegistrationId);
        }

		public void StartSession() {
			pluginClass.CallStatic("startSession");
		}

		public void Load(int eventIndex) {			
            pluginClass.CallStatic("load", eventIndex);
		}

		public void Show() {
			pluginClass.CallStatic("show");
		}
		public bool IsVisible() {
			// The generic argument sets the expected Java return type, so the Java method must
			// return a boolean.
			return pluginClass.CallStatic<bool>("isDefaultViewVisible");
		}

		public void CloseDefaultView() {
			pluginClass.CallStatic("closeDefaultView");
		}
		public void CloseDefaultViewWhenVisible() {
			pluginClass.CallStatic("closeDefaultViewWhenVisible");
		}


		public void SetNumberOfInAppPurchases(int numberOfInAppPurchases) {
			pluginClass.CallStatic("setInAppPurchaseCount", numberOfInAppPurchases);
		}
		public void SetCustomParameter(string key, long value) {
			// All four setCustomParameter overloads use one Java name; Unity builds the JNI
			// signature from the argument types, so a string or int key with a long or bool value
			// each reaches a different Java overload.
			pluginClass.CallStatic("setCustomParameter", key, value);
		}
		
		public void SetCustomParameter(string key, bool value) {
			pluginClass.CallStatic("setCustomParameter", key, value);
		}
		public void IncrCustomParameter(string key, long amount) {
			pluginClass.CallStatic("incrCustomParameter", key, amount);
		}
		
		public void SetCustomParameter(int index, long value) {
			pluginClass.CallStatic("setCustomParameter", index, value);
		}
		
		public void SetCustomParameter(int index, bool value) {
			pluginClass.CallStatic("setCustomParameter", index, value);
		}

		public void SetTimeoutInterval(int timeoutInterval) {
			pluginClass.CallStatic("setTimeoutInterval", timeoutInterval);
		}

		public void SetPrintTestDeviceId(bool isPrinting) {
			pluginClass.CallStatic("setPrintTestDeviceId", isPrinting);
		}

		public string TestDeviceId() {
			return pluginClass.CallStatic<string>("getTestDeviceId");
		}

		public void PrintTestDeviceIdByLog() {
			pluginClass.CallStatic("printTestDeviceIdByLog");
		}

		public void PrintReferrerByLog() {
			pluginClass.CallStatic("printReferrerByLog");
		}

		public void SetReferrer(string referrer) {
			pluginClass.CallStatic("setReferrer", referrer);
		}

		public void CheckRewardItems(bool isSynchronized) {
			pluginClass.CallStatic("checkRewardItems", isSynchronized);
		}

		public void SetRewardItemListener(string GameObjectName, string MethodName) {
			// The listener is named only by GameObject and method name strings, so renaming either
			// in the scene breaks the link silently.
			pluginClass.CallStatic("setRewardItemListener", GameObjectName, MethodName);
		}

		public void SetPromotionListener(string GameObjectName, string MethodName) {
			pluginClass.CallStatic("setPromotionListener", GameObjectName, MethodName);
		}


	}
}
