/// <summary>
/// 子オブジェクトをすべて削除する
/// </summary>
public static class TransformExtensions
{
    public static void DestroyChildren(this UnityEngine.Transform transform)
    {
        // The count is read once, and Object.Destroy defers removal to the end of the frame, so
        // GetChild(i) still reaches every original child during the loop.
        int cnt = transform.childCount;
        for (int i = 0; i < cnt; i++)
        {
            UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
        }
    }
}
