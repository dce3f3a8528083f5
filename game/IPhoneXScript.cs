/*
 * On start, if the attached camera is narrower than 1:2, widens its orthographic view by 1.214 and
 * shrinks any assigned canvas content to 85%.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IPhoneXScript : MonoBehaviour
{
    public RectTransform canvasContent;

    void Start()
    {
        Camera camera = this.GetComponent<Camera>();

        // Aspect is width over height, so a 9:19.5 screen gives about 0.46 and qualifies.
        if (GetComponent<Camera>().aspect < 0.5f)
        {
            camera.orthographicSize = camera.orthographicSize * 1.214f;

            if (canvasContent !=null)
            {
                canvasContent.localScale = Vector3.one * 0.85f;
            }
        }
    }
    
}
