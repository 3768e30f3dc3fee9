/*
 * Holds the persistent spell data as a singleton: spell amounts, which spell each of the 4 slots
 * holds, and which slots are unlocked. Start restores amounts and slot states from PlayerPrefs.
 * SpellEquip and SpellSlot read and change these arrays directly and call the save methods after
 * purchases and unlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellManager : MonoBehaviour
{
    public static SpellManager instance;

    public List<Spell> spellList;

    public int[] activeSpell = new int[4] { -1, -1, -1, -1 };

    /// <summary>
    /// 1 means unlocked and 0 means locked; slot 0 starts unlocked and is never reloaded from
    /// PlayerPrefs.
    /// </summary>
    public int[] slotState = new int[4] { 1, 0, 0, 0 };

    public int[] lockCost = new int[4] { 0, 200, 100, 50 };

    /// <summary>
    /// The first instance survives scene loads; any later duplicate destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
    }
    private void Start()
    {

        // Spell amounts default to 1 when no saved value exists; slots 1 to 3 default to locked.
        for (int i = 0; i < 10; i++)
        {
            spellList[i].amount = PlayerPrefs.GetInt("spell" + i, 1);
            if (i > 0 && i < 4)
            {
                slotState[i] = PlayerPrefs.GetInt("slot" + i, 0);
            }

            
        }
    }

    public void AddSpell(int id,int amount)
    {
        spellList[id].amount += amount;
    }
    public int GetLockCost()
    {
        int count = 0;

        for (int i = 0; i < 4; i++)
        {
            if (slotState[i] == 0)
            {
                count++;
            }
        }
        // The cost is indexed by the number of locked slots: with states {1,0,0,0} there are 3
        // locked, so the cost is 50; with 2 locked it is 100; with 1 locked it is 200.
        return lockCost[count];
    }
    public Spell GetSpellFromSlot(int slotId)
    {
        int spellId = activeSpell[slotId];

        return spellList[spellId];
    }
    public void SaveSpell()
    {
        SpellData data = new SpellData();

        for (int i = 0; i < 10; i++)
        {
            data.dataList.Add(spellList[i].amount);
            PlayerPrefs.SetInt("spell" + i, spellList[i].amount);
        }

        string json = JsonUtility.ToJson(data);
    }

    public void SaveLock()
    {
        SpellData data = new SpellData();

        for (int i = 0; i < 4; i++)
        {
            data.dataList.Add(slotState[i]);
        }
        string json = JsonUtility.ToJson(data);
    }

    /// <summary>
    /// Returns the first other slot already holding this spell, or -1 if there is none, so the
    /// caller can clear it.
    /// </summary>
    public int CheckDuplicateSpell(int slot, int spell)
    {
        for (int i = 0; i < 4; i++)
        {
            if (i != slot)
            {
                if (activeSpell[i] == spell)
                {
                    return i;
                }
            }
        }
        return -1;
    }
    
}

[System.Serializable]
public class Spell
{
    public string name;

    public int id;

    public int amount;

    public Sprite sprite;
}

[System.Serializable]
public class SpellData
{
    public List<int> dataList = new List<int>();
}
