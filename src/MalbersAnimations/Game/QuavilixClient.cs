/*
 * Wraps the game's network calls in one singleton MonoBehaviour. Each public method builds a form
 * with GetDefaultForm, which puts the credential pair first, and passes it to HandleRequest.
 * HandleRequest starts the WaitForRequest coroutine, which reports back through a RequestDelegate
 * or TimeDelegate callback. WaitForRequest fails a request when it runs past its own timeout, or
 * when a Register load has run past the loading limit, and it gunzips bodies the server marks as
 * gzip. Register runs the longest chain: login, then an optional game data download, then a batch
 * of level files cached, moved to the active folder, then saved and applied. The flags
 * isLoadingInProgress and isBatchDownloadInProgress are shared across that chain and are cleared
 * on success or failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// Singleton class for all server related calls and actions
public class QuavilixClient : Singleton<QuavilixClient>
{
	// Extensions to version parameter to identify version build at server side
	private const string Postfix = "_vband";

	/// <summary>
	/// GetDefaultForm sends this name and value pair, and the secret pair below it, as the first
	/// two fields of every form it builds.
	/// </summary>
	private const string ApiCredsKeyName = "API_KEY";
	private const string ApiCredsKeyVal = "YOUR_API_KEY";
	private const string ApiCredsSecretName = "API_SECRET";
	private const string ApiCredsSecretVal = "YOUR_API_SECRET";
	private const string ApiCredsCombined = ApiCredsKeyName + "=" + ApiCredsKeyVal + "&" + ApiCredsSecretName + "=" + ApiCredsSecretVal;

	public const string GameBaseURL = "https://cdn.game.example";
	/// <summary>
	/// The three placeholders take prefix, profile name and suffix in that order, so a profile name
	/// "abc" gives a path ending in production-abc-all.json.
	/// </summary>
	private const string GameDataURL = GameBaseURL + "/data/quavilix-wonderland/{0}{1}{2}";
	private const string GameDataPrefix = "production-";
	private const string ServerURL = "https://game-api.example";
	private const string SyncURL = "https://sync-api.example";
	private const string GameDataSuffix = "-all.json";

	/// <summary>
	/// Applies to each request on its own, counted in frame time from the moment its WaitForRequest
	/// coroutine starts.
	/// </summary>
	private const float requestTimeOutInSeconds = 30;
	/// <summary>
	/// Applies to the whole Register chain and is measured by loadingTimer rather than per request.
	/// </summary>
	private const float loadingTimeOutInSeconds = 20;

	/// <summary>
	/// Set before level downloads start and cleared by HandleProfileDownloadFailure, so callbacks
	/// of downloads still running after a failure return without touching their results.
	/// </summary>
	private bool isBatchDownloadInProgress = false;

	/// <summary>
	/// Stays at -1 until Register sets it to 0. Update advances it only while isLoadingInProgress
	/// is true.
	/// </summary>
	private float loadingTimer = -1;
	private bool isLoadingInProgress = false;

	/// <summary>
	/// Same signature as the internal delegate below. DoWaitForRequest adapts one to the other so
	/// outside callers can use the shared coroutine.
	/// </summary>
	public delegate void RequestDelegate (bool isSuccess, string responseJSON);

	private delegate void RequestDelegateInternal (bool isSuccess, string responseJSON);

	/// <summary>
	/// On any failure, the timed event methods call this with false, zeros and false instead of
	/// server values.
	/// </summary>
	public delegate void TimeDelegate (bool isSuccess, double first, double now, bool complete);

	/// <summary>
	/// Static and shared by every request in HandleRequest. Asking for gzip is why GetDecodedText
	/// has to inflate bodies.
	/// </summary>
	private static Dictionary<string, string> header;

	private QuavilixClient ()
	{
		// Each construction replaces the shared dictionary rather than adding to the old one, so
		// the two headers never appear twice.
		header = new Dictionary<string, string> ();
		header.Add ("Accept", "application/json");
		header.Add ("Accept-Encoding", "gzip");
	}

	private void Update ()
	{
		// Runs every frame. WaitForRequest compares the timer advanced here against
		// loadingTimeOutInSeconds to abandon requests made during loading.
		if (isLoadingInProgress) {
			loadingTimer += Time.deltaTime;
		}
	}

	/// <summary>
	/// Logs the device in. When shouldUpdateGameData is set and the parsed response asks for new
	/// data, it continues into DownloadGameData; otherwise it finishes here. Success paths pass
	/// null as the JSON.
	/// </summary>
	public void Register (bool shouldUpdateGameData, GameDataHelper previousGameDataHelper, RequestDelegate onRequestComplete)
	{
		// Resetting the timer and raising the flag starts the overall loading limit, so every
		// pending request fails once about 20 seconds of frame time pass.
		loadingTimer = 0;
		isLoadingInProgress = true;
		WWWForm form = GetDefaultForm ();
		form.AddField ("Device[udid]", UserData.DeviceID);
		form.AddField ("Device[os]", "Android");
		// Added more properties to identify device type and its os version
		string deviceModelOsInfo = "error";
		string versionStr = "error";
		// versionStr receives the OS version and deviceModelOsInfo the app version name. They are
		// sent as Device[version] and Client[version]. If no value comes back, both keep "error".
		using (AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject> ("currentActivity"))
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.telromex.customunityproject.DeviceID")) {
				versionStr = jc.CallStatic<string> ("getOSVersion");
				deviceModelOsInfo = jc.CallStatic<string> ("getAppVersionName", activity);
				Debug.Log ("Android version: " + deviceModelOsInfo);
			}
		}

		// For example, an app version name "2.3" is sent as "2.3_vband".
		form.AddField ("Client[version]", deviceModelOsInfo + Postfix);
		form.AddField ("Device[version]", versionStr);

		HandleRequest (ServerURL + "/api/v1/users/login", form, (bool isSuccess, string responceJSON) => {
			if (isSuccess) {
				RegistrationHelper reg = new RegistrationHelper ();
				reg.ParseRegistration (shouldUpdateGameData, responceJSON);

				if (shouldUpdateGameData) {
					if (reg.ShouldDownloadGameData) {
						DownloadGameData (reg, previousGameDataHelper, onRequestComplete);
					} else {
						// With no new data to fetch, it records the profile check time in UTC
						// using the analytics date format, then reports success.
						UserData.SetValue ("ProfileUpdateDate", DateTime.UtcNow.ToString (AnalyticsManager.DateFormat), false);

						isLoadingInProgress = false;
						if (onRequestComplete != null) {
							onRequestComplete (isSuccess, null);
						}
					}
				} else {
					isLoadingInProgress = false;
					if (onRequestComplete != null) {
						onRequestComplete (true, null);
					}
				}
			} else {
				// A failed login goes through the same failure path as a failed download, so the
				// loading flags are cleared here too.
				HandleProfileDownloadFailure (onRequestComplete);
			}
		});
	}

	public void UpdatePlayerScores ()
	{
		// Sends nothing unless the user ID validates. Coins and gems are always sent as "0"
		// alongside the score JSON.
		AppHelper.ValidateUserID ((bool isValid) => {
			if (isValid) {
				WWWForm form = GetDefaultForm ();
				form.AddField ("User[score]", ScoresDataHelper.Instance.WritePlayerScoresJSON ());
				form.AddField ("User[resources][coins]", "0");
				form.AddField ("User[resources][gems]", "0");

				HandleRequest (ServerURL + "/api/v1/users/" + UserData.GetValueStr ("UserID") + "/update_resources", form, OnScoreRequest);
			}
		});
	}

	private void OnScoreRequest (bool isSuccess, string responseJSON)
	{
		if (isSuccess) {
			// DataModified is cleared only on success, so a failed or timed-out send leaves the
			// scores marked modified.
			ScoresDataHelper.Instance.DataModified = false;
		}
	}

	public void GetFriendsData (bool userIDHasChanged = false)
	{
		WWWForm form = GetDefaultForm ();
		// Both fields are sent as literal values. The result is routed with the caller's flag to
		// HandleGetFriendsResponse.
		form.AddField ("non_players", 500);
		form.AddField ("p", "vb");

		HandleRequest (ServerURL + "/api/v1/users/" + UserData.GetValueStr ("UserID") + "/friends", form,
			(bool success, string json) => {
				HandleGetFriendsResponse (success, json, userIDHasChanged);
			});
	}


	public void GetAwards ()
	{
		string userID = UserData.GetValueStr ("UserID");
		// Nothing is requested without a user ID. Passing a null form makes WWW issue a GET with
		// the query string shown.
		if (!string.IsNullOrEmpty (userID)) {
			HandleRequest (ServerURL + "/external/offer_wall/check_for_award/" + userID + "?v=2&is_consumed=0", null, OnAwardsResponse);
		}
	}

	private void OnAwardsResponse (bool success, string jsonData)
	{
		if (success) {
			AwardResponse response = JsonConvert.DeserializeObject<AwardResponse> (jsonData);
			if (response != null && response.data != null) {
				// Keeps only awards whose consumed text parses to false and whose device matches
				// this device. Any consumed text other than true or false makes bool.Parse throw.
				// WaitForRequest catches that and calls this handler again with failure, which
				// then does nothing.
				AwardData[] awardsToConsume = response.data.Where (ad => { return !string.IsNullOrEmpty (ad.consumed) && 
					(!bool.Parse (ad.consumed)) && ad.device == UserData.DeviceID; }).ToArray ();
				if (awardsToConsume.Length > 0) {
					ConsumeAwards (awardsToConsume);
				}
			} else if (response == null) {
				MALog.ReportError ("no data in OnAwardsResponse", jsonData, LogType.Error);
			}
		}
	}

	private void ConsumeAwards (AwardData[] awardsToConsume)
	{
		WWWForm form = GetDefaultForm ();
		foreach (AwardData awardData in awardsToConsume) {
			// Sends one field per award ID, each with value "1". Awards are applied locally only
			// after the server confirms, so a failed call grants nothing.
			form.AddField (awardData.id, "1");
		}

		HandleRequest (ServerURL + "/external/offer_wall/consume_award/" + UserData.GetValueStr ("UserID"), form, (bool success, string json) => {
			if (success) {
				ConsumeAwardsInternal (awardsToConsume);
			}
		});
	}

	/// <summary>
	/// Sorts each award by its source. The first source string goes through purchase verification,
	/// the second is skipped, and any other source is counted as free gems. It then shows a single
	/// popup with the totals.
	/// </summary>
	private static void ConsumeAwardsInternal (AwardData[] awardsToConsume)
	{
		int gemsAmountToAward = 0;
		int gemThatJustWereBought = 0;
		MonetizationPlugin network = FindObjectOfType<MonetizationPlugin> ();
		foreach (var awardData in awardsToConsume) {
			if (awardData.source == "facebook_payment") {
				// Notify AnalyticsManager about final purchase data
				string purchaseProduct = string.IsNullOrEmpty (awardData.product) ? string.Empty : awardData.product;

				FBVerificationStatus? currentStatus = awardData.status;
				// A null status reads as the default and also fails HasValue, so it falls into the
				// failure branch. Only a completed status with a product name counts the product's
				// gem value.
				if (currentStatus.GetValueOrDefault () == FBVerificationStatus.completed && currentStatus.HasValue && !string.IsNullOrEmpty (purchaseProduct)) {
					Singleton<AnalyticsManager>.Instance.ReportPurchase (purchaseProduct, awardData.id, QuavilixBillingManager.PurchaseStatus.OK);

					// Notify QuavilixBillingManager about final purchase data			
					Singleton<QuavilixBillingManager>.Instance.ConsumeProduct (purchaseProduct, QuavilixBillingManager.PurchaseStatus.OK);
					gemThatJustWereBought += Singleton<QuavilixBillingManager>.Instance.GetGemsValue (purchaseProduct);
				} else {
					// Looks up a display name in the in-game products first, then in the IAP
					// screen products. Otherwise it keeps the raw product ID for the notification.
					string productName = purchaseProduct;

					var inGameProducts = Singleton<QuavilixBillingManager>.Instance.IAPInGameProducts;
					var iapScreenProducts = Singleton<QuavilixBillingManager>.Instance.IAPScreenProducts;

					if (inGameProducts.ContainsKey (purchaseProduct)) {
						productName = inGameProducts [purchaseProduct].Name;
					} else if (iapScreenProducts.ContainsKey (purchaseProduct)) {
						productName = iapScreenProducts [purchaseProduct].Name;
					}

					Singleton<AnalyticsManager>.Instance.ReportPurchaseStage ("purchase_verification_failed", purchaseProduct);
					NativeNotification.Show ("Purchase Failed", "Failed to complete purchase of: " + productName);
				}
			} else if (awardData.source == "fyber") {
				// Do nothing
			} else {
				// Each generic award is added to the running total, tracked with its source and
				// provider ("None" when no MonetizationPlugin is found), and queued as pending
				// gems.
				gemsAmountToAward += awardData.amount;

				Dictionary<string, string> props = new Dictionary<string, string> {
					{"source", awardData.source},
					{"amount", awardData.amount.ToString ()},
					{"provider", network != null?network.ProviderName : "None"}
				};

				Singleton<AnalyticsManager>.Instance.Track ("received_gems", props);
				Singleton<OffersManager>.Instance.AddPendingGems (awardData.amount);
			}
		}

		// For example, one verified purchase worth 100 gems plus a 20 gem offer award gives
		// Show(120, 20, null). The popup is skipped when the total is zero.
		gemThatJustWereBought += gemsAmountToAward;

		if (gemThatJustWereBought > 0) {
			ReceivedGemsController.Show (gemThatJustWereBought, gemsAmountToAward, null);
		}
	}

	public void ResetDevice (RequestDelegate onRequestComplete)
	{
		WWWForm form = GetDefaultForm ();
		// The callback receives the server's response unchanged and may be null.
		HandleRequest (ServerURL + "/api/v1/devices/" + UserData.DeviceID + "/reset", form, (bool isSuccess, string responseJSON) => {
			if (onRequestComplete != null) {
				onRequestComplete (isSuccess, responseJSON);
			}
		});
	}

	private void HandleGetFriendsResponse (bool isSuccess, string responceJSON, bool userIDHasChanged)
	{
		// On success it parses friends, refreshes friends data, analytics and scores, then caches
		// the raw JSON. A failed request or any exception still runs the score update, with null
		// data.
		try {
			if (isSuccess) {
				if (userIDHasChanged) {
					// The one-shot handler is attached before UpdateScoresFromData runs below, and
					// only when the user ID has changed.
					ScoresDataHelper.OnScoresUpdate += HandleOnScoresUpdate;
				}
				FriendsScoresData friendsData = new FriendsScoresData (responceJSON);

				FriendsDataHelper.Instance.ReadNewFriendsData (friendsData);

				// Analytics
				AnalyticsManager.Instance.UpdatePeopleData ();

				ScoresDataHelper.Instance.UpdateScoresFromData (friendsData);


				// Written last, so if any earlier step throws, the previously cached friends JSON
				// stays in place.
				UserData.SetValue ("friends_data", responceJSON, false);
			} else {
				ScoresDataHelper.Instance.UpdateScoresFromData (null);
			}
		} catch (Exception e) {
			Debug.LogException (e);
			ScoresDataHelper.Instance.UpdateScoresFromData (null);
		}
	}

	private void HandleOnScoresUpdate (bool isSuccess)
	{
		// Unsubscribes first so the handler runs once. Then, for players whose last level is 15 or
		// higher, it marks the tutorials of enabled features as shown.
		ScoresDataHelper.OnScoresUpdate -= HandleOnScoresUpdate;
		// We just want the first update
		if (GameManager.Instance.LastLevel >= 15) {
			if (SettingsData.GetDefaultBool ("gem_machine_active", false)) {
				GemMachine.TutorialShown = true;
			}
			if (SettingsData.GetDefaultBool ("daily_bonus_active", false)) {
				DailyBonusManager.Instance.TutorialShown = true;
			}
		}
	}

	public void VerifyReceipt (string sku, string signature, string receipt, RequestDelegate onRequestComplete, Dictionary<string, string> extraPurchaseParams)
	{
		// If the user ID is invalid, no request is made and the callback gets false with an empty
		// string rather than null.
		AppHelper.ValidateUserID ((bool isValid) => {
			if (isValid) {
				// STEP 2: Send receipt and user info to Quavilix server
				string url = ServerURL + "/api/v1/users/" + UserData.GetValueStr ("UserID") + "/purchase";
				WWWForm form = GetDefaultForm ();
				form.AddField ("Device[udid]", UserData.DeviceID);
				form.AddField ("Purchase[item_code]", sku);
				form.AddField ("Purchase[receipt]", receipt);
				form.AddField ("Purchase[version]", 1);
				form.AddField ("Purchase[app]", BundleInfo.BundleID);
				if (extraPurchaseParams != null) {
					foreach (string key in extraPurchaseParams.Keys) {
						// Extra purchase fields are appended after the core fields and before
						// Device[os]. The signature is added only when it is non-empty.
						form.AddField (key, extraPurchaseParams [key]);
					}
				}
				form.AddField ("Device[os]", "Android");

				if (!string.IsNullOrEmpty (signature)) {
					form.AddField ("Purchase[signature]", signature);
				}
				HandleRequest (url, form, (bool isSuccess, string responceJSON) => {
					if (onRequestComplete != null) {
						onRequestComplete (isSuccess, responceJSON);
					}
				});
			} else {
				if (onRequestComplete != null) {
					onRequestComplete (false, string.Empty);
				}
			}
		});
	}

	public void GetPaymentVerificationKey (RequestDelegate onRequestComplete)
	{
		WWWForm form = GetDefaultForm ();
		form.AddField ("User[user_id]", UserData.GetValueStr ("UserID"));
		HandleRequest (ServerURL + "/api/v1/canvas/purchase", form, (bool isSuccess, string json) => {
			if (onRequestComplete != null) {
				onRequestComplete (isSuccess, json);
			}
		});
	}

	/// <summary>
	/// Do not call this directrly! use only from MALog!!!
	/// </summary>
	public void ReportLog (string logString, RequestDelegate onRequestComplete)
	{
		WWWForm form = GetDefaultForm ();
		form.AddField ("Device[udid]", UserData.DeviceID);
		form.AddField ("Error", logString);
		// Uses the same Postfix as Register's Client[version], so logs and logins carry matching
		// version strings.
		form.AddField ("ClientVersion", AnalyticsManager.Instance.ClientVer () + Postfix);

		HandleRequest (ServerURL + "/api/v1/devices/client_error", form, (bool isSuccess, string responseJSON) => {
			if (onRequestComplete != null) {
				onRequestComplete (isSuccess, responseJSON);
			}
		});
	}

	public void UpdateFBToken (string token, RequestDelegate onRequestComplete)
	{
		// With no stored user ID nothing is sent and the callback is never called.
		if (UserData.GetValueStr ("UserID", string.Empty).Length > 0) {
			WWWForm form = GetDefaultForm ();
			form.AddField ("Device[udid]", UserData.DeviceID);
			form.AddField ("User[fb_token]", token);
			form.AddField ("p", "vb");

			HandleRequest (ServerURL + "/api/v1/users/" + UserData.GetValueStr ("UserID") + "/update_fb_data", form, (bool isSuccess, string responceJSON) => {
				if (onRequestComplete != null) {
					onRequestComplete (isSuccess, responceJSON);
				}
			});
		}
	}

	private void HandleRequest (string url, WWWForm form, RequestDelegateInternal onRequestCompleteInternal)
	{
		// A form makes this a POST of its encoded data; a null form makes it a GET. Every request
		// shares the static header dictionary.
		var www = new WWW (url, form != null ? form.data : null, header);
		StartCoroutine (WaitForRequest (www, onRequestCompleteInternal));
	}

	private WWWForm GetDefaultForm ()
	{
		// Callers add their own fields after these two, so the credentials always lead the body.
		WWWForm form = new WWWForm ();
		// Add default required params
		form.AddField (ApiCredsKeyName, ApiCredsKeyVal);
		form.AddField (ApiCredsSecretName, ApiCredsSecretVal);
		return form;
	}

	private void DownloadGameData (RegistrationHelper regHelper, GameDataHelper previousGameDataHelper, RequestDelegate onRequestComplete)
	{
		// The query parameter carries the current timestamp, so the URL differs on each call.
		var gameDataDownload = new WWW (string.Format (GameDataURL, GameDataPrefix, regHelper.NewProfileName, GameDataSuffix) + "?p=" + GetUnixTimestamp ());
		Debug.Log ("downloading from: " + gameDataDownload.url);

		StartCoroutine (WaitForRequest (gameDataDownload, (bool isSuccessGameData, string responceGameDataJSON) => {
			try {
				// Success is judged by the request's error field, not the callback flag. Any
				// exception while handling the data is reported and treated as a failed profile
				// download.
				if (string.IsNullOrEmpty (gameDataDownload.error)) {
					HandleGameDataLoaded (regHelper, previousGameDataHelper, onRequestComplete, responceGameDataJSON);
				} else {
					Debug.Log ("DownloadGameData ERROR in responce: " + gameDataDownload.error);
					HandleProfileDownloadFailure (onRequestComplete);
				}
			} catch (Exception e) {
				MALog.ReportError ("DownloadGameData FAIL:" + e.Message, e.StackTrace, LogType.Error);
				Debug.Log ("I caught this error!: " + e.Message + " " + e.StackTrace);
				HandleProfileDownloadFailure (onRequestComplete);
			}
		}));
	}

	private void HandleGameDataLoaded (RegistrationHelper regHelper, GameDataHelper previousGameDataHelper, RequestDelegate onRequestComplete, string responceGameDataJSON)
	{
		// Parsing comes first, and a parse failure stops before any file is touched. The listed
		// level files are then downloaded in parallel into the cache folder and moved to the
		// active folder only after all of them are saved.
		bool parseSuccess = regHelper.ParseGameData (previousGameDataHelper, responceGameDataJSON);

		if (!parseSuccess) {
			HandleProfileDownloadFailure (onRequestComplete);
			return;
		}
		if (regHelper.DownloadList.Count > 0) {
			// Prepare directory
			Directory.CreateDirectory (LevelOperator.LevelCacheDirectory);

			// Shared by every download closure below. Coroutine callbacks run on the main thread,
			// so the count is not raced. With three files, whichever completes third triggers the
			// move.
			int downloadCount = 0;
			isBatchDownloadInProgress = true;

			foreach (LevelFileData fileData in regHelper.DownloadList) {
				var levelDownload = new WWW (GameBaseURL + fileData.URL);
				// Computed inside the loop body, so each closure writes to its own file.
				string saveFileName = LevelOperator.LevelCacheDirectory + fileData.FileName;
				StartCoroutine (WaitForRequest (levelDownload, (bool isSuccessLevelDownload, string responceLevelDownloadJSON) => {

					//cancel the operation and do not try to read from the levelDownload since it is no longer in the same scene and will result in an NPE 
					if (!isBatchDownloadInProgress) {
						Debug.Log ("download canceled from: " + levelDownload.url);
						return;
					}

					if (!isSuccessLevelDownload) {
						HandleProfileDownloadFailure (onRequestComplete);
						return;
					}

					// Saves the response as text. GetDecodedText is not applied here.
					File.WriteAllText (saveFileName, levelDownload.text);

					downloadCount++;
					if (downloadCount == regHelper.DownloadList.Count) {
						// Copy downloaded files to active directory
						Directory.CreateDirectory (LevelOperator.ActiveLevelDirectory);
						// Each file is copied with overwrite, then removed from the cache, then
						// checked in the active folder. A missing file ends the chain with failure
						// before anything is saved or applied.
						foreach (LevelFileData data in regHelper.DownloadList) {
							File.Copy (LevelOperator.LevelCacheDirectory + data.FileName,
								LevelOperator.ActiveLevelDirectory + data.FileName, true);
							File.Delete (LevelOperator.LevelCacheDirectory + data.FileName);
							if (!File.Exists (LevelOperator.ActiveLevelDirectory + data.FileName)) {
								Debug.Log ("DownloadGameData ERROR moving file from: " + LevelOperator.LevelCacheDirectory + data.FileName + " to: " + LevelOperator.ActiveLevelDirectory + data.FileName);
								HandleProfileDownloadFailure (onRequestComplete);
								return;
							}
						}
						// Reached once, after every listed file has been moved.
						HandleProfileDownloadSuccess (regHelper, responceGameDataJSON, onRequestComplete);
					}
				}));
			}
		} else {
			// No data to download
			HandleProfileDownloadSuccess (regHelper, responceGameDataJSON, onRequestComplete);
		}
	}

	private void HandleProfileDownloadFailure (RequestDelegate onRequestComplete)
	{
		Debug.LogError ("Profile download failed");
		// Clearing both flags stops the loading timeout from affecting later requests and makes
		// still-running level downloads return early. The caller gets false and null.
		isLoadingInProgress = false;

		isBatchDownloadInProgress = false;

		if (onRequestComplete != null) {
			onRequestComplete (false, null);
		}
	}

	private void HandleProfileDownloadSuccess (RegistrationHelper regHelper, string newGameDataJSON, RequestDelegate onRequestComplete)
	{
		// Save new game data file
		File.WriteAllText (GameDataHelper.DownloadedGameDataFilePath, newGameDataJSON);

		// Update game configurations
		regHelper.GameData.ApplyGameData (true);

		// Cleared only after the new data file is written and applied.
		isLoadingInProgress = false;

		if (onRequestComplete != null) {
			onRequestComplete (true, null);
		}
	}

	public void DoWaitForRequest (WWW www, RequestDelegate onRequestComplete)
	{
		// Lets outside code wait on a WWW it created itself. onRequestComplete is invoked without
		// a null check, so it must not be null.
		StartCoroutine (WaitForRequest (www, (bool success, string text) => {
			onRequestComplete (success, text);
		}));
	}

	private IEnumerator WaitForRequest (WWW www, RequestDelegateInternal onRequestCompleteInternal)
	{
		// Polls once per frame. A null request fails at once; otherwise the request fails after 30
		// seconds of frame time or when the loading limit is passed. A finished request succeeds
		// only when error is empty, and its body is decoded in both cases.
		if (www == null) {
			if (onRequestCompleteInternal != null) {
				onRequestCompleteInternal (false, null);
			}
			yield break;
		}

		float requestTime = 0;
		while (!www.isDone) {
			if (requestTime >= requestTimeOutInSeconds) {
				if (onRequestCompleteInternal != null) {
					onRequestCompleteInternal (false, null);
				}
				yield break;
			}

			// This check applies to any request made while loading is in progress, not only
			// Register's. For example, level downloads started 15 seconds into loading fail about
			// 5 seconds later, well before their own 30-second limit.
			if (isLoadingInProgress && loadingTimer > loadingTimeOutInSeconds) {
				if (onRequestCompleteInternal != null) {
					onRequestCompleteInternal (false, null);
				}
				yield break;
			}

			requestTime += Time.deltaTime;
			yield return null;
		}

		// The catch also covers the callback itself, so a callback that throws is called a second
		// time with false and null.
		try {
			if (string.IsNullOrEmpty (www.error)) {
				if (onRequestCompleteInternal != null) {
					onRequestCompleteInternal (true, GetDecodedText (www));
				}
			} else {
				if (onRequestCompleteInternal != null) {
					onRequestCompleteInternal (false, GetDecodedText (www));
				}
			}
		} catch (Exception e) {
			MALog.ReportError ("WaitForRequest " + e.ToString (), e.StackTrace, LogType.Error);
			if (onRequestCompleteInternal != null) {
				onRequestCompleteInternal (false, null);
			}
		}
	}

	/// Get decoded text from WWW response
	public static string GetDecodedText (WWW www)
	{
		// The body is inflated from the raw bytes only when the encoding header is present and
		// equals gzip in any case. If the header is absent or decompression throws, the plain text
		// is returned.
		if (www.responseHeaders.ContainsKey ("CONTENT-ENCODING") && www.responseHeaders ["CONTENT-ENCODING"].ToLower ().Equals ("gzip")) {
			try {
				GZipInputStream gzipStream = new GZipInputStream (new MemoryStream (www.bytes));
				using (StreamReader rd = new StreamReader (gzipStream)) {
					return rd.ReadToEnd ();
				}
			} catch (Exception e) {
				Debug.LogWarning ("Exception when parsing response of: " + www.url + ", Error: " + e.ToString ());
			}
		}

		return www.text;
	}

	private string GetUnixTimestamp ()
	{
		// Gives seconds since the epoch, with fractions, as text. In this class it only serves as
		// the query value that makes the game data URL unique.
		System.DateTime date = System.DateTime.Now;
		System.DateTime epoch = new System.DateTime (1970, 1, 1).ToLocalTime ();
		double t = (date - epoch).TotalSeconds;
		return t.ToString ();
	}

	/// boilerplate code for getting server time
	public void GetServerTime (string eventName, TimeDelegate onComplete, bool useDeviceID = false)
	{
		// Posts the event name to the timed event endpoint. A response code of 200 supplies first,
		// now and complete; any other code gives false with zeros. Without a user ID nothing is
		// sent and onComplete is never called.
		const string baseUrl = ServerURL + "/api/v1/users/{0}/timed_event";

		string userId = UserData.GetValueStr ("UserID");

		if (!string.IsNullOrEmpty (userId)) {
			var url = string.Format (baseUrl, userId);
			WWWForm form = GetDefaultForm ();
			form.AddField ("Event", eventName);
			if (useDeviceID) {
				form.AddField ("Device[udid]", UserData.DeviceID);
			}
			HandleRequest (url, form, (bool isSuccess, string responseJSON) => {
				if (isSuccess) {
					ServerTimeResponse response = JsonConvert.DeserializeObject<ServerTimeResponse> (responseJSON);
					bool success = false;
					double first = 0;
					double now = 0;
					bool complete = false;
					if (response.code == 200) {
						success = true;

						first = response.data.first;
						now = response.data.now;
						complete = response.data.complete;
					}

					if (onComplete != null) {
						onComplete (success, first, now, complete);
					}
				} else {
					if (onComplete != null) {
						onComplete (false, 0, 0, false);
					}
				}
			});
		}
	}

	public void CompleteTimedEvent (string eventName, TimeDelegate onComplete, bool useDeviceID = false)
	{
		const string baseUrl = ServerURL + "/api/v1/users/{0}/timed_event";

		string userId = UserData.GetValueStr ("UserID");
		if (!string.IsNullOrEmpty (userId)) {
			var url = string.Format (baseUrl, userId);
			WWWForm form = GetDefaultForm ();
			form.AddField ("Event", eventName);
			// Same endpoint and response handling as GetServerTime, with Complete=true added.
			form.AddField ("Complete", "true");
			if (useDeviceID) {
				form.AddField ("Device[udid]", UserData.DeviceID);
			}
			HandleRequest (url, form, (bool isSuccess, string responseJSON) => {
				if (isSuccess) {
					ServerTimeResponse response = JsonConvert.DeserializeObject<ServerTimeResponse> (responseJSON);
					bool success = false;
					double first = 0;
					double now = 0;
					bool complete = false;
					if (response.code == 200) {
						success = true;

						first = response.data.first;
						now = response.data.now;
						complete = response.data.complete;
					}

					if (onComplete != null) {
						onComplete (success, first, now, complete);
					}
				} else {
					if (onComplete != null) {
						onComplete (false, 0, 0, false);
					}
				}
			});
		}
	}

	/// <summary>
	/// Resets the timed event.
	/// </summary>
	public void ResetTimedEvent (string eventName, TimeDelegate onComplete, bool doCompleteTimedEvent = false, bool useDeviceID = false)
	{
		const string baseUrl = ServerURL + "/api/v1/users/{0}/timed_event";

		string userId = UserData.GetValueStr ("UserID");
		if (!string.IsNullOrEmpty (userId)) {
			var url = string.Format (baseUrl, userId);
			WWWForm form = GetDefaultForm ();
			form.AddField ("Event", eventName);
			// Reset=true is always sent. Complete=true is added only when doCompleteTimedEvent is
			// set. Otherwise it matches the other timed event calls, including silently skipping
			// when there is no user ID.
			form.AddField ("Reset", "true");
			if (doCompleteTimedEvent) {
				form.AddField ("Complete", "true");
			}
			if (useDeviceID) {
				form.AddField ("Device[udid]", UserData.DeviceID);
			}
			HandleRequest (url, form, (bool isSuccess, string responseJSON) => {
				if (isSuccess) {
					ServerTimeResponse response = JsonConvert.DeserializeObject<ServerTimeResponse> (responseJSON);
					bool success = false;
					double first = 0;
					double now = 0;
					bool complete = false;
					if (response.code == 200) {
						success = true;

						first = response.data.first;
						now = response.data.now;
						complete = response.data.complete;
					}

					if (onComplete != null) {
						onComplete (success, first, now, complete);
					}
				} else {
					if (onComplete != null) {
						onComplete (false, 0, 0, false);
					}
				}
			});
		}
	}

	public void SendUserData (string userDataJson, RequestDelegate onRequestComplete)
	{
		WWWForm form = GetDefaultForm ();
		form.AddField ("Device[udid]", UserData.DeviceID);
		form.AddField ("value", userDataJson);

		// Goes to the sync server rather than the game API. The response is passed through
		// unchanged.
		HandleRequest (SyncURL + "/api/v1/users/" + UserData.GetValueStr ("UserID") + "/set_data", form, (bool s, string j) => {
			OnSendUserDataComplete (s, j, onRequestComplete);
		});
	}

	public void GetUserData (RequestDelegate onRequestComplete)
	{
		WWWForm form = GetDefaultForm ();
		form.AddField ("Device[udid]", UserData.DeviceID);
		HandleRequest (QuavilixClient.SyncURL + "/api/v1/users/" + UserData.GetValueStr ("UserID") + "/get_data", form, (bool s, string j) => {
			OnGetUserDataComplete (s, j, onRequestComplete);
		});
	}

	private void OnSendUserDataComplete (bool isSuccess, string json, RequestDelegate onComplete)
	{
		if (onComplete != null) {
			onComplete (isSuccess, json);
		}
	}

	private void OnGetUserDataComplete (bool isSuccess, string json, RequestDelegate onComplete)
	{
		if (onComplete != null) {
			onComplete (isSuccess, json);
		}
	}

	public string GetServerTime ()
	{
		// Computed from the device's UTC clock with no request. It returns seconds since the epoch
		// as text despite the name.
		System.DateTime date = System.DateTime.UtcNow;
		System.DateTime epoch = new System.DateTime (1970, 1, 1);
		double t = (date - epoch).TotalSeconds;

		return t.ToString ();
	}

	#region Automatically invite users rewarded logic

	public void RegisterRewardedInvite (string senderLanmezaId, string receiverLanmezaId, RequestDelegate onComplete)
	{
		string url = string.Format ("{0}/api/v1/users/invite_user", ServerURL);

		WWWForm form = GetDefaultForm ();
		form.AddField ("Device[udid]", UserData.DeviceID);
		form.AddField ("Invite[receiver]", receiverLanmezaId);
		form.AddField ("Invite[sender]", senderLanmezaId);
		form.AddField ("p", "vb");
		// The gem amount comes from settings and defaults to 10. onComplete is called without a
		// null check.
		form.AddField ("gems", SettingsData.GetDefaultInt ("gems_for_invite", 10));

		HandleRequest (url, form, (bool success, string json) => {
			onComplete (success, json);
		});
	}

	#endregion

	#region App request

	public void AppRequest (
	   string message,
	   string caption,
	   string text,
	   string image,
	   string action,
	   string senderUserId,
	   string lanmezaUserId,
	   string senderName,
	   string lanmezaToken,
	   string[] receiverLanmezaIds,
	   string data,
	   RequestObject requestObject,
	   SocialActionType socialActionType,
	   RequestDelegate onComplete)
	{
		string url = string.Format ("{0}/api/v1/users/send_message", ServerURL);

		WWWForm form = GetDefaultForm ();
		form.AddFieldSafe ("message", message);
		form.AddFieldSafe ("caption", caption);
		form.AddFieldSafe ("txt", text);
		form.AddFieldSafe ("img", image);
		form.AddFieldSafe ("action", action);
		form.AddFieldSafe ("sender", senderUserId);
		form.AddFieldSafe ("p_sender_id", lanmezaUserId);
		form.AddFieldSafe ("senderName", senderName);
		form.AddFieldSafe ("token", lanmezaToken);
		// Receiver IDs are joined with commas, so {"a", "b"} becomes "a,b". Null data is sent as
		// an empty string.
		form.AddFieldSafe ("receivers", string.Join (",", receiverLanmezaIds));
		form.AddFieldSafe ("data", data ?? string.Empty);
		form.AddFieldSafe ("p", "vb");
		form.AddFieldSafe ("obj", requestObject.ToString ());
		form.AddFieldSafe ("type", socialActionType.ToString ());

		HandleRequest (url, form, (bool success, string json) => {
			onComplete (success, json);
		});
	}

	public void GetAppRequests (RequestDelegate onComplete)
	{
		string url = string.Format ("{0}/api/v1/users/get_messages", ServerURL);

		WWWForm form = GetDefaultForm ();
		// The user is identified by a form field rather than the URL path, unlike most calls here.
		form.AddField ("User[id]", UserData.GetValueStr ("UserID"));
		form.AddField ("p", "vb");

		HandleRequest (url, form, (bool success, string json) => {
			onComplete (success, json);
		});
	}

	public void DeleteAppRequest (string requestId, RequestDelegate onComplete)
	{
		string url = string.Format ("{0}/api/v1/users/del_message", ServerURL);

		WWWForm form = GetDefaultForm ();
		form.AddField ("User[id]", UserData.GetValueStr ("UserID"));
		// Sends the request ID as msg_id for the stored user ID.
		form.AddField ("msg_id", requestId);
		form.AddField ("p", "vb");


		HandleRequest (url, form, (bool success, string json) => {
			onComplete (success, json);
		});
	}

	#endregion

	public void GetInviteUrl (string deviceId, int gemsAmount, RequestDelegate onComplete)
	{
		var url = string.Format ("{0}/api/v1/url/short", ServerURL);
		var form = GetDefaultForm ();
		// Uses the deviceId passed in rather than the stored device ID.
		form.AddField ("Device[udid]", deviceId);
		form.AddField ("gems", gemsAmount);

		HandleRequest (url, form, (bool success, string json) => {
			onComplete (success, json);
		});
	}

	public void CheckForCampaignGems (string campaignId, RequestDelegate onComplete)
	{
		// Campaign, device and user IDs go in the path in that order. The form carries only the
		// credentials.
		var url = string.Format ("{0}/api/v1/engage/process/{1}/{2}/{3}",
			ServerURL,
			campaignId,
			UserData.DeviceID,
			UserData.GetValueStr ("UserID")
		);
		var form = GetDefaultForm ();
		HandleRequest (url, form, (bool success, string json) => {
			onComplete (success, json);
		});
	}
}
