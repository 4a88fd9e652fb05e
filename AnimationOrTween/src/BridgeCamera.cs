/*
 * Deactivates its game object on wake and stays subscribed to game status changes until destroyed;
 * its status handler and frame methods have empty bodies.
 */
using UnityEngine;

public class BridgeCamera : MonoBehaviour
{
    public BridgeCamera()
    {
    }

    private void Awake()
    {
        // Deactivates itself on wake, yet still subscribes to status changes.
        gameObject.SetActive(false);
        GameManager.OnStatusChange += HandleOnStatusChange;
    }

    private void OnDestroy()
    {
        // The event is static, so without this removal it would keep calling into a destroyed
        // component.
        GameManager.OnStatusChange -= HandleOnStatusChange;
    }

    private void HandleOnStatusChange(GameManager.GameStates state, GameManager.GameStates from)
    {
    }

    private void Start()
    {
    }
        
    private void Update()
    {
    }
}
