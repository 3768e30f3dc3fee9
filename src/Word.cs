/*
 * Tracks typing progress through one enemy word, passing each accepted letter to a WordDisplay or
 * a Container and driving the animator on the Player-tagged object. typeIndex counts typed
 * letters, while letterCount keeps the length from construction, so AddScore grades the word as
 * first issued even after BombAway, Eraser or CutBack change it. The methods beyond the
 * constructors and getters use display, which only the WordDisplay constructor assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Word
{
    public string word;

    int letterCount;
    int typeIndex;
    int castNum;
    Animator animator;
    WordDisplay display;
    Container container;
    
    public Word(string _word, WordDisplay _display)
    {
        word = _word;
        typeIndex = 0;
        letterCount = word.Length;
        display = _display;
        display.SetWord(word);
        animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
    }

    public Word(string _word, Container _container)
    {
        word = _word;
        typeIndex = 0;
        letterCount = word.Length;
        container = _container;
        container.SetWord(word);
        animator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
    }

    public void ResetWord()
    {
        typeIndex = 0;
        display.SetWord(word);
    }

    public void BombAway()
    {
        // Every character becomes the first letter: "cat" turns into "cct" and then "ccc", and
        // ResetWord restarts typing from the start.
        string firstLetter = word[0].ToString();

        for(int i = 0; i < word.Length; i++)
        {
            word = word.Remove(i, 1);
            word = word.Insert(i, firstLetter);
        }

        ResetWord();
    }

    public void PushBack()
    {
        display.PushBack();
    }

    public void Eraser()
    {
        // Drops the last letter only while at least two untyped letters remain; for "house" with
        // three typed, 5 - 3 = 2, so it becomes "hous".
        if (word.Length - typeIndex > 1)
        {
            word = word.Remove(word.Length - 1);
            display.Eraser();
        }
    }

    public void CutBack()
    {
        word = WordGenerator.GetShortWord();
        ResetWord();
    }

    public char GetNextLetter()
    {
        if (typeIndex >= word.Length)
            return '\0';
        else
            return char.ToLower(word[typeIndex]);
    }

    public WordDisplay GetWordDisplay()
    {
        return display;
    }

    public Container GetContainer()
    {
        return container;
    }

    public string GetCastAnimation()
    {
        string anim;
        // castNum 0 gives "Casting 2" and 1 gives "Casting 1", so the two casts alternate,
        // starting with "Casting 2".
        if ((castNum + 1) % 2 == 0)
            anim = "Casting 1";
        else
            anim = "Casting 2";
        castNum++;
        return anim;
    }

    public void TypeLetter()
    {
        typeIndex++;
        display.GetComponentInChildren<Animator>().Play("Hit");

        // The letter that completes the word plays "Casting 3" instead of the alternating casts.
        if (typeIndex < word.Length)
            animator.CrossFade(GetCastAnimation(), 0.2f);
        else
            animator.CrossFade("Casting 3", 0.2f);

        display.RemoveLetter();
    }

    public bool WordTyped()
    {
        bool wordTyped = (typeIndex >= word.Length);
        if (wordTyped)
        {
            AddScore();
            display.RemoveWord(true);
        }
        return wordTyped;
    }

    public void AddScore()
    {
        // With grade 1 the cut-offs are 6 and 8: up to 6 letters counts in slot 0, 8 or more in
        // slot 2, and exactly 7 in slot 1.
        if (letterCount <= 3 + GameManager.grade * 3)
            ScoreManager.sylScore[0]++;
        else if (letterCount >= 5 + GameManager.grade * 3)
            ScoreManager.sylScore[2]++;
        else
            ScoreManager.sylScore[1]++;
    }
}
