/*
 * Single-button message dialog; the OK click runs the optional close callback and then destroys
 * the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InfoDialogController : MonoBehaviour
{
    [SerializeField] private Text title;
    [SerializeField] private Text message;
    [SerializeField] private Text okButtonText;

    private Action onClose;

    /// <summary>
    /// Call before the dialog can be clicked; onClose may be null.
    /// </summary>
    public void SetValues(string title, string message, string ok, Action onClose = null)
    {
        this.title.text = title;
        this.message.text = message;
        okButtonText.text = ok;
        this.onClose = onClose;
    }

    public void OnClick()
    {
        if (onClose != null)
        {
            onClose();
        }

        Destroy(gameObject);
    }
}
