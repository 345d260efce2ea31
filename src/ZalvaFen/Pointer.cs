/*
 * A UI element that follows the pointer horizontally while held and glides back to its start
 * position otherwise. Click and UnClick set the held state. Touching a "yes" or "no" trigger while
 * not held sets move, which stops the glide back.
 */
using UnityEngine;

namespace ZalvaFen
{
/// <summary>
/// Dragging Tools at the Menu
/// </summary>
public class Pointer : MonoBehaviour
{
    private RectTransform rect;
    [SerializeField]private bool selected; // check if the item is under the finger 
    [SerializeField]private bool move;
    private Vector3 firstPos;

    private Vector3 mousePos;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        firstPos = rect.anchoredPosition;
    }

    public void Click()
    {
        selected = true;
    }

    public void UnClick()
    {
        selected = false;
    }

    void Update()
    {
        if (!move)
        {
            // Covers Time.deltaTime times 5 of the remaining distance each frame, about 8% at 60
            // fps, so it eases rather than snaps.
            rect.anchoredPosition = Vector3.Lerp(rect.anchoredPosition, firstPos, Time.deltaTime * 5);
        }
        MovePointer();
    }

    private void MovePointer()
    {
        // Only x follows the pointer; y stays fixed at 250.
        mousePos = new Vector3(Input.mousePosition.x, 250);

        if (!Input.GetMouseButton(0))
        {
            return;
        }

        if (!selected)
        {
            return;
        }

        transform.position = mousePos;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (selected) return;
        if (other.CompareTag("yes"))
        {
            move = true;
        }
        if (other.CompareTag("no"))
        {
            move = true;
        }
    }
}
}
