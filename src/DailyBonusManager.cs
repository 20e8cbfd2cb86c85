/*
 * Tracks when the daily bonus can next be claimed, timed from a server's HTTP Date header rather
 * than the device clock. The last claim time is saved; on boot or resume a coroutine fetches
 * server time, retrying every 3 s, and OnSyncSuccess turns the time elapsed since that claim into
 * a countdown and a State. FixedUpdate ticks the countdown down and switches to EnableBonus at
 * zero. CheckOutBonus records a claim, falling back to a deferred sync behind a saved flag when
 * server time is unknown, and observers follow OnUpdateTime and OnUpdateState.
 */
using System;
using System.Collections;
using Main.Common;
using UnityEngine;
using UnityEngine.Networking;

public class DailyBonusManager : MonoBehaviour
{
	/// <summary>
	/// None while time is unknown (a failed sync, or a claim waiting for its sync), EnableBonus
	/// when the bonus can be claimed, Wait during the countdown.
	/// </summary>
	public enum State {
		None,
		EnableBonus,
		Wait
	}

	public static DailyBonusManager Instance { get; private set; }

	private static readonly string HttpNTPServerUrl = "https://time.example/servertime";

	private static readonly string SaveKeyLastDailyBonusTime = "1line.dailybonus.lastDailyBonusTime";
	private static readonly string SaveKeyIsSyncing = "1line.dailybonus.isSyncing";

	/// <summary>
	/// 86400 seconds, used when neither a remote nor a saved interval exists.
	/// </summary>
	private static readonly int DefaultIntervalSecTimeToEnableBonus = 24 * 60 * 60;	// one day

	private static readonly string RemoteSettingKeyIntervalTime = "SecTimeToEnableBonus";

	private static readonly string SaveKeyIntervalTime = "1line.dailybonus.SecTimeToEnableBonus";

	private int intervalSecTimeToEnableBonus = DefaultIntervalSecTimeToEnableBonus;

	private State currentState;

	/// <summary>
	/// Last state sent to OnUpdateState; repeats are not resent, but a change made while no
	/// listener is attached is not recorded, so a later listener can still receive that state.
	/// </summary>
	private State lastFrameState;

	public State CurrentState
	{
		get { return currentState; }
		set
		{
			this.currentState = value;
			if (OnUpdateState != null && lastFrameState != currentState)
			{
				OnUpdateState(value);
				lastFrameState = currentState;
			}
		}
	}

	private double? secTimeUntilNextLoginBonus;

	private double? serverTimeSec;

	/// <summary>
	/// Server time of the last claim in Unix seconds, loaded from save; IsFirstBoot treats 0 as
	/// never claimed.
	/// </summary>
	private double persistenceClientTimeSec;

	// Countdownがあることを通知する

	// secTimeUntilNextLoginBonus is null : Countdown off
	public Action<double?> OnUpdateTime;

	// CurrentStateが切り替わることを通知する
	public Action<State> OnUpdateState;

	public double? SecTimeUntilNextLoginBonus
	{
		get { return secTimeUntilNextLoginBonus; }
		// Every set, null included, fires OnUpdateTime, so listeners hear from it on each physics
		// step while the countdown runs.
		set
		{
			secTimeUntilNextLoginBonus = value;
			
			if (OnUpdateTime != null)
			{
				OnUpdateTime(secTimeUntilNextLoginBonus);
			}
		}
	}

	/// <summary>
	/// One cached wait object is reused for every retry.
	/// </summary>
	private readonly WaitForSeconds WaitForRetrySeconds = new WaitForSeconds(3f);

	private Coroutine syncCoroutine;

	private void Awake()
	{
		Instance = this;

		persistenceClientTimeSec =  DataSerializer.GetData<double>(SaveKeyLastDailyBonusTime);

		if (IsFirstBoot())
		{
			// On first boot the bonus is available at once and no sync is started.
			CurrentState = State.EnableBonus;
		}
		else
		{
			StartSyncTime();
		}
	}

	private void Start()
	{
		RemoteSettings.Updated += this.InitOrRemoteSettingsUpdated;
		// Called once directly so the interval is read at start, and again on every remote
		// settings update.
		this.InitOrRemoteSettingsUpdated();
	}

	private void InitOrRemoteSettingsUpdated()
	{
		int remoteIntervalSecTimeToEnableBonus = RemoteSettings.GetInt(RemoteSettingKeyIntervalTime, DefaultIntervalSecTimeToEnableBonus);

		// GetInt returns the default when the key is missing, so the default is saved then; only a
		// delivered 0 skips the save and keeps the last stored interval.
		if (remoteIntervalSecTimeToEnableBonus != 0)    // rollback to DefaultValue when SecTimeToEnableBonus isn't delivered
		{
			DataSerializer.SetData(SaveKeyIntervalTime, remoteIntervalSecTimeToEnableBonus, false);
		}

		// Reads back the stored interval, falling back to 86400 when nothing was saved.
		intervalSecTimeToEnableBonus = DataSerializer.GetData<int>(SaveKeyIntervalTime, DefaultIntervalSecTimeToEnableBonus);
	}

