using UnityEngine;

/// <summary>
/// Rebuilds the scroll view it sits on for the category in use and keeps an entry selected.
/// </summary>
public class MainMenuUiAircraftSliderMenu : MonoBehaviour
{
    public void SelectFromUsingCategory()
    {
        var scrollView = GetComponent<MainMenuUiScrollViewBehaviour>();
        if (scrollView == null)
            return;
        scrollView.GenerateScrollView();
        scrollView.SelectFirstScrollViewIteIfEmpty();
    }
}
