/*
 * Filters contacts by the other object's tag and name, then reports the matches. A match raises
 * the C# delegate for the matching contact type first, then the shared TriggerEvent.
 * AllowColliders and AllowTriggers decide which kinds of contact are checked at all. TagsAllowed
 * and the name filters must all pass.
 */
using UnityEngine;
using UnityEngine.Events;

public class TagCollider : MonoBehaviour
{
    public System.Action<TagCollider, Collision> CollisionAction;
    public System.Action<TagCollider, Collider> TriggerAction;
    public UnityEvent TriggerEvent;
    public string[] TagsAllowed;
    public string NameStartsWith;
    public string NameEndsWith;
    public bool AllowTriggers;
    public bool AllowColliders = true;

    bool CheckTag(string otherTag)
    {
        // With an empty list any tag passes; otherwise the match must be exact and case-sensitive.
        if (TagsAllowed.Length == 0) {
            return true; // everything
        }
        for (int i = 0; i < TagsAllowed.Length; i++) {
            if (otherTag == TagsAllowed[i]) {
                return true;
            }
        }
        return false;
    }

    bool CheckName(string otherName)
    {
        // A null or empty prefix or suffix is skipped. With NameStartsWith "Food", "FoodApple"
        // passes and "Apple" fails.
        if (!string.IsNullOrEmpty(NameStartsWith) && !otherName.StartsWith(NameStartsWith)) {
            return false;
        }
        if (!string.IsNullOrEmpty(NameEndsWith) && !otherName.EndsWith(NameEndsWith)) {
            return false;
        }
        return true;
    }

    bool CheckObject(GameObject target)
    {
        return CheckTag(target.tag) && CheckName(target.name);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!AllowColliders)
            return;
        // The checks use collision.gameObject, the other body in the contact, not this object.
        if (CheckObject(collision.gameObject)) {
            if (CollisionAction != null)
                CollisionAction(this, collision);
            // It is raised for both collisions and triggers, so its listeners cannot tell which
            // kind occurred.
            TriggerEvent.Invoke();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!AllowTriggers)
            return;
        if (CheckObject(other.gameObject)) {
            if (TriggerAction != null)
                TriggerAction(this, other);
            TriggerEvent.Invoke();
        }
    }
}
