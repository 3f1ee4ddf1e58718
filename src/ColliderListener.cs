/*
 * Fires onAction when target touches this object's 2D collider, through either a collision or a
 * trigger contact.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ColliderListener : MonoBehaviour
{
    public UnityEvent onAction = new UnityEvent();
    public GameObject target;
    public bool disableAfterCollision = true;

    /// <summary>
    /// Matching is by reference, and the collider is switched off before onAction is invoked, so
    /// listeners already see it disabled.
    /// </summary>
    public void OnCollision (GameObject collisionTarget)
    {
        if (target == collisionTarget)
        {
            // Only the target's contact disables the collider; other contacts leave it on.
            if (disableAfterCollision)
            {
                GetComponent<Collider2D>().enabled = false;
            }
            onAction.Invoke();
        }
    }

    public void OnCollisionEnter2D (Collision2D collision)
    {
        OnCollision(collision.gameObject);
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        OnCollision(collision.gameObject);
    }
}
