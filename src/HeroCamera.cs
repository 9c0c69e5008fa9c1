using UnityEngine;

/// <summary>
/// Keeps the main camera at an offset behind the player.
/// </summary>
public class HeroCamera : MonoBehaviour
{
    public Vector3 offset = new Vector3(0, 10, -6);

    void Update()
    {
        if (Camera.main)
        {
            Camera.main.transform.position = transform.position + offset;
        }
    }
}
