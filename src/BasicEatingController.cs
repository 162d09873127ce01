/*
 * Eats FoodProp objects that touch any of the listed TagColliders. Awake subscribes both contact
 * handlers; a collision is reduced to its collider and handled like a trigger. Each contact starts
 * a coroutine that hands the food the mouth transform and waits for its callback, which plays the
 * sound and calls OnEaten.
 */
using UnityEngine;
using System.Collections;

public class BasicEatingController : MonoBehaviour
{
    public TagCollider[] FoodColliders;
    public Transform MouthPosition;
    public AudioClip EatSound;
    public ParticleSystem EatingParticleSystem;

    public void Awake()
    {
        // A collider listed twice gets the handlers twice, so one contact starts two coroutines.
        foreach (var foodCollider in FoodColliders) {
            foodCollider.CollisionAction += OnFoodCollision;
            foodCollider.TriggerAction += OnFoodTrigger;
        }
    }

    public void OnFoodTrigger(TagCollider tagCollider, Collider collider)
    {
        // The search walks up the parents, so a hit on any child collider of a food prop counts.
        FoodProp food = collider.GetComponentInParent<FoodProp>();
        if (food == null)
            return;
        StartCoroutine(Co_EatFood(food));
    }

    public void OnFoodCollision(TagCollider tagCollider, Collision collision)
    {
        OnFoodTrigger(tagCollider, collision.collider);
    }

    IEnumerator Co_EatFood(FoodProp food)
    {
        if (EatingParticleSystem != null) {
            EatingParticleSystem.Play();
        }
        bool ready = false;
        // The callback runs whenever the food calls it; the coroutine polls the ready flag once
        // per frame until then.
        food.EnterEatMode(MouthPosition, delegate {
            PlayClip(EatSound);
            food.OnEaten();
            ready = true;
        });
        while (!ready) {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
    }

    AudioSource PlayClip(AudioClip clip, float volume = 1, float pitch = 1, bool loop = false)
    {
        if (clip == null)
            return null;
        // The null check above matters, because PlayClipAtPoint returns null for a null clip and
        // setting volume would then fail.
        AudioSource source = AudioClipUtil.PlayClipAtPoint(clip, transform.position, pitch, loop);
        source.volume = volume;
        return source;
    }
}
