/*
 * Wraps the WebViewInterface bridge in callback-style methods. Each public request method stores
 * the caller's callback in one shared field, then starts the matching bridge operation, passing
 * response or responsestr as the bridge's completion handler. When the bridge finishes, that
 * handler forwards the result to whichever callback was stored last. Start must run before any
 * request, since it publishes the static Instance and resolves the bridge. OnButtonClick makes the
 * same bridge calls with fixed arguments and stores no new callback, so its results go to the last
 * callback a request method stored.
 */
using UnityEngine;

public class WebCall : MonoBehaviour {
		public delegate void Callback(string strResult);
		/// <summary>
		/// This single slot is shared by all requests. Starting a second request before the first
		/// completes replaces it, so both completions reach the newer callback.
		/// </summary>
		private Callback mCallback;
		private static WebCall mInstance = null;
		public WebViewInterface _WVinterfaceInstance;

		/// <summary>
		/// Stays null until Start runs.
		/// </summary>
		public static WebCall Instance {
				get {
						return mInstance;
				}
		}

		/// <summary>
		/// Registers itself as the instance; takes WebViewInterface._Instance as the bridge when none
		/// was assigned in the Inspector.
		/// </summary>
		void Start() {
				mInstance = this;
				if (_WVinterfaceInstance == null) {
						_WVinterfaceInstance = WebViewInterface._Instance;
				}
		}

		/// <summary>
		/// The bridge reports a string for this check, so responsestr relays its text. Most other
		/// requests use response, which only reports "TRUE".
		/// </summary>
		public void CheckInternet(Callback callBack) {
				Debug.LogError("==CheckInternet==");
				mCallback = callBack;
			_WVinterfaceInstance.CheckInternet(responsestr);
		}
		/// <summary>
		/// This method, Login, ReferralData and GameTerminate only replace the stored callback and
		/// call no bridge method. Nothing later invokes that callback unless another request
		/// completes.
		/// </summary>
		public void vasLogin(string pUserName,string pMobNo, string pGameID, Callback callBack) {
				mCallback = callBack;
		}
		public void Login(string name, string referralid, Callback callBack)
		{
				mCallback = callBack;
	  }
		public void ReferralData(string name,Callback callBack)
		{
				mCallback = callBack;
		}
		public void GetPoints(Callback callBack)
		{
				mCallback = callBack;
				_WVinterfaceInstance.Get_Points(response);
		}
		public void YesterdaysResult(Callback callBack)
		{
				mCallback = callBack;
				_WVinterfaceInstance.myYesterdayStatus(response);
	  }
		public void GetTodayLeaderBoard(Callback callBack)
		{
				mCallback = callBack;
				_WVinterfaceInstance.Get_LeaderBoard(response);
		}
		public void GetYesterdayLeaderBoard(Callback callBack)
		{
				mCallback = callBack;
				_WVinterfaceInstance.Get_PrevLeaderBoard(response);
		}
		public void UpdatePoints(int pts,Callback callBack)
		{
				mCallback = callBack;
				_WVinterfaceInstance.Update_Points(pts,response);
		}
		public void TransferCash(string mobileNo,string cashVal,Callback callBack)
		{
				mCallback = callBack;
				_WVinterfaceInstance.PayTm_Recharge(mobileNo, cashVal, response);
		}
		public void TransferHistory(Callback callBack) 
		{
				mCallback = callBack;
				_WVinterfaceInstance.Get_payTMHistory(response);
		}
	 
		public void GameInitialize(Callback callBack) {
				mCallback = callBack ;
				_WVinterfaceInstance.GameInitialize(response);
		}
		public void GameTerminate(Callback callBack) {
				mCallback = callBack;
		}
		public void Notification(Callback callBack) {
				mCallback = callBack;
				_WVinterfaceInstance.Notification(response);
		}
		public void Contest(Callback callBack) {
				mCallback = callBack ; 
				_WVinterfaceInstance.HourlyContest(response);
		}
	 
	/// <summary>
	/// Keys are matched exactly and case-sensitively. "login", "gameterminating" and "offerwall"
	/// match but do nothing, and an unknown key is only logged.
	/// </summary>
	public void OnButtonClick(string Key) {
		switch(Key) {
						case "checkinternet":
							_WVinterfaceInstance.CheckInternet(responsestr);
								break;
						case "login":
								
								break;
						case "notification":
								_WVinterfaceInstance.Notification(response);
								break ;
						case "getpoints":
								_WVinterfaceInstance.Get_Points(response);
								break ;
						case "yesterdaysreward":
								_WVinterfaceInstance.myYesterdayStatus(response);
								break ;
						case "gameinitiating":
								_WVinterfaceInstance.GameInitialize(response);
								break ;
						case "gameterminating":

								break;
						case "updatepoints":
								_WVinterfaceInstance.Update_Points(20, response);
								break ;
						case "leaderboard":
								_WVinterfaceInstance.Get_LeaderBoard(response);
								break ;
						case "yesterdayswinners":
								_WVinterfaceInstance.Get_PrevLeaderBoard(response);
								break ;
						case "transferhistory":
								_WVinterfaceInstance.Get_payTMHistory(response);
								break;
						case "paytmtransfer":
								_WVinterfaceInstance.PayTm_Recharge("5550100000", "10", response);
								break;
						case "feedback":
								_WVinterfaceInstance.Update_Feedback("tester@mail.example", "Testing os working...!", response);
								break;
						case "hourlycontest":
								_WVinterfaceInstance.HourlyContest(response);
								break;
						case "offerwall":
								
								break;
						default: Debug.Log(Key +"not found" );
								break;
						}
	}

		/// <summary>
		/// Completion handler for bridge calls that return text: it logs the text and passes it
		/// unchanged to the stored callback, if one is set.
		/// </summary>
		void responsestr(string pstr) {
				Debug.Log(pstr);
				if (mCallback != null)
						mCallback.Invoke(pstr);
		}
		/// <summary>
		/// Completion handler for bridge calls that return no data: it reports the fixed string
		/// "TRUE" to the stored callback, so callers cannot tell results apart by content.
		/// </summary>
		void response() {
				if (mCallback != null)
						mCallback.Invoke("TRUE");
				Debug.Log("Response recieved");
		}
}
