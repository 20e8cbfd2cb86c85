/*
 * Drives the result dialog after a stage clear. It slides in from above the canvas and ignores
 * every button until that slide finishes. The Next button may show an interstitial ad first and
 * then moves to the next stage or to level select. Rectangle ads are shown when the slide ends and
 * hidden on close. Destruction is recorded in a flag so that a late ad callback does nothing.
 */
using System;
using DG.Tweening;
using Main.Game;
using SocialConnector;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogController : MonoBehaviour
{
    public enum Type
    {
        None,
        Ad,
        NoAd,
    }

    [SerializeField] private RectTransform star;

    private Vector3 particlePoint;

    [SerializeField] private Text congrat;
    [SerializeField] private Button[] buttons;

    public event Action OnShowComplete;
    public event Action OnWillHide;

    public RectTransform RectTransform
    {
        get { return transform as RectTransform; }
    }

    /// <summary>
    /// Set when the dialog is destroyed; OnInterstitialNextClose checks it.
    /// </summary>
    private bool IsDestroyed;
    /// <summary>
    /// Set when OnNextClick has already hidden the rectangle ad, so that Hide does not hide it
    /// again.
    /// </summary>
    private bool isHideRectangle;

    public Type DialogType { get; set; }

    private void Awake()
    {
        RectTransform.AddY(CanvasHelper.Size.y);

        // The upper bound of Random.Range is exclusive for ints, so this picks one of text codes
        // 800 to 806.
        congrat.text = TextData.Text(UnityEngine.Random.Range(800, 807));
    }

    /// <summary>
    /// OnWillHide fires before destruction. Destroy takes effect at the end of the frame, so
    /// setting the flag afterwards still happens in time.
    /// </summary>
    public void DestroyWithFlag()
    {
        if (OnWillHide != null)
        {
            OnWillHide();
        }

        Destroy(gameObject);
        IsDestroyed = true;
    }

    public void Interactable(bool value)
    {
        foreach (var btn in this.buttons)
        {
            btn.interactable = value;
        }
    }

    /// <summary>
    /// Stays false until the slide-in finishes; all button handlers wait for it.
    /// </summary>
    private bool showAnimationComplete;

    public void OnShareClick()
    {
        if (!this.showAnimationComplete)
        {
            return;
        }

        // Format values: {0} is the level, {3} is the stage, both one-based; {1} and {2} get null.
        SocialConnector.SocialConnector.Share(string.Format(TextData.Text(2), Main.Game.SceneData.AreaNumber + 1, null,
            null, Main.Game.SceneData.StageNumber + 1));
    }

    public void OnHomeClick()
    {
        if (!this.showAnimationComplete)
        {
            return;
        }

        Main.Game.SceneData.ChangeGameState(Main.Game.SceneData.GameState.Home);
        Hide();
    }

    public void OnShopClick()
    {
        if (!this.showAnimationComplete)
        {
            return;
        }

        Main.Game.SceneData.ChangeGameState(Main.Game.SceneData.GameState.Shop);
    }


    public void OnNextClick()
    {
        if (!this.showAnimationComplete)
        {
            return;
        }

        // No ad is shown when the player owns the remove-ads item or has fewer than 3 clears.
        if (Main.Data.SaveData.Instance.HasRemoveAdsItem)
        {
            NextGame();
            return;
        }

        if (Main.Data.SaveData.Instance.GetClearCount() < 3)
        {
            NextGame();
            return;
        }

        AdSwitcher.HideRectangle();
        this.isHideRectangle = true;

        // Waits 10 frames after hiding the rectangle, then hides this dialog and shows the
        // interstitial. AddTo cancels the wait if the dialog is destroyed first.
        Observable.TimerFrame(10)
            .Subscribe(_ =>
            {
                try
                {
                    this.SetActive(false);
                }
                catch (NullReferenceException e)
                {
                    GAWrapper.LogException(e.StackTrace, false);
                }

                AdSwitcher.ShowInterstitialNext(OnInterstitialNextClose);
            })
            .AddTo(this);
    }

    /// <summary>
    /// The ad result and skip flag are ignored; the game moves on in every case unless the dialog
    /// is already gone.
    /// </summary>
    private void OnInterstitialNextClose(AdConfig adConfig, bool result, bool isSkip)
    {
        if (this.IsDestroyed)
        {
            GAWrapper.LogException("ResultDialogController#OnInterstitialNextClose was called after destroy.", false);
            return;
        }

        NextGame();
    }

    /// <summary>
    /// Moves to the next stage of the current area, or to level select after the last one. Example:
    /// with 10 stages, StageNumber 9 gives 10, which is not below 10, so level select opens. The
    /// switch from Result to Game starts the new stage.
    /// </summary>
    private void NextGame()
    {
        Main.Data.SaveData.Instance.NextClickCount++;

        if (SceneData.StageNumber + 1 < SceneData.AreaInfo.stages.Count)
        {
            SceneData.StageNumber++;
            SceneData.ChangeGameState(SceneData.GameState.Game);
        }
        else
        {
            SceneData.ChangeGameState(SceneData.GameState.LevelSelect);
        }

        Hide();
    }

    /// <summary>
    /// isPendingAd set to true stops the rectangle ad from being shown after the slide-in.
    /// </summary>
    public void Show(bool isPendingAd = false)
    {
        this.showAnimationComplete = false;

        RectTransform.DOLocalMoveY(0, 0.8f)
            .SetEase(Ease.OutExpo)
            .SetDelay(0.2f)
            .OnComplete(() =>
            {
                // The rectangle ad is shown only for the Ad type and only if the screen is still
                // Result when the slide ends.
                if (this.DialogType == Type.Ad && !isPendingAd)
                {
                    if (SceneData.IsGameState(SceneData.GameState.Result))
                    {
                        AdSwitcher.ShowRectangle();
                    }
                }

                if (this.OnShowComplete != null)
                {
                    this.OnShowComplete();
                }

                this.showAnimationComplete = true;
            });

        // The congratulations text gets a short punch in size during the slide-in.
        congrat.transform.DOPunchScale(Vector3.one, 0.2f, 1, 1)
            .SetDelay(0.7f);
    }

    /// <summary>
    /// Hides the rectangle ad unless OnNextClick already did, then raises OnWillHide and destroys
    /// the dialog.
    /// </summary>
    public void Hide()
    {
        if (!this.isHideRectangle)
        {
            AdSwitcher.HideRectangle();
        }

        DestroyWithFlag();
    }
}
