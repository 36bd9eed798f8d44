// Stand-in for the AspectUtility camera helper: fits every camera that carries one to a fixed
// aspect ratio inside the screen, with bars on the sides or above and below.
using UnityEngine;

public class AspectUtility : MonoBehaviour
{
    public float wantedAspectRatio = 16f / 9f;

    void Awake() => SetCamera();

    public static void SetCamera()
    {
        foreach (AspectUtility a in FindObjectsOfType(typeof(AspectUtility)))
        {
            var cam = a.GetComponent<Camera>();
            float current = (float)Screen.width / Screen.height, share = current / a.wantedAspectRatio;
            cam.rect = share < 1 ? new Rect(0, (1 - share) / 2, 1, share) : new Rect((1 - 1 / share) / 2, 0, 1 / share, 1);
        }
    }
}
