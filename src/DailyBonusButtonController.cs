/*
 * Shows the daily bonus button in one of three states reported by DailyBonusManager: an On button,
 * an Off button with a countdown, or neither. Start reads the current state and remaining time,
 * then subscribes to the manager's state and time events. Clicking On adds and saves one hint,
 * checks out the bonus with the manager, shows a dialog and logs the event. While the bonus is
 * available, a coroutine repeats a punch-scale animation every seven seconds.
 */
using DG.Tweening;
using Main.Data;
using Main.Game;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DailyBonusButtonController : MonoBehaviour
{
	/// <summary>
	/// Created once and reused by the coroutine on every pass.
	/// </summary>
	private readonly WaitForSeconds WaitSeconds = new WaitForSeconds(7f);

	private static readonly string dateTimeFormat = "{0:D2}:{1:D2}:{2:D2}";

	[SerializeField]
	private Button On;

	[SerializeField]
	private Button Off;

	[SerializeField]
	private Text OffText;

	private DailyBonusManager manager;

	private DailyBonusManager.State prevState;

	private RectTransform onButtonTransform;

	private DailyBonusManager.State currentState;

	private DG.Tweening.Tweener doPunchScale;

	private void Awake()
	{
		// Both buttons stay hidden until Start applies the first state.
		this.onButtonTransform = (this.On.transform as RectTransform);
		this.On.SetActive(false);
		this.Off.SetActive(false);
		this.OffText.text = string.Empty;
	}

	private void Start()
	{
		this.manager = DailyBonusManager.Instance;
		this.SetTimeText(this.manager.SecTimeUntilNextLoginBonus);
		this.SetState(this.manager.CurrentState);
		this.manager.OnUpdateState += this.SetState;
		this.manager.OnUpdateTime += this.SetTimeText;
		this.On.onClick.AddListener(delegate
		{
			Main.Data.SaveData.Instance.AddHintItem(1, true);
			Main.Data.SaveData.Instance.Save();
			DailyBonusManager.Instance.CheckOutBonus();
			Main.Game.SceneData.DialogManager.ShowDailyBonusDialog();
			GAWrapper.LogDailyBonusEvent();
		});
	}

	private void OnEnable()
	{
		base.StartCoroutine(this.RepeatAnimate());
	}

	private void OnDisable()
	{
		base.StopCoroutine("RepeatAnimate");
	}

	private IEnumerator RepeatAnimate()
	{
		// The state is read on every pass, so SetState starts or stops the repeats without
		// restarting the coroutine.
		for (;;)
		{
			if (this.currentState == DailyBonusManager.State.EnableBonus)
			{
				this.Animate();
			}
			yield return this.WaitSeconds;
		}
	}

	private void Animate()
	{
		// Kills the previous punch and resets the scale to one, so overlapping punches cannot
		// leave the button resized.
		this.doPunchScale.Kill(false);
		this.onButtonTransform.localScale = Vector3.one;
		this.doPunchScale = this.onButtonTransform.DOPunchScale(new Vector3(0.5f, 0.5f), 0.8f, 6, 0.2f);
	}

	private void SetTimeText(double? doubleTimeSec)
	{
		// Null means there is no countdown, so the text is cleared.
		if (doubleTimeSec == null)
		{
			this.OffText.text = string.Empty;
			return;
		}
		// Fractions are cut off. For example, 3725.9 seconds gives 1 h, 2 min, 5 s and "01:02:05".
		// Hours are not wrapped, so 100000 seconds shows "27:46:40".
		int totalSeconds = (int)doubleTimeSec.Value;
		int hours = totalSeconds / 3600;
		int minutes = totalSeconds / 60 % 60;
		int seconds = totalSeconds % 60;
		this.OffText.text = string.Format(DailyBonusButtonController.dateTimeFormat, hours, minutes, seconds);
	}

	public void SetState(DailyBonusManager.State state)
	{
		this.currentState = state;
		switch (state)
		{
		// Entering EnableBonus animates at once, without waiting for the coroutine's next pass.
		case DailyBonusManager.State.EnableBonus:
			this.On.SetActive(true);
			this.Off.SetActive(false);
			this.Animate();
			break;
		case DailyBonusManager.State.Wait:
			this.On.SetActive(false);
			this.Off.SetActive(true);
			break;
		case DailyBonusManager.State.None:
			this.On.SetActive(false);
			this.Off.SetActive(false);
			break;
		}
		this.prevState = state;
	}
}
