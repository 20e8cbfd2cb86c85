/*
 * Drives the dialog shown after a stage clear. The caller picks the dialog type and level with
 * Show, then fills titles, labels and message through the setters. The review button emits the
 * type that is current at click time, and the cancel button destroys the dialog. Message formats
 * receive the level number, the next level number and the current hint count.
 */
using System;
using System.Text;
using Main.Game;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ClearDialogController : MonoBehaviour
{
    public enum ClearDialogType
    {
        None,
        ReviewRequestWithCompleteLevel,
        ReviewRequestWithHintPointAdd,
        ReviewRequestWithUnlockNextLevel,
        ReviewRequestWithIncentiveChanceAtLevel2,
        ReviewRequest,
        HintPointAdd,
        CompleteLevel,
        UnlockNextLevel,
        HintPointByMovieAdsLuckyChance,
    }

    [SerializeField] private Text titleText;
    [SerializeField] private Text messageHeaderText;
    [SerializeField] private Text messageBodyText;
    [SerializeField] private Text reviewButtonText;
    [SerializeField] private Text cancelButtonText;
    [SerializeField] private Button reviewButton;
    [SerializeField] private Button cancelButton;
    [SerializeField] private GameObject animation;
    /// <summary>
    /// Serialized so it can be preset in the editor; Show overwrites it.
    /// </summary>
    [SerializeField] private ClearDialogType currentType;

    private int areaNumber;

    private void Awake()
    {
        // Empties every label so that none shows stale text before the caller fills it in.
        titleText.Clear();
        messageHeaderText.Clear();
        messageBodyText.Clear();
        reviewButtonText.Clear();
        cancelButtonText.Clear();

        animation.SetActive(false);
    }

    private void Start()
    {
        // The subscription is tied only to the button; Hide destroys this whole object, the button
        // included.
        OnCancelButtonClickAsObservable().Subscribe(_ => Hide());
    }

    /// <summary>
    /// Only records the values; nothing becomes visible here, so the text setters must follow.
    /// areaNumber is zero-based.
    /// </summary>
    public void Show(ClearDialogType type, int areaNumber)
    {
        currentType = type;
        this.areaNumber = areaNumber;
    }

    public IObservable<ClearDialogType> OnReviewButtonClickAsObservable()
    {
        // The current type is read when the click happens, so a later Show changes what
        // subscribers receive.
        return reviewButton.OnClickAsObservable().Select(_ => currentType);
    }

    public IObservable<Unit> OnCancelButtonClickAsObservable()
    {
        return cancelButton.OnClickAsObservable();
    }

    /// <summary>
    /// Writes a two-line header: "LEVEL n" in the area's colour, where n is areaNumber + 1, then a
    /// fixed text.
    /// </summary>
    public void ShowCompleteAnimation()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("<color={0}>LEVEL {1}</color>" ,SceneData.ColorData.GetAreaColor(areaNumber).ToHexString(), areaNumber + 1);
        sb.AppendLine();
        sb.Append(TextData.Text(402));
        messageHeaderText.text = sb.ToString();

        Vector3 localPos = animation.transform.localPosition;
        // Moves the animation down by 80 units on each call, so repeated calls move it further.
        localPos.y -= 80f;
        animation.transform.localPosition = localPos;
    }

    public void PlayAnimationClip()
    {
        animation.SetActive(true);
    }

    public void SetTitle(string text)
    {
        titleText.text = text;
    }

    public void SetReviewButtonLabel(string label)
    {
        reviewButtonText.text = label;
    }

    public void SetCancelButtonLabel(string label)
    {
        cancelButtonText.text = label;
    }

    public void ShowYesButtonOnly()
    {
        cancelButton.SetActive(false);
        reviewButtonText.text = TextData.Text(TextData.Label.OK);
        // Places the remaining button where the hidden cancel button was.
        reviewButton.transform.localPosition = cancelButton.transform.localPosition;
    }

    /// <summary>
    /// Passing -1 for the header or body code leaves that part out. In the format strings, {0} is
    /// the level shown, {1} is the next level and {2} is the saved hint count. Example: with
    /// areaNumber 1 they become 2, 3 and the count.
    /// </summary>
    public void SetDialogTextCode(int titleTextCode, int messageHeaderCode, int messageBodyCode)
    {
        titleText.text = string.Format(TextData.Text(titleTextCode));

        StringBuilder sdbMessage = new StringBuilder();

        if (messageHeaderCode != (int)TextData.Label.Unknown)
        {
            sdbMessage.AppendFormat(TextData.Text(messageHeaderCode), areaNumber + 1, areaNumber + 2,
                Main.Data.SaveData.Instance.HintItemCount);
            // Two line breaks leave a blank line between the header and the body, which share the
            // body text field.
            sdbMessage.AppendLine();
            sdbMessage.AppendLine();
        }

        if (messageBodyCode != (int)TextData.Label.Unknown)
        {
            sdbMessage.AppendFormat(TextData.Text(messageBodyCode), (areaNumber + 1), (areaNumber + 2),
                Main.Data.SaveData.Instance.HintItemCount);
        }

        messageBodyText.text = sdbMessage.ToString();
    }

    public void Hide()
    {
        Destroy(gameObject);
    }
}
