/// <summary>
/// Lets a component turn its own GameObject on or off, doing nothing when gameObject compares equal
/// to null.
/// </summary>
public static class MonoBehaviourExtensions
{
    public static void SetActive(this UnityEngine.MonoBehaviour monoBehaviour, bool active)
    {
        if (monoBehaviour.gameObject == null)
        {
            return;
        }

        monoBehaviour.gameObject.SetActive(active);
    }
}
