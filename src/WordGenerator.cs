/*
 * Serves words through static methods from the lists that JsonData loads. Awake sets listIndex to
 * mode * 8 + grade, and Start copies the word, elite and boss arrays from JsonData.instance, so
 * the getters need Start to have run first. Each JSonWord entry holds one word per list field, and
 * listIndex chooses which field is read. In modes 2 and above, GetRandomWord replaces listIndex on
 * every attempt, which also changes the field that GetShortWord reads afterwards.
 */
using System;
using UnityEngine;

public class WordGenerator : MonoBehaviour
{
    static string[][][] bossList;
    static string[][] eliteList;

    static JSonWord[] myWordList;

    /// <summary>
    /// Shared by GetRandomWord and GetShortWord; for mode 1 and grade 2 it is 1 * 8 + 2 = 10, which
    /// reads syllabus3.
    /// </summary>
    static int listIndex;

    public static WordGenerator instance;


    public static string GetRandomWord()
    {
        string word = null;
        bool isWordOk = false;

        // The loop ends only once a non-null word is drawn and, in modes 2 and above, that word
        // also fits the stage's length range.
        while(!isWordOk)
        {
            if (GameManager.mode >= 2)
            {
                // Int Range excludes 16, so random draws cover lists 0 to 15, and case 16 is
                // reached only through the value set in Awake.
                listIndex = UnityEngine.Random.Range(0, 16);
            }
           
            // Bound comes from the list at listIndex, but the entry is read at index, so every list
            // length must fit within myWordList.
            int index = UnityEngine.Random.Range(0, myWordList[listIndex].listLength);

            switch (listIndex)
            {
                case 0:
                    // A null entry repeats the loop, and skips the length checks below.
                    word = myWordList[index].spelling1;
                    break;
                case 1:
                    word = myWordList[index].spelling2;
                    break;
                case 2:
                    word = myWordList[index].spelling3;
                    break;
                case 3:
                    word = myWordList[index].spelling4;
                    break;
                case 4:
                    word = myWordList[index].spelling5;
                    break;
                case 5:
                    word = myWordList[index].spelling6;
                    break;
                case 6:
                    word = myWordList[index].spelling7;
                    break;
                case 7:
                    word = myWordList[index].spelling8;
                    break;
                case 8:
                    word = myWordList[index].syllabus1;
                    break;
                case 9:
                    word = myWordList[index].syllabus2;
                    break;
                case 10:
                    word = myWordList[index].syllabus3;
                    break;
                case 11:
                    word = myWordList[index].syllabus4;
                    break;
                case 12:
                    word = myWordList[index].syllabus5;
                    break;
                case 13:
                    word = myWordList[index].syllabus6;
                    break;
                case 14:
                    word = myWordList[index].syllabus7;
                    break;
                case 15:
                    word = myWordList[index].syllabus8;
                    break;
                case 16:
                    word = myWordList[index].syllabus9;
                    break;
                default:
                    // An unmatched listIndex yields an empty string, which counts as non-null and
                    // ends the loop outside modes 2 and above.
                    word = string.Empty;
                    break;
            }

            if (word != null)
                isWordOk = true;
            else
                isWordOk = false;

            if (GameManager.mode >= 2 && word != null)
            {
                bool lengthOk = false;
                // For example, stage 4 keeps words of 4 to 8 letters, while stages above 9, and
                // stages 0 or below, require 10 or more letters.
                switch (GameManager.stage)
                {
                    case 1:
                        lengthOk = (word.Length <= 3);
                        break;
                    case 2:
                        lengthOk = (word.Length <= 5);
                        break;
                    case 3:
                        lengthOk = (word.Length >= 3 && word.Length <= 6);
                        break;
                    case 4:
                        lengthOk = (word.Length >= 4 && word.Length <= 8);
                        break;
                    case 5:
                        lengthOk = (word.Length >= 4 && word.Length <= 10);
                        break;
                    case 6:
                        lengthOk = (word.Length >= 6 && word.Length <= 10);
                        break;
                    case 7:
                        lengthOk = (word.Length >= 6 && word.Length <= 12);
                        break;
                    case 8:
                        lengthOk = (word.Length >= 8 && word.Length <= 12);
                        break;
                    case 9:
                        lengthOk = (word.Length >= 8 && word.Length <= 14);
                        break;
                    default:
                        lengthOk = (word.Length >= 10);
                        break;
                }

                if (lengthOk)
                    isWordOk = true;
                else
                    isWordOk = false;
            }
        }

        return word;
    }

    public static string GetFireWord()
    {
        // The range bound comes from entry 17's listLength, and the word comes from the drawn
        // entry's projectile1 field.
        int index = UnityEngine.Random.Range(0, myWordList[17].listLength);

        return myWordList[index].projectile1;
    }

    public static string[] GetEliteWord()
    {
        // Picks one row of eliteList, each with equal chance.
        int index = UnityEngine.Random.Range(0, eliteList.Length);

        return eliteList[index];
    }

    public static string[] GetBossWord()
    {
        // randomIndex is 0 to 5. Stages 2 to 10 map to rows 0 to 8, so stage 5 reads row 3, and
        // every stage above 10 reads row 9.
        int randomIndex = UnityEngine.Random.Range(0, 6);

        if (GameManager.stage <= 10)
            return bossList[GameManager.stage - 2][randomIndex];
        return bossList[9][randomIndex];
    }

    public static string GetShortWord()
    {
        string word = string.Empty;
        // Only entries 0 to 14 are chosen; listIndex above 10 leaves the result empty.
        int index = UnityEngine.Random.Range(0, 15);

        // Reads the current listIndex, so in modes 2 and above the result depends on the value
        // GetRandomWord last left.
        switch (listIndex)
        {
            case 0:
                word = myWordList[index].spelling1;
                break;
            case 1:
                word = myWordList[index].spelling2;
                break;
            case 2:
                word = myWordList[index].spelling3;
                break;
            case 3:
                word = myWordList[index].spelling4;
                break;
            case 4:
                word = myWordList[index].spelling5;
                break;
            case 5:
                word = myWordList[index].spelling6;
                break;
            case 6:
                word = myWordList[index].spelling7;
                break;
            case 7:
                word = myWordList[index].spelling8;
                break;
            case 8:
                word = myWordList[index].syllabus1;
                break;
            case 9:
                word = myWordList[index].syllabus2;
                break;
            case 10:
                word = myWordList[index].syllabus3;
                break;
        }

        return word;
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static reference, so destroying a second copy
        // keeps the first one registered.
        if (instance == this)
        {
            instance = null;
        }
    }

    private void Awake()
    {
        // The first WordGenerator to wake registers itself; later ones leave instance unchanged
        // but still reset listIndex.
        if (instance == null)
        {
            instance = this;
        }

        listIndex = GameManager.mode * 8 + GameManager.grade;
        
    }

    void Start()
    {
        myWordList = JsonData.instance.myWordList;
        bossList = JsonData.instance.bossList;
        eliteList = JsonData.instance.eliteList;
    }
}
