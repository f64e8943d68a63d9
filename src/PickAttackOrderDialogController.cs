/*
 * Dialog that lets the player tap character portraits to set an attack order. Each tap toggles a
 * portrait index in the order list and renumbers every portrait. Initialize fills the portraits
 * from a character list and replays a previous order through the same toggle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;

public class PickAttackOrderDialogController : BasicDialogController
{
    public delegate void PickAttackOrderResultDelegate(List<int> order);

    public List<CharacterPortraitContainer_Clickable_MissionLaunch> portraits;

    /// <summary>
    /// Portrait indices in attack order; position 0 attacks first and is shown as 1.
    /// </summary>
    public List<int> order = new List<int>();

    public PickAttackOrderDialogController()
	{
	}// PickAttackOrderDialogController()

    public override void BeginScreen()
    {
        int i = 0;
        foreach (CharacterPortraitContainer_Clickable_MissionLaunch item in this.portraits)
        {
            // Copies the loop counter so each listener captures its own index instead of the
            // counter's final value.
            int index = i;
            item.button.onClick.AddListener(() => {
                clickedPortrait(index);
            });
            item.button.interactable = true;
            i++;
        }
    }// BeginScreen()

    /// <summary>
    /// For example, with order [2, 0], tapping 2 gives [0], so portrait 0 shows 1 and portrait 2,
    /// no longer ordered, shows -1 if active.
    /// </summary>
    private void clickedPortrait(int index)
    {
        if (!this.order.Contains(index))
        {
            this.order.Add(index);
        }
        else
        {
            this.order.Remove(index);
        }
        List<CharacterPortraitContainer_Clickable_MissionLaunch> list = new List<CharacterPortraitContainer_Clickable_MissionLaunch>();
        list.AddRange(this.portraits);
        for (int i = 0; i < this.order.Count; i++)
        {
            this.portraits[this.order[i]].setAttackOrder(i + 1);
            list.Remove(this.portraits[this.order[i]]);
        }
        // Portraits left out of the order are reset to -1, but only active ones; hidden slots are
        // left untouched.
        foreach (CharacterPortraitContainer_Clickable_MissionLaunch current in list)
        {
            if (current.NullSafeIsActive())
            {
                current.setAttackOrder(-1);
            }
        }
    }// clickedPortrait()

    public void Initialize(List<Character> characters, List<int> lastStageAttackOrder)
    {
        int i = 0;
        // Shows one portrait per character up to the number of portraits; extra characters are
        // dropped and unused portraits are hidden.
        while (i < characters.Count)
        {
            if (i >= this.portraits.Count)
            {
                break;
            }
            this.portraits[i].NullSafeSetActive(true);
            this.portraits[i].setCharacter(characters[i], 1);
            i++;
        }
        while (i < this.portraits.Count)
        {
            this.portraits[i].NullSafeSetActive(false);
            i++;
        }
        if (lastStageAttackOrder != null)
        {
            // Replays the previous order through the toggle, so an index listed twice ends up
            // removed.
            foreach (int current in lastStageAttackOrder)
            {
                this.clickedPortrait(current);
            }
        }
    }// Initialize()

}// PickAttackOrderDialogController : BasicDialogController
