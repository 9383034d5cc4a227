/*
 * Smoothly scrolls a vertical ScrollRect until the GameObject passed to Select is inside the
 * viewport. Each frame it compares the item's position with a band around the current scroll
 * offset and eases normalizedPosition toward the offset that brings the item into the band. Once
 * the item is inside the band, or the content cannot scroll, the selection is cleared and Update
 * does nothing more.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollToSelected : MonoBehaviour
{
    ScrollRect m_ScrollRect;

    RectTransform m_RectTransform;
    RectTransform m_ContentRectTransform;
    RectTransform m_SelectedRectTransform;

    public float scrollSpeed = 10f;

    private GameObject selected;

    // Use this for initialization
    void Awake()
    {
        m_ScrollRect = GetComponent<ScrollRect>();
        m_RectTransform = GetComponent<RectTransform>();
        m_ContentRectTransform = m_ScrollRect.content;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateScrollToSelected();
    }

    void UpdateScrollToSelected()
    {
        if (selected == null)
            return;

        // Only direct children of the content are measured; other objects leave the selection
        // pending.
        if (selected.transform.parent != m_ContentRectTransform.transform)
            return;

        m_SelectedRectTransform = selected.GetComponent<RectTransform>();

        Vector3 normalizedPosition = m_RectTransform.localPosition - m_SelectedRectTransform.localPosition;

        // The scrollable range. If the content is no taller than the viewport this is 0 or less,
        // and there is nothing to scroll.
        float areaHeight = m_ContentRectTransform.rect.height - m_RectTransform.rect.height;
        if (areaHeight <= 0)
        {
            selected = null;
            return;
        }
        float selectedPosY = m_ContentRectTransform.rect.height - normalizedPosition.y;
        float curPosY = m_ScrollRect.normalizedPosition.y * areaHeight;

        // Example: areaHeight 500, scroll y 0.4, viewport 300 and item 50 give curPosY 200,
        // topMargin 200 - 25 + 300 = 475 and bottomMargin 225. An item at selectedPosY 600 targets
        // _y = (200 + 125) / 500 = 0.65.
        float topMargin = (curPosY - m_SelectedRectTransform.rect.height / 2) + (m_RectTransform.rect.height);
        float bottomMargin = (curPosY + m_SelectedRectTransform.rect.height / 2);

        if (selectedPosY > topMargin)
        {
            float diff = selectedPosY - topMargin;
            float newposy = curPosY + diff;
            float _y = newposy / areaHeight;

            // Lerp covers only scrollSpeed * deltaTime of the remaining distance each frame, so
            // the scroll eases in over several frames. The x target is 0.
            m_ScrollRect.normalizedPosition = Vector2.Lerp(m_ScrollRect.normalizedPosition, new Vector2(0, _y), scrollSpeed * Time.deltaTime);
        }
        else if (selectedPosY < bottomMargin)
        {
            float diff = selectedPosY - bottomMargin;
            float newposy = curPosY + diff;
            float _y = newposy / areaHeight;

            m_ScrollRect.normalizedPosition = Vector2.Lerp(m_ScrollRect.normalizedPosition, new Vector2(0, _y), scrollSpeed * Time.deltaTime);
        }
        else
        {
            selected = null;
        }
    }

    public void Select(GameObject selected)
    {
        this.selected = selected;
    }
}
