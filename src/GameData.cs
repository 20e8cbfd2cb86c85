/*
 * ScriptableObject asset that holds one serialized WorldInfo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameData : ScriptableObject
{
	[SerializeField]
	public Main.Data.WorldInfo worldInfo;
}