	private void FixedUpdate()
	{
		// for server sync time
		if (serverTimeSec != null)
		{
			serverTimeSec += Time.fixedDeltaTime;
		}
		
		// for countdown
		if (SecTimeUntilNextLoginBonus != null)
		{
			SecTimeUntilNextLoginBonus -= Time.fixedDeltaTime;
            
			// Example: 0.01 s left with a 0.02 s step gives -0.01, so the state becomes
			// EnableBonus and the countdown is set to null, which tells listeners to hide it.
			if (SecTimeUntilNextLoginBonus != null && SecTimeUntilNextLoginBonus <= 0)
			{
				// enable Bonus
				CurrentState = State.EnableBonus;
				SecTimeUntilNextLoginBonus = null;
			}
		}
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			StopSyncTime();
		}
		else
		{
			// FixedUpdate does not run while the app is paused, so both values are stale; clearing
			// them and resyncing rebuilds the countdown from server time.
			SecTimeUntilNextLoginBonus = null;
			serverTimeSec = null;
			StartSyncTime();

			// ボーナスを受け取った直後でサーバから時間などの情報を取って来れていない状態なら、ステートを初期化し周奥するのを待つ
			if(PlayerPrefHelper.GetBool(SaveKeyIsSyncing))
			{
				CurrentState = State.None;
				StartCoroutine(SyncServerTimeSec(SyncAtCheckout, () => {}));
			}
		}
	}

	private void StartSyncTime()
	{
		StopSyncTime();
		syncCoroutine = StartCoroutine(SyncServerTimeSec(OnSyncSuccess, OnSyncFail));
	}

	private void StopSyncTime()
	{
		if (syncCoroutine != null)
		{
			StopCoroutine(syncCoroutine);
		}
	}

	private void OnSyncSuccess(double timeSec)
	{
		this.serverTimeSec = timeSec;
        
		var sleepTime = timeSec - persistenceClientTimeSec;
		// Example: interval 86400, last claim at 1000 and server time 50000 give 49000 elapsed and
		// 37400 left, so Wait; a server time of 90000 gives -2400, so EnableBonus, and FixedUpdate
		// clears the negative countdown on its next step.
		SecTimeUntilNextLoginBonus = intervalSecTimeToEnableBonus - sleepTime;

		if (SecTimeUntilNextLoginBonus != null && SecTimeUntilNextLoginBonus > 0)
		{
			CurrentState = State.Wait;
		}
		else
		{
			CurrentState = State.EnableBonus;
		}
	}

	private void OnSyncFail()
	{
		// 起動した直後で同期が失敗した場合はstateを更新しない
		if (IsFirstBoot())
		{
			return;
		}
        
		CurrentState = State.None;
	}

    private IEnumerator SyncServerTimeSec(Action<double> onSuccess, Action onFail)
    {
        // check state
        while (true)
        {
            // connect check
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Offline attempts call onFail and retry after 3 s without sending a request; the
                // loop ends only on success.
                onFail();
                yield return WaitForRetrySeconds;
                continue;
            }

            // http.get
            string dateHeader = string.Empty;
            Exception exception = null;
            using var www = UnityWebRequest.Get(HttpNTPServerUrl);

            yield return www.Send();

            if (!www.isError && www.responseCode == 200)
            {
                // Only the Date header is used; the response body is ignored.
                dateHeader = www.GetResponseHeader("DATE");
            }
            else
            {
                onFail();
                yield return WaitForRetrySeconds;
                continue;
            }

            // http date header check

            if (string.IsNullOrEmpty(dateHeader))
            {
                onFail();
                yield return WaitForRetrySeconds;
                continue;
            }

            DateTime parseDatetime;
            // An unparseable header counts as a failure and is retried like a network error.
            var parseSuccess = DateTime.TryParse(dateHeader, out parseDatetime);

            if (!parseSuccess)
            {
                onFail();
                yield return WaitForRetrySeconds;
                continue;
            }

            // serverTimeSec is set here, before the callback, so both OnSyncSuccess and
            // SyncAtCheckout find it already filled.
            serverTimeSec = parseDatetime.ToUnixTimeSec();
            onSuccess(serverTimeSec.Value);
            yield break;
        }
    }

	// 獲得できるタイミングで呼ぶ
	public void CheckOutBonus()
	{
		if (serverTimeSec != null)
		{
			// サーバから時刻を取れている場合、その時刻と内部パーシステンス値との配座でカウントダウンの起動可否を決める
			PersistenceCheckoutTimeSec((double)serverTimeSec);
			// The countdown restarts at the full interval, 86400 s by default.
			SecTimeUntilNextLoginBonus = intervalSecTimeToEnableBonus;
		}
		else
		{
			// サーバから時刻をが取れない場合、intervalSecTimeToEnableBonus秒後に取れる時刻をパーシステンス値とする
			PlayerPrefHelper.SetBool(SaveKeyIsSyncing, true);
			// The fail handler is empty, so failed retries leave the state at Wait instead of
			// None.
			StartCoroutine(SyncServerTimeSec(SyncAtCheckout, () => {}));
			SecTimeUntilNextLoginBonus = intervalSecTimeToEnableBonus;
		}
		
		// Both branches end in Wait, even before the deferred sync succeeds.
		CurrentState = State.Wait;
	}

	private void SyncAtCheckout(double timeSec)
	{
		serverTimeSec = timeSec;
		// The saved claim time is the moment this sync succeeds, which can be later than the claim
		// itself.
		PersistenceCheckoutTimeSec((double)serverTimeSec);
		PlayerPrefHelper.SetBool(SaveKeyIsSyncing, false);
		CurrentState = State.Wait;
	}
	
	private void PersistenceCheckoutTimeSec(double timeSec)
	{
		// Saved and kept in memory together, so IsFirstBoot turns false immediately.
		DataSerializer.SetData(SaveKeyLastDailyBonusTime, timeSec, true);
		persistenceClientTimeSec = timeSec;
	}

	private bool IsFirstBoot()
	{
		// An exact zero test: any saved claim time makes this false.
		return persistenceClientTimeSec == 0;
	}
}
