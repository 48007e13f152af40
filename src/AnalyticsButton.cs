/*
 * Sends a ClickButton analytics event carrying the control's name on each pointer click. The name
 * comes from the inspector or, when left empty, from the first Text under the Button or Toggle at
 * Awake. The component lookups are cached on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AnalyticsButton : MonoBehaviour, IPointerClickHandler {

	[Header("*Optionaly* name for analytics")]
	public string _buttonAnalyticsName;

	Button _button;
	Button Button {
		get {
			if (_button == null) {
				_button = GetComponent<Button>();
			}
			return _button;
		}
	}

	Toggle _toggle;
	Toggle Toogle {
		get {
			if (_toggle == null) {
				_toggle = GetComponent<Toggle>();
			}
			return _toggle;
		}
	}

	void Awake () {
		if (string.IsNullOrEmpty(_buttonAnalyticsName)) {
			if (Button == null && Toogle == null)
			{
				return;
			}
			// When both components exist, the Button is used rather than the Toggle.
			Text buttonName = (Button != null ? (Component)Button : Toogle).transform.GetComponentInChildren<Text>();
			if (buttonName != null) {
				_buttonAnalyticsName = buttonName.text;
			}
		}
	}

	public void OnPointerClick(PointerEventData evd) {
		if (string.IsNullOrEmpty(_buttonAnalyticsName)) {
			// The name stays empty when there is neither an inspector value nor a child Text, so
			// the click throws.
			throw new System.NullReferenceException("No analytics name for button");
		}

		if (Button == null && Toogle == null ) {
			throw new System.NullReferenceException("No button for analytics");
		}

		var analytics = AnalyticsBehaviour.Instance;
		// Without a live AnalyticsBehaviour, the click is dropped without an event.
		if (analytics != null) {
			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData.Add(AnalyticsBehaviour.ANALYTICS_BUTTON_NAME_EVENT, _buttonAnalyticsName);
			analytics.AddEvent(AnalyticsBehaviour.ANALYTICS_CLICK_BUTTON_EVENT, eventData);
		}
	}
}
