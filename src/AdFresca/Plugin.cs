/*
 * Facade over AndroidPlugin that adds default-argument overloads and, for some calls, a platform
 * check that turns them into no-ops off Android. Not every method is guarded: Init, Load, Show,
 * IsVisible, CloseDefaultView, SetNumberOfInAppPurchases, SetCustomParameter, IncrCustomParameter,
 * SetTimeoutInterval, SetPrintTestDeviceId and CheckRewardItems forward unconditionally. Any
 * forwarding call touches AndroidPlugin.Instance, which creates the Java class handle on first
 * use. The instance keeps no state of its own.
 */
using UnityEngine;

namespace AdFresca {
 
	public class Plugin {
		private static Plugin _instance;

		public Plugin() {
		}
		/// <summary>
		/// Same lazy shared-instance pattern as AndroidPlugin; creating it does nothing beyond
		/// allocation.
		/// </summary>
		public static Plugin Instance {
			get {
				if (_instance == null) {
					_instance = new Plugin();
				}
				return _instance;
			}
		}

		public void Init(string apiKey) {
            // Forwards on every platform, so the AndroidPlugin instance and its Java class handle
            // are created here even off Android.
            AndroidPlugin.Instance.Init(apiKey);
		}

        /// <summary>
        /// The parameter name aside, the value goes to SetNativeData on the Java side, not to the
        /// sender-id setter.
        /// </summary>
        public void SetNativeData(string gcmSenderId) {
            if (Application.platform == RuntimePlatform.Android) {
                AndroidPlugin.Instance.SetNativeData(gcmSenderId);
			}
		}

		public void SetGCMSenderId(string gcmSenderId) {
			if(Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.Instance.SetGCMSenderId(gcmSenderId);
			}
		}

		public void SetGCMPushRegistrationIdentifier(string pushRegistrationId) {
			if(Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.Instance.SetGCMPushRegistrationIdentifier(pushRegistrationId);
			}
		}

		public void StartSession() {
			if(Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.Instance.StartSession();
			}
		}

		public void Load() {
			// Parameterless form loads event index 1.
			Load(1);
		}

		public void Load(int eventIndex) {
			AndroidPlugin.Instance.Load(eventIndex);
		}

		public void Show() {
			AndroidPlugin.Instance.Show();
		}

		public bool IsVisible() {
			return AndroidPlugin.Instance.IsVisible();
		}

		public void CloseDefaultViewWhenVisible() {
			if(Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.Instance.CloseDefaultViewWhenVisible();
			}
		}

		public void CloseDefaultView() {
			AndroidPlugin.Instance.CloseDefaultView();
		}


		public void SetNumberOfInAppPurchases(int numberOfInAppPurchases) {
			AndroidPlugin.Instance.SetNumberOfInAppPurchases(numberOfInAppPurchases);
		}

		public void SetCustomParameter(string key, long value) {
			AndroidPlugin.Instance.SetCustomParameter(key, value);
		}

		public void SetCustomParameter(string key, bool value) {
			AndroidPlugin.Instance.SetCustomParameter(key, value);
		}
		
		
		public void IncrCustomParameter(string key, long amount) {
			AndroidPlugin.Instance.IncrCustomParameter(key, amount);
		}
		
		public void IncrCustomParameter(string key) {
			// Increments by one; the int literal widens to long, so IncrCustomParameter("k")
			// matches IncrCustomParameter("k", 1).
			IncrCustomParameter(key, 1);
		}
		
		public void SetCustomParameter(int index, long value) {
			AndroidPlugin.Instance.SetCustomParameter(index, value);
		}

		public void SetCustomParameter(int index, bool value) {
			AndroidPlugin.Instance.SetCustomParameter(index, value);
		}

		public void SetTimeoutInterval(int timeoutInterval) {
			AndroidPlugin.Instance.SetTimeoutInterval(timeoutInterval);
		}

		public void SetPrintTestDeviceId(bool isPrinting) {
			AndroidPlugin.Instance.SetPrintTestDeviceId(isPrinting);
		}

		public string TestDeviceId() {
            if (Application.platform == RuntimePlatform.Android)
            {
                return AndroidPlugin.Instance.TestDeviceId();
            }
            // Off Android this returns null instead of an id, so callers must handle null.
            return null;
		}

		public void PrintTestDeviceIdByLog() {
			if(Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.Instance.PrintTestDeviceIdByLog();
			}
		}

		public void PrintReferrerByLog() {
			if(Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.Instance.PrintReferrerByLog();
			}
		}

		public void SetReferrer(string referrer) {
			if(Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.Instance.SetReferrer(referrer);
			}
		}

		public void CheckRewardItems() {
			// Defaults to the unsynchronized check by passing false.
			CheckRewardItems(false);
		}

		public void CheckRewardItems(bool isSynchronized) {
			 AndroidPlugin.Instance.CheckRewardItems(isSynchronized);
		}


		/// <summary>
		/// The C# name carries an Android prefix but it calls AndroidPlugin.SetRewardItemListener.
		/// </summary>
		public void SetAndroidRewardItemListener(string GameObjectName, string MethodName) {
			if(Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.Instance.SetRewardItemListener(GameObjectName, MethodName);
			}
		}

		public void SetPromotionListener(string GameObjectName, string MethodName) {
			if(Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.Instance.SetPromotionListener(GameObjectName, MethodName);
			}
		}
	}
}
