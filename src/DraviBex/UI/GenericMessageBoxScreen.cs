/*
 * Shows modal messages: GenericMessageBoxDef carries the texts and actions, and Show fills a
 * screen from it and records it as Current. Pressing either button hides the screen, clears
 * Current and only then runs that button's action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DraviBex.UI
{
    /// <summary>
    /// Button B is shown only when ButtonBAction is set; button A is always shown.
    /// </summary>
    public class GenericMessageBoxDef
    {
        public string Caption;
        public string Description;
        public string ButtonALabel;
        public Action ButtonAAction;
        public string ButtonBLabel;
        public Action ButtonBAction;
    }

    /// <summary>
    /// A message box with a caption, a description and one or two buttons; a pressed button closes
    /// it and runs its action.
    /// </summary>
    public class GenericMessageBoxScreen : MonoBehaviour
    {
        public Text _caption;
        public Text _description;
        public Text _buttonALabel;
        public Text _buttonBLabel;
        public GameObject _buttonB;

        private GenericMessageBoxDef _def;

        public static GenericMessageBoxScreen Current { get; private set; }

        public static void Show(GenericMessageBoxDef def)
        {
            // Reuses a screen already in the scene; otherwise builds a bare one made only of Text
            // components under one new GameObject.
            var screen = FindObjectOfType<GenericMessageBoxScreen>();
            if (screen == null)
            {
                var go = new GameObject("GenericMessageBox");
                screen = go.AddComponent<GenericMessageBoxScreen>();
                screen._caption = NewText(go, "Caption");
                screen._description = NewText(go, "Description");
                screen._buttonALabel = NewText(go, "ButtonA");
                screen._buttonB = new GameObject("ButtonB");
                screen._buttonB.transform.SetParent(go.transform);
                screen._buttonBLabel = screen._buttonB.AddComponent<Text>();
            }
            screen.gameObject.SetActive(true);
            screen._def = def;
            screen._caption.text = def.Caption;
            screen._description.text = def.Description;
            screen._buttonALabel.text = def.ButtonALabel;
            // The label is still set while the button is hidden, so a later box with an action
            // shows its own label.
            screen._buttonB.SetActive(def.ButtonBAction != null);
            screen._buttonBLabel.text = def.ButtonBLabel;
            // Set after the texts, so a box opened from within a button action becomes Current.
            Current = screen;
            Debug.Log("[" + def.Caption + "] " + def.Description);
        }

        private static Text NewText(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<Text>();
        }

        /// <summary>
        /// With no definition the press only hides the screen.
        /// </summary>
        public void OnButtonA() { Press(_def != null ? _def.ButtonAAction : null); }

        public void OnButtonB() { Press(_def != null ? _def.ButtonBAction : null); }

        private void Press(Action action)
        {
            // Hiding and clearing Current come before the action, so an action that calls Show
            // again leaves its new box visible and Current instead of having it hidden and cleared
            // afterwards.
            gameObject.SetActive(false);
            if (Current == this)
                Current = null;
            if (action != null)
                action();
        }
    }
}
