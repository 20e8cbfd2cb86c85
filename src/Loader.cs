/*
 * Starts the game up: Awake configures DOTween and begins game-service sign-in, then Start enables
 * save-data encryption before instantiating each object assigned in the inspector. Because Start
 * runs after Awake, the encryption setup always comes after sign-in begins and before the listed
 * objects are created.
 */
using DG.Tweening;
using UnityEngine;

public class Loader : MonoBehaviour
{
    [SerializeField]
    Object[] objects;

    void Awake()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        GameServiceHelper.Create().Auth(null);
    }

    void Start()
    {
        DataSerializer.EnableEncryption(
            Main.Game.Constants.EncryptionKey, Main.Game.Constants.EncryptionIV);

        for (int i = 0; i < objects.Length; i++)
        {
            Instantiate(objects[i]);
        }
    }
}
