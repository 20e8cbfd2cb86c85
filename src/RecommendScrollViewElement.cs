/*
 * One row of the recommended apps list: the app's title and subtitle; a click opens its store
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecommendScrollViewElement : MonoBehaviour
{
	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text subTitleText;

	private string storeUrl;

	public void SetValues(string title, string subTitle, string storeUrl)
	{
		this.titleText.text = title;
		this.subTitleText.text = subTitle;
		this.storeUrl = storeUrl;
	}

	public void OnClick()
	{
		Application.OpenURL(this.storeUrl);
	}
}
