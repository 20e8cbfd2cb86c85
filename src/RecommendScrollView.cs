/*
 * List of the recommended apps. Clear destroys the rows; AddElement creates one row from the
 * element prefab, named by the app id, with its title, subtitle and store URL. The icon is left as
 * the prefab's blank image.
 */
using UnityEngine;

public class RecommendScrollView : MonoBehaviour
{
	[SerializeField]
	private GameObject content;

	[SerializeField]
	private GameObject elementPrefab;

	public void Clear()
	{
		this.content.transform.DestroyChildren();
	}

	public void AddElement(string id, string title, string subTitle, string iconUrl, string storeUrl)
	{
		GameObject element = UnityEngine.Object.Instantiate(this.elementPrefab);
		element.name = id;
		element.transform.SetParent(this.content.transform, false);
		element.GetComponent<RecommendScrollViewElement>().SetValues(title, subTitle, storeUrl);
	}
}
