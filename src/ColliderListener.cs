using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ColliderListener : MonoBehaviour
{
    public UnityEvent onAction = new UnityEvent();
    public GameObject target;
    public bool disableAfterCollision = true;

    public void OnCollision (GameObject collisionTarget)
    {
        // Any contact disables the collider, even one with a non-target object, so later contact
        // with the target never fires.
        if (disableAfterCollision)
        {
            GetComponent<Collider2D>().enabled = false;
        }
        
        if (target == collisionTarget)
        {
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
