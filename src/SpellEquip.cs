/*
 * Drives the spell equip screen: buying random spellbooks, unlocking spell slots and assigning
 * spells to slots. Spell counts, slot states and active slots live on the SpellManager singleton;
 * this class updates them, writes gold and slot state to PlayerPrefs, and calls RefreshDisplay to
 * redraw the slots, books and gold. A drag from a SpellItem sets selectedSpell through OnSelect,
 * and a drop onto a SpellSlot then calls OnSlot to equip it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpellEquip : MonoBehaviour
{
    public SpellSlot[] spellSlot;
    public SpellItem[] spellbooks;
    public GameObject unlockScreen;
    public GameObject purchaseScreen;
    public GameObject rewardScreen;
    public Animator reward;

    public Image[] books;

    public Text goldText;
    public Text unlockText;
    public Button unlockButton;
    public Button purchasedButton;
    int selectedSlot;
    /// <summary>
    /// -1 means no spell is selected; OnSlot does nothing until a spell index is set.
    /// </summary>
    int selectedSpell = -1;
    public void RefreshDisplay()
    {
        goldText.text = GameManager.GetGold().ToString();

        for (int i = 0; i < spellSlot.Length; i++)
        {
            spellSlot[i].Refresh();
        }
        for (int i = 0; i < spellbooks.Length; i++)
        {
            spellbooks[i].Refresh();
        }
        // 25 gold is the chest price that BuySkill deducts.
        if (GameManager.GetGold() >= 25)
        { purchasedButton.interactable = true; }
        else
            purchasedButton.interactable = false;
    }
    public void OnChest()
    {
        SoundManager.instance.ButtonSound();
        purchaseScreen.SetActive(true);

    }
    public void BuySkill()
    {
        SoundManager.instance.ButtonSound();
        purchaseScreen.SetActive(false);
        GameManager.AddGold(-25);
        List<int> list = new List<int>();
        
        // Draws 5 distinct indices from 0 to 8 by redrawing any repeat, adds one copy of each
        // spell, and shows each drawn spell's sprite in books[0] to books[4].
        for (int i = 0; i < 5; i++)
        {
            
            int rand = Random.Range(0, 9);
            while (list.Contains(rand))
            {
                rand = Random.Range(0, 9);
            }
            list.Add(rand);
            
        }
        for (int i = 0; i < list.Count; i++)
        {
            books[i].sprite = SpellManager.instance.spellList[list[i]].sprite;
            SpellManager.instance.AddSpell(list[i], 1);
        }
        reward.Play("Reward");
        PlayerPrefs.SetInt("playerGold", GameManager.GetGold());
        SpellManager.instance.SaveSpell();
        RefreshDisplay();
    }
    public void OnLock(int id)
    {
        selectedSlot = id;

        unlockScreen.SetActive(true);

        unlockText.text = "Unlock this slot for " + SpellManager.instance.GetLockCost() + " gold ?";

        // The button is enabled only when gold covers the current cost, which depends on how many
        // slots are still locked.
        unlockButton.interactable = GameManager.GetGold() >= SpellManager.instance.GetLockCost();
    }

    public void OnSlot(int id)
    {
        // A spell is equipped only if the slot's locker is hidden and a spell is selected.
        if (!(spellSlot[id].locker.activeSelf) && selectedSpell != -1)
        {
            // A spell may occupy only one slot, so any other slot already holding it is cleared
            // first.
            int slot = SpellManager.instance.CheckDuplicateSpell(id, selectedSpell);

            if (slot >= 0)
            {
                spellSlot[slot].SetSpell(-1);
            }

            spellSlot[id].SetSpell(selectedSpell);
            selectedSpell = -1;
            // Passing -1 matches no book index, so every highlight is turned off.
            OnSelect(-1);
        }
    }

    public void Unlock()
    {
        SoundManager.instance.ButtonSound();
        if (GameManager.GetGold() >= SpellManager.instance.GetLockCost())
        {
            unlockScreen.SetActive(false);

            GameManager.AddGold(-SpellManager.instance.GetLockCost());
            spellSlot[selectedSlot].Unlock();
            PlayerPrefs.SetInt("playerGold", GameManager.GetGold());
            // This is the same key that SpellManager.Start reads back for slots 1 to 3.
            PlayerPrefs.SetInt("slot" + selectedSlot, SpellManager.instance.slotState[selectedSlot]);

            SpellManager.instance.SaveLock();
        }
        RefreshDisplay();
    }

    public void OnSelect(int index)
    {
        selectedSpell = index;

        // Sends every book Select(true) for the chosen index and Select(false) for the rest.
        for (int i = 0; i < 10; i++)
        {
            spellbooks[i].Select(i == index);
        }
    }
    public void Deselect()
    {
        selectedSpell = -1;
    }
}
