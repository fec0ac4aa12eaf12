/*
 * Scrolls a ScrollRect one item at a time while stepping through a list of equally sized items.
 * Each method takes the selected index and finds the neighbouring item, wrapping at the ends. It
 * then works out that item's edge from padding, item size and spacing, and turns it into a
 * normalized position. The position is applied only when the item lies outside the current view.
 * Vertical positions run from 1 at the top to 0 at the bottom, so the vertical pair inverts the
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ScrollView滚动扩展方法
/// </summary>
public static class ScrollRectExtension
{
    public static void MoveToTopByStep(this ScrollRect scrollRect, int index, float contentHeight, float scrollHeight, int childCount, float height, float top, float spacing)
    {
        if(!scrollRect.vertical)
            return;

        //content上移的距离
        var contentMoveDis = contentHeight - scrollHeight;

        //计算上一个显示在最上方的节点
        int lastIndex = (index - 1 + childCount) % childCount;
        // Top edge of the previous item, which wraps: index 0 of 5 gives 4. With top 10, height
        // 100, spacing 20 and lastIndex 2, the edge is 10 + 200 + 40 = 250.
        var value = Mathf.Clamp(top + lastIndex * height + lastIndex * spacing, 0, contentHeight);

        // With content 1000 and view 400 the scrollable span is 600, so an edge of 250 gives 1 -
        // 0.417 = 0.583.
        var normalizeValue = 1f - Mathf.Clamp01(value / contentMoveDis);

        var scrollNormalizedValue = scrollRect.verticalNormalizedPosition;
        //排除当前视图可以看到的节点，其余直接传
        var bottomValue = Mathf.Clamp01(scrollRect.verticalNormalizedPosition - scrollHeight / contentMoveDis);
        // The view spans from the current value down to bottomValue; the position changes only
        // when the target is at or beyond either end.
        if (normalizeValue >= scrollNormalizedValue || normalizeValue <= bottomValue)
            scrollRect.verticalNormalizedPosition = normalizeValue;
    }

    public static void MoveToBottomByStep(this ScrollRect scrollRect, int index, float contentHeight, float scrollHeight, int childCount, float height, float top, float spacing)
    {
        if (!scrollRect.vertical)
            return;

        var dis = contentHeight - scrollHeight;

        var lastIndex = (index + 1) % childCount;
        // Bottom edge of the next item; subtracting the viewport below puts that edge at the
        // view's bottom.
        var value = Mathf.Clamp(top + (lastIndex + 1) * height + lastIndex * spacing, 0, contentHeight);

        var normalizeValue = 1f - Mathf.Clamp01((value - scrollHeight) / dis);

        var topValue = Mathf.Clamp01(scrollRect.verticalNormalizedPosition + scrollHeight / dis);
        var curScrollValue = scrollRect.verticalNormalizedPosition;
        if (normalizeValue >= topValue || normalizeValue <= curScrollValue)
            scrollRect.verticalNormalizedPosition = normalizeValue;
    }

    public static void MoveToLeftByStep(this ScrollRect scrollRect, int index, float contentWidth, float scrollWidth, int childCount, float width, float left, float spacing)
    {
        if(!scrollRect.horizontal)
            return;

        var dis = contentWidth - scrollWidth;

        int lastIndex = (index - 1 + childCount) % childCount;
        var value = Mathf.Clamp(left + lastIndex * width + lastIndex * spacing, 0, contentWidth);

        // Horizontal positions run from 0 at the left, so no inversion is needed.
        var normalizeValue = Mathf.Clamp01(value / dis);

        var rightValue = Mathf.Clamp01(scrollRect.horizontalNormalizedPosition + scrollWidth / dis);
        var curScrollValue = scrollRect.horizontalNormalizedPosition;
        if (normalizeValue >= rightValue || normalizeValue <= curScrollValue)
            scrollRect.horizontalNormalizedPosition = normalizeValue;
    }

    public static void MoveToRightByStep(this ScrollRect scrollRect, int index, float contentWidth, float scrollWidth, int childCount, float width, float left, float spacing)
    {
        if (!scrollRect.horizontal)
            return;

        var dis = contentWidth - scrollWidth;

        var lastIndex = (index + 1) % childCount;
        var value = Mathf.Clamp(left + (lastIndex + 1) * width + lastIndex * spacing, 0, contentWidth);

        var normalizeValue = Mathf.Clamp01((value - scrollWidth) / dis);

        var curScrollValue = scrollRect.horizontalNormalizedPosition;
        var leftValue = Mathf.Clamp01(scrollRect.horizontalNormalizedPosition - scrollWidth / dis);
        if (normalizeValue >= curScrollValue || normalizeValue <= leftValue)
            scrollRect.horizontalNormalizedPosition = normalizeValue;
    }
}
