/*
 * Quest component whose progress an override of GetRealCurrentState supplies. IsValid compares
 * that progress against GetObjective, while the display methods cap it at the objective for the
 * progress text and the fraction. Awake caches the sibling Text and then calls SetKeysToUse, so
 * keysToUse is filled before anything reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for one quest, the twin of Challenge: subclasses give the progress and the keys they read;
/// completing it unlocks avatarId.
/// </summary>
public class Quest : MonoBehaviour
{
    public int objective;
    public string avatarId = string.Empty;

    protected Text textComponent;

    [HideInInspector]
    public List<string> keysToUse = new List<string>();

    void Awake()
    {
        textComponent = GetComponent<Text>();
        SetKeysToUse();
    }

    public virtual void SetKeysToUse()
    {
    }

    public virtual bool IsValid()
    {
        return GetCurrentState() >= GetObjective();
    }

    public virtual int GetCurrentState()
    {
        return GetRealCurrentState();
    }

    public virtual int GetRealCurrentState()
    {
        return 0;
    }

    public virtual int GetObjective()
    {
        return objective;
    }

    public virtual int GetObjectiveForDisplay()
    {
        return objective;
    }

    public virtual int GetCurrentStateForDisplay()
    {
        // Caps the shown progress at the objective. With progress 12 and objective 10, the text
        // reads 10/10 and the percent is 1.
        return Mathf.Min(GetCurrentState(), GetObjectiveForDisplay());
    }

    public virtual string GetProgressionTXT()
    {
        return GetCurrentStateForDisplay().ToString() + "/" + GetObjectiveForDisplay();
    }

    public virtual float GetProgressionPercent()
    {
        return (float)GetCurrentStateForDisplay() / GetObjectiveForDisplay();
    }

    public virtual string GetDescription()
    {
        if (!textComponent) return "Missing TextComponent";
        // With objective 5, a text "Kill {OBJECTIVE} bots" becomes "Kill 5 bots".
        return textComponent.text.Replace("{OBJECTIVE}", GetObjective().ToString());
    }

    public void Activate()
    {
        OnQuestActivate();
    }

    public virtual void OnQuestActivate()
    {
    }
}
