/*
 * Checks through DeepLinkClass whether a wallet app is installed, creating the DeepLinkObj prefab
 * once beforehand. If the app is missing, openWallPopup shows a download popup, while
 * openWallPopup2 clears stored push-notification keys and opens the store page directly.
 */
using UnityEngine;

public class openwalletPopup : MonoBehaviour
{
		public GameObject walletPp;
		private DeepLinkClass _DeepLinkClass;
		private GameObject pObj;
		public GameObject DeepLinkObj ;
		public GameObject walletNotificationPopUp;

		void Start() {
		}

		public void openWallPopup() {
				// The prefab is instantiated before DeepLinkClass.instance is read, and only while
				// pObj is null, so repeated clicks reuse one copy.
				if (pObj == null) {
						pObj=	Instantiate(DeepLinkObj);
						pObj.name = "DeepLinkObj";
				}
				if (_DeepLinkClass == null) {
							_DeepLinkClass = DeepLinkClass.instance;
				}
				if (_DeepLinkClass.IsAppInstalled ("com.mivivel.wallet")) {
				} else {
						walletPp.SetActive (true);
				}

		
		}

		public void openWallPopup2() {
				walletNotificationPopUp.SetActive(false);
				// Removes the stored push notification keys along with hiding the popup.
				PlayerPrefs.DeleteKey("PushKey");
				PlayerPrefs.DeleteKey("PushOneTitle");
				PlayerPrefs.DeleteKey("PushOneText");
				PlayerPrefs.DeleteKey("button_text");
				if (pObj == null) {
						pObj=	Instantiate(DeepLinkObj);
						pObj.name = "DeepLinkObj";
				}
				if (_DeepLinkClass == null) {
						_DeepLinkClass = DeepLinkClass.instance;
				}
				if (_DeepLinkClass.IsAppInstalled ("com.mivivel.wallet")) {
						
				}else {
						 Application.OpenURL("https://play.google.com/store/apps/details?id=com.mivivel.wallet");

				}

				
		}

		public void CloseWalletDownload() {
				walletPp.SetActive(false);
		}

		public void OpenWalletInStore() {
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.mivivel.wallet");
						walletPp.SetActive(false);
	
		}
		
}
