/*
 * Keeps a server-synced clock in Unix seconds. A coroutine requests a URL, reads the HTTP Date
 * header, converts it to Unix seconds and stores it; each fixed step then adds Time.fixedDeltaTime
 * so the value keeps running. Any failure waits three seconds and retries until one sync succeeds.
 * Pausing the app stops the coroutine and clears the time, and resuming starts a new sync.
 * OnStateUpdate hears each state change.
 */
using System;
using System.Collections;
using Main.Common;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// サーバ時間管理
/// </summary>
public class ServerTimeManager : MonoBehaviour {
  public enum State
  {
    None,
    /// <summary>
    /// 一度も同期されていない状態
    /// </summary>
    NeverSync,
    /// <summary>
    /// 同期済み
    /// </summary>
    Sync
  }

  private static readonly string HttpNTPServerUrl = "https://time.example/oneline/servertime";
  private readonly WaitForSeconds WaitForRetrySeconds = new WaitForSeconds(3.0f);
  public static ServerTimeManager Instance { get; private set; }

  /// <summary>
  /// Null until the first successful sync, and again while the app is paused.
  /// </summary>
  public Nullable<double> ServerTimeSec { get; private set; }

  private State currentState = State.None;

  private Coroutine syncCoroutine;

  public State CurrentState
  {
    get
    {
      return currentState;
    }
    private set
    {
      currentState = value;
      // Listeners subscribed after Awake miss the initial change to NeverSync.
      if (OnStateUpdate != null)
      {
        OnStateUpdate(currentState);
      }
    }
  }

  public Action<State> OnStateUpdate;

  void Awake() {
    Instance = this;
    CurrentState = State.NeverSync;
  }

  void Start() {
    StartSyncTime();
  }

  void FixedUpdate() {
    if (ServerTimeSec != null) {
      // Adding the fixed step keeps the value moving between syncs; while it is null nothing is
      // added.
      ServerTimeSec += Time.fixedDeltaTime;
    }
  }

  #region 時間同期

  private void StartSyncTime() {
    // An earlier sync still running is stopped first, so one coroutine runs at a time.
    StopSyncTime();
    syncCoroutine = StartCoroutine(SyncServerTimeSec(OnSyncSuccess, OnSyncFail));
  }

  private void StopSyncTime() {
    if (syncCoroutine != null) {
      StopCoroutine(syncCoroutine);
      syncCoroutine = null;
    }
  }

  /// <summary>
  /// サーバからサーバ時間を取得します
  /// </summary>
  /// <param name="onSuccess"></param>
  /// <param name="onFail"></param>
  IEnumerator SyncServerTimeSec(Action<double> onSuccess, Action onFail) {
    while (true) {

      if (Application.internetReachability == NetworkReachability.NotReachable) {
        onFail();
        yield return WaitForRetrySeconds;
        continue;
      }

      string dateHeader = string.Empty;
      using var getTimeRequest = UnityWebRequest.Get(HttpNTPServerUrl);
      yield return getTimeRequest.Send();

      // Only a non-error response with status 200 is used; anything else counts as a failure and
      // is retried.
      if (!getTimeRequest.isError && getTimeRequest.responseCode == 200L) {
        dateHeader = getTimeRequest.GetResponseHeader("DATE");
      }
      else {
        onFail();
        yield return WaitForRetrySeconds;
        continue;
      }

      if (string.IsNullOrEmpty(dateHeader)) {
        onFail();
        yield return WaitForRetrySeconds;
        continue;
      }

      DateTime parseDatetime;
      var parseSuccess = DateTime.TryParse(dateHeader, out parseDatetime);

      if (!parseSuccess) {
        onFail();
        yield return WaitForRetrySeconds;
        continue;
      }

      // ToUnixTimeSec converts the parsed value to UTC before counting seconds since 1970.
      ServerTimeSec = parseDatetime.ToUnixTimeSec();

      onSuccess(ServerTimeSec.Value);

      yield break;
    }
  }

  private void OnSyncSuccess(double timeSec) {
    ServerTimeSec = timeSec;
    CurrentState = State.Sync;
  }

  private void OnSyncFail() {
  }

  void OnApplicationPause(bool pause)
  {
    if (pause)
    {
      StopSyncTime();
      // CurrentState is left unchanged, so it can read Sync while ServerTimeSec is null.
      ServerTimeSec = default(Nullable<double>);
    }
    else
    {
      StartSyncTime();
    }
  }

  #endregion
}
