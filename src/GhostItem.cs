/*
 * Fades a temporary object out, then destroys it once Time.time reaches deleteTime, passing the
 * shader the share of duration still left.
 */
using UnityEngine;

public class GhostItem : MonoBehaviour
{
    public float duration;
    public float deleteTime;
    public MeshRenderer meshRenderer;

    // Update is called once per frame
    void Update()
    {
        float a = deleteTime - Time.time;
        if(a <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            if (meshRenderer.material)
            {
                Debug.Log(a / duration);
                // For example, 0.5 s left of a 2 s duration gives 0.25 for "CC".
                float k = a / duration; 
                meshRenderer.material.SetFloat("CC", k);
            }
        }
    }
}
