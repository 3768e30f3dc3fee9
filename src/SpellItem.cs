/*
 * Shows one spellbook from SpellManager.spellList, with its owned amount and sprite, as a
 * draggable item. Starting a drag selects this spell on the SpellEquip. During the drag a copy of
 * the sprite follows the pointer, and it is hidden again when the drag ends; the drop itself is
 * handled by SpellSlot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class SpellItem : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int id;
    public Text amountText;
    public Image spellImage;
    public GameObject highlight;
    public Spell mySpell;
    public SpellEquip spellEquip;
    public Image dragImage;

    public void Refresh()
    {
        mySpell = SpellManager.instance.spellList[id];
        amountText.text = mySpell.amount.ToString();
        spellImage.sprite = mySpell.sprite;
        dragImage.sprite = mySpell.sprite;
    }

    public void Select(bool show)
    {
        highlight.SetActive(show);
    }
    /// <summary>
    /// The selection must be made at drag start so that a SpellSlot's OnDrop finds selectedSpell
    /// already set.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        spellEquip.OnSelect(id);
    }

    public void OnDrag(PointerEventData eventData)
    {
        dragImage.gameObject.SetActive(true);
        // Converts the pointer to world space and sets z to 0, so the drag image follows the
        // pointer.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        dragImage.transform.position = new Vector3(pos.x, pos.y, 0);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Puts the image back at 60 units right of its parent before hiding it, ready for the next
        // drag.
        dragImage.transform.localPosition = Vector3.right * 60;
        dragImage.gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }
}
