/*
 * Slides a dialog about the daily hint bonus down from above the canvas, plays the hint sound and
 * slides it back out before destroying it. The saved hint count is shown in the message.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusDialogController : MonoBehaviour
{
    [SerializeField] private Button okButton;
    [SerializeField] private Text titleText;
    [SerializeField] private Text messageText;
    [SerializeField] private Text okButtonText;

    private void Awake()
    {
        ((RectTransform) transform).AddY(CanvasHelper.Size.y);

        titleText.text = TextData.Text(100);
        // Fills only {2} of the format with the hint count in bold green; {0} and {1} get null.
        messageText.text = string.Format(TextData.Text(TextData.Label.ClearHintAddDialogMessage2), null, null, "<color=#26af55><b>" + Main.Data.SaveData.Instance.HintItemCount.ToString() + "</b></color>");
        okButtonText.text = TextData.Text(TextData.Label.OK);

        okButton.onClick.AddListener((() => { 
            Hide();
        }));
    }

    /// <summary>
    /// Moves from the offset set in Awake to y = 0 over 0.8 seconds, fast at first.
    /// </summary>
    private void Start()
    {
        ((RectTransform) transform).DOLocalMoveY(0, 0.8f)
            .SetEase(Ease.OutExpo);

        Main.Game.SoundManager.PlaySE(Main.Game.SoundManager.SEType.Hint);
    }

    /// <summary>
    /// Moves the dialog back out in 0.14 seconds; it is destroyed only when that move has finished.
    /// </summary>
    public void Hide()
    {
        ((RectTransform) transform).DOLocalMoveY(CanvasHelper.Size.y, 0.14f)
            .OnComplete(() =>
            {
                Destroy(gameObject);
            });
    }
}
