using UnityEngine;

/// <summary>
/// Glowing part of a boss: change puts the material set here on the object's renderer.
/// </summary>
public class ChangeMateria : MonoBehaviour
{
    public Material material;

    public void change()
    {
        GetComponent<MeshRenderer>().material = material;
    }
}
