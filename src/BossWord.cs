/*
 * Tracks typing progress on a boss's word: either one string in spelling mode, or an ordered array
 * of words typed one after another. typeIndex counts letters typed in the current word, and
 * stringIndex selects the array entry. Callers read GetNextLetter, call TypeLetter on a match and
 * then WordTyped to advance. Along the way it plays player cast animations, scores syllables and
 * appends finished words through WordManager.AddSpace.
 */
using UnityEngine;

[System.Serializable]
public class BossWord {
    public string[] word;
    public string str;
    public int typeIndex;
    private int stringIndex;
    private int castNum;
    private bool spelling;
    private Animator animator;
    private WordManager wordManager;
    private WordDisplay display;

    public BossWord(string _word, WordDisplay _display) {
        typeIndex = 0;
        stringIndex = 0;
        spelling = true;
        str = _word;
        display = _display;
        display.SetWord(str);
        animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
    }

    public BossWord(string[] _word, WordDisplay _display) {
        typeIndex = 0;
        stringIndex = 0;
        spelling = false;
        word = _word;
        display = _display;
        display.SetWord(word[stringIndex]);
        animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
    }

    /// <summary>
    /// Reads word, so it applies to array mode only.
    /// </summary>
    public void ResetWord() {
        typeIndex = 0;
        display.SetWord(word[stringIndex]);
    }

    public char GetNextLetter() {
        if (!spelling) {
            // Returns '\0' once every letter of the current word has been typed.
            if (typeIndex < word[stringIndex].Length) return char.ToLower(word[stringIndex][typeIndex]);
            else return '\0';
        } else {
            if (typeIndex < str.Length) return char.ToLower(str[typeIndex]);
            else return '\0';
        }
    }

    public WordDisplay GetWordDisplay() {
        return display;
    }

    public string GetCurrentWord() {
        return word[stringIndex];
    }

    public string GetAllInitial() {
        string initials = string.Empty;
        for (int i = 0; i < word.Length; i++) {
            // Example: {"ab", "cd"} gives "ac"; an empty entry would throw here.
            initials += word[i][0];
        }
        return initials;
    }

    public string GetCastAnimation() {
        string casting;
        // Alternates, starting with "Casting 2": castNum 0 gives 1 % 2 = 1, then castNum 1 gives
        // "Casting 1".
        if ((castNum + 1) % 2 == 0) {
            casting = "Casting 1";
        } else {
            casting = "Casting 2";
        }
        castNum++;
        return casting;
    }

    public void TypeLetter() {
        typeIndex++;
        if (!spelling) {
            // The final letter of each array word plays "Casting 3" instead of the alternating
            // casts.
            if (typeIndex < word[stringIndex].Length) animator.CrossFade(GetCastAnimation(), 0.2f);
            else animator.CrossFade("Casting 3", 0.2f);
        } else animator.CrossFade(GetCastAnimation(), 0.2f); 
        display.RemoveLetter();
    }

    public bool WordTyped() {
        bool output = false;
        if (!spelling) {
            bool oneTyped = typeIndex >= word[stringIndex].Length;
            if (oneTyped) {
                typeIndex = 0;
                // Called before stringIndex++ because AddScore measures word[stringIndex], the
                // word just finished.
                AddScore();
                stringIndex++;
                if (stringIndex >= word.Length) {
                    display.RemoveWord(true);
                    output = true;
                    WordManager.AddSpace(word[stringIndex-1], stringIndex/2);
                } else {
                    // A newline follows every second word. After the second word stringIndex is 2,
                    // so "\n" is added with group 1; after the third word a space is added, also
                    // with group 1.
                    if (stringIndex%2 == 0) {
                        WordManager.AddSpace(word[stringIndex-1] + "\n", stringIndex/2);
                    } else {
                        WordManager.AddSpace(word[stringIndex-1] + " ", stringIndex/2);
                    }
                    display.SetWord(word[stringIndex]);
                    display.SpawnLightning();
                    wordManager.ClearContainer(true);
                    wordManager.bossWordActive = false;
                    output = false;
                    if (GameManager.vibrateOn) Vibration.Vibrate(100L);
                }
            }
            return output;
        } else {
            bool fullWord = typeIndex >= str.Length;
            if (fullWord) {
                display.RemoveWord(true);
            }
            return fullWord;
        }
    }

    public void AddScore() {
        // With grade 1, words of up to 6 letters count in slot 0, words of 8 or more in slot 2,
        // and 7-letter words in slot 1.
        if (word[stringIndex].Length <= 3+GameManager.grade*3) {
            ScoreManager.sylScore[0]++;
        } else if (word[stringIndex].Length >= 5+GameManager.grade*3) {
            ScoreManager.sylScore[2]++;
        } else {
            ScoreManager.sylScore[1]++;
        }
    }
}
