/*
 * DialogInterface fills the dialogue, author and icon widgets and toggles an optional black
 * sprite. UiDialogueBehaiour shows a line by hiding its root panel, filling the widgets and
 * showing the panel again, and StopDialog just hides it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Interface
/// </summary>
[Serializable]
public class DialogInterface
{
    public Text DialogLabel;
    public Text AuthorLabel;
    public Image Icon;
    public Image BlackSprite;

    /// <summary>
    /// BlackSprite may be unassigned. dialog and author must not be null, as ToString is called on
    /// them, and a null icon keeps the sprite already shown.
    /// </summary>
    public void ShowScreen(string dialog, string author, Sprite icon, bool blackSide = true)
    {
        if (BlackSprite != null)
        {
            BlackSprite.gameObject.SetActive(blackSide);
        }


        DialogLabel.text = dialog.ToString();
        AuthorLabel.text = author.ToString();

        if (icon != null)
        {
            Icon.sprite = icon;
        }
    }
}

public class UiDialogueBehaiour : MonoBehaviour
{
    public static UiDialogueBehaiour instance;
    public DialogInterface DialogPanel;
    public GameObject DialogRootPanel;

    private void Awake()
    {
        instance = this;
    }

    public void ShowDialog(string dialog, string author , Sprite icon, bool blackSide = true)
    {
        StopCoroutine(NewDialog(String.Empty, String.Empty, null,false));
        StartCoroutine(NewDialog(dialog, author, icon, blackSide));
    }

    public void StopDialog()
    {
        ClosePanel();
    }

    /// <summary>
    /// With no yield before yield break, StartCoroutine runs this to the end inside the ShowDialog
    /// call.
    /// </summary>
    protected IEnumerator NewDialog(string dialog, string author, Sprite icon, bool blackSide)
    {
        ClosePanel();
        DialogPanel.ShowScreen(dialog, author, icon, blackSide);
        OpenPanel();
        yield break;
    }

    void ClosePanel()
    {
        DialogRootPanel.gameObject.SetActive(false);
    }

    void OpenPanel()
    {
        DialogRootPanel.gameObject.SetActive(true);
    }
}
