/*
 * Turns a pointer press into a respawn request. After an "OnPlayerDied" message, the next press
 * sends "OnPlayerRespawned".
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BigRespawn : MonoBehaviour, IPointerDownHandler
{
    bool isDead = false;

    void Awake()
    {
        Messenger.RegisterAll(this);
    }

    [Messenger.Handler("OnPlayerDied")]
    void OnPlayerDied()
    {
        isDead = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isDead)
        {
            Messenger.Invoke("OnPlayerRespawned");
        }

        // This is cleared on every press, so a press made while the player is alive sends nothing.
        isDead = false;
    }
}
