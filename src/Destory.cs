using UnityEngine;

/// <summary>
/// A player's bullet: dam is the damage it deals, and it destroys its own object when it hits something.
/// </summary>
public class Destory : MonoBehaviour
{
    public int dam;

    private void OnCollisionEnter(Collision collision)
    {
        Destroy(gameObject);
    }
}
