/*
 * Represents one equip slot, identified by id, that can be locked or hold a spell. Refresh shows
 * the locker overlay from SpellManager.slotState. SetSpell writes the chosen spell into the shared
 * activeSpell array and updates the icon. Lock clicks and drops are forwarded to SpellEquip, which
 * owns the unlock and equip logic.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpellSlot : MonoBehaviour, IDropHandler
{
    public int id;

    public int cost;

    public GameObject locker;

    public SpellEquip spellEquip;

    public Spell spell;

    public Image spellSprite;

    public void Refresh()
    {
        // A state of 0 means the slot is locked, so the locker overlay is shown.
        if (SpellManager.instance.slotState[id] == 0)
        {

            locker.SetActive(true);
        }
        else
        {
            locker.SetActive(false);
        }
    }
    public void SetSpell(int index)
    {
        // -1 empties the slot: it clears the spell, marks the shared entry empty and hides the
        // icon.
        if (index == -1)
        {
            spell = null;
            SpellManager.instance.activeSpell[id] = -1;
            spellSprite.gameObject.SetActive(false);

        }
        else
        {
            spell = SpellManager.instance.spellList[index];
            // The shared array stores the spell's own id field rather than the list index passed
            // in.
            SpellManager.instance.activeSpell[id] = spell.id;
            spellSprite.sprite = spell.sprite;
            spellSprite.gameObject.SetActive(true);

        }
    }

    public void OnLock()
    {
        SoundManager.instance.ButtonSound();
        spellEquip.OnLock(id);
    }

    public void Unlock()
    {
        locker.SetActive(false);
        SpellManager.instance.slotState[id] = 1;
    }
    public void OnDrop(PointerEventData data)
    {
        // Drops onto a locked slot are ignored.
        if (!locker.activeSelf)
        {
            spellEquip.OnSlot(id);
        }
    }
}
