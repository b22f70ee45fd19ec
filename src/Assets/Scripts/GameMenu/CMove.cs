/*
 * Lets a pointer drag this object: a press starts following, a release stops it, and each frame in
 * between copies the cursor's world x and y.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CMove : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    private bool m_isDrag;
	// Use this for initialization
	void Start () {
	
	}

    public void OnPointerDown(PointerEventData eventData)
    {

        m_isDrag = true;
        Debug.Log(1);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_isDrag = false;
        Debug.Log(2);
    }

    // Update is called once per frame
    void Update () {
        if (m_isDrag)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Z is pinned at 0 so only the planar position follows the cursor.
            transform.position = new Vector3(ray.origin.x, ray.origin.y, 0);
        }
    }
}
