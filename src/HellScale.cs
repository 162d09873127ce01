/*
 * For every active transform that has no canvas or login controller on it, flattens its scale
 * along one axis, then eases it back after a random pause.
 */
using UnityEngine;
using System.Collections;

public class HellScale : MonoBehaviour {

    private void _Start()
    {
        Transform[] transforms = Object.FindObjectsOfType<Transform>();
        foreach (Transform t in transforms)
        {
            if (t.GetComponent<Canvas>() == null && t.GetComponent<LoginController>() == null && t.gameObject.activeInHierarchy)
            {
                StartCoroutine(Co_HellScale(t));
            }
        }
    }

    private IEnumerator Co_HellScale(Transform target)
    {
        // Waits one frame before reading the scale it will later restore.
        yield return null;
        Vector3 originalScale = target.localScale;

        Vector3 newScale = target.localScale;
        // Integer Random.Range excludes its upper bound, so only x or y is zeroed, never z.
        newScale[Random.Range(0, 2)] = 0;

        target.localScale = newScale;
        yield return new WaitForSeconds(Random.Range(0.1f, 1.5f));

        while (Vector3.Distance(target.localScale, originalScale) > 0.1f)
        {
            target.localScale = Vector3.Lerp(target.localScale, originalScale, Time.deltaTime * 7.5f);
            yield return null;
        }

        target.localScale = originalScale;
    }
}
