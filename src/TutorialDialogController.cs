/*
 * Tutorial dialog, one prefab per Type. Show fills the OK label; the OK click raises OnAccept and
 * then destroys the dialog. Show raises nothing, so a handler added after Show sees the click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialDialogController : MonoBehaviour
{
	public enum Type
	{
		Normal,
		OneWay,
		MultiLine
	}

	[SerializeField]
	private Text okButtonText;

	public event Action OnAccept;

	public void Show()
	{
		this.okButtonText.text = TextData.Text(TextData.Label.OK);
		base.gameObject.SetActive(true);
	}

	public void OnOkButtonClick()
	{
		if (this.OnAccept != null)
		{
			this.OnAccept();
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
