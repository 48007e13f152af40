/*
 * Holds inspector-filled lists of dialogue heroes and dialogue stacks, and serves static lookups
 * by ID through the last instance to run Awake.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using I2.Loc;

[System.Serializable]
public class DialogueHero
{
    public string ID;
    public string DisplayNameID;
    public Sprite Icon;
}

[System.Serializable]
public class DialogueBaseStack
{
    public string ID;
    public string HeroID;
    public DialogueStackItem Reference;
}

public class UOW_MissionDialogueBase : MonoBehaviour
{
    public static UOW_MissionDialogueBase instance;

    public List<DialogueHero> DialogueHeroes;
    public List<DialogueBaseStack> DialogueStack;

    private void Awake()
    {
        instance = this;
    }

    public static DialogueBaseStack Get(string id)
    {
        if (instance != null)
        {
            // The loop returns the first entry with a matching ID; with no match or no instance,
            // an error is logged and null returned.
            foreach (var d in instance.DialogueStack.Where(s => s.ID == id))
            {
                return d;
            }
        }

        Debug.LogError("Can not find dialog stack: " + id);
        return null;
    }

    public static DialogueHero GetHero(string id)
    {
        if (instance != null)
        {
            // Heroes sharing an ID resolve to the first one in list order.
            foreach (var d in instance.DialogueHeroes.Where(s => s.ID == id))
            {
                return d;
            }
        }

        Debug.LogError("Can not find dialog hero: " + id);
        return null;
    }
}
