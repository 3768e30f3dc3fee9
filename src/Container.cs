/*
 * Builds a falling row of letter bubbles for one word and drives what happens to it. SetWord
 * creates one letter child per matched character and pulls the row left if it would run past the
 * right edge. Update moves the row down unless the game is paused or globally frozen. As letters
 * are typed, RemoveLetter marks each child by index with a lightning bolt and animations, and
 * WaitRemoveWord ends the word with particles, a sound and delayed destruction. The manager and
 * spawner references come from tagged scene objects in Start, so those objects must exist before
 * the first Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.LightningBolt;

public class Container : MonoBehaviour
{
    public AlphabetToGameObject[] alphabetMap;
    public AlphabetSprite[] spriteMap;
    public FallingSpeed[] fallSpeed;
    public GameObject lightningPrefab;
    public GameObject particlePrefab;
    public GameObject letterPrefab;
    public Sprite[] bubble;

    WordManager wordManager;
    SoundManager soundManager;
    public Spawner spawner;
    int lvl;
    /// <summary>
    /// Set by SetWord and used by SpawnStar as the number of letter children to burst.
    /// </summary>
    int length; // length of string

    [System.Serializable]
    public class AlphabetToGameObject
    {
        public char alphabet;
        public GameObject prefab;
    }

    [System.Serializable]
    public class AlphabetSprite
    {
        public char alphabet;
        public Sprite[] sprite;
        public Sprite skeleton; //skeleton
    }

    [System.Serializable]
    public class FallingSpeed
    {
        public string grade;
        public float speed;
    }

    // Use this for initialization
    void Start()
    {
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
        soundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
        spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>();

        if (GameManager.mode == 2)
        {
            lvl = 17;
        }
        else
        {
            lvl = (GameManager.mode * 8) + GameManager.grade;
        }
    }

    void Update()
    {
        if (!wordManager.GetIsPaused() && !WordManager.freeze)
        {
            // Translate defaults to the object's own space, so the row falls 100 units per second
            // along its local down axis.
            transform.Translate(0, -100 * Time.deltaTime, 0);
        }
    }

    /// <summary>
    /// Each character is matched case-insensitively against spriteMap entries, so map letters must
    /// be stored in lower case to match. A character with no entry is skipped and creates no child,
    /// while the letters that are created keep their slot at 100 units per string index.
    /// </summary>
    public void SetWord(string str)
    {
        length = str.Length;

        for (int i = 0; i < str.Length; i++)
        {
            float distance = transform.position.x + (i * 100);
            Vector3 spawnPoint = new Vector3(distance, transform.position.y);
            for (int j = 0; j < spriteMap.Length; ++j)
            {
                if (char.ToLower(str[i]) == spriteMap[j].alphabet)
                {
                    var letter = Instantiate(letterPrefab, spawnPoint, Quaternion.identity, transform);

                    // Child 1 shows the letter glyph for the current GameManager.style, and child
                    // 2 shows its skeleton, which RemoveLetter reveals later.
                    letter.transform.GetChild(1).GetComponent<Image>().sprite = spriteMap[j].sprite[GameManager.style];
                    letter.transform.GetChild(2).GetComponent<Image>().sprite = spriteMap[j].skeleton;

                    // The bubble frame depends on position: bubble[3] for a one-letter word,
                    // otherwise [0] for the first letter, [2] for the last and [1] between. For
                    // "cat" this gives 0, 1, 2.
                    if (str.Length == 1)
                    {
                        letter.transform.GetComponent<Image>().sprite = bubble[3];
                    }
                    else if (i == 0)
                    {
                        letter.transform.GetComponent<Image>().sprite = bubble[0];
                    }
                    else if (i == str.Length - 1)
                    {
                        letter.transform.GetComponent<Image>().sprite = bubble[2];
                    }
                    else
                    {
                        letter.transform.GetComponent<Image>().sprite = bubble[1];
                    }

                    break;
                }
            }
        }

        // Passes the x of the last letter slot: starting at x 1000 with 5 letters, this is 1000 +
        // 4 × 100 = 1400.
        CheckPosition(transform.position.x + ((str.Length - 1) * 100));
    }

    public void CheckPosition(float x)
    {
        // If the last letter would sit beyond x 1380, the whole row moves left by the overflow. In
        // the 1400 example it moves 20 units left, to x 980.
        float lastX = 1380;

        if (x > lastX)
        {
            float dis = x - lastX;
            transform.position = new Vector3(transform.position.x - dis, transform.position.y);
        }
    }

    /// <summary>
    /// i is a child index, not a string index. The glyph is hidden and the skeleton shown after
    /// both play their "Typed" animation, and the device vibrates only when GameManager.vibrateOn
    /// is set.
    /// </summary>
    public void RemoveLetter(int i)
    {
        GameObject letter = transform.GetChild(i).gameObject;

        SpawnLightning(letter);
        
        letter.transform.GetChild(1).GetComponent<Animator>().Play("Typed");
        letter.transform.GetChild(2).GetComponent<Animator>().Play("Typed");
        letter.transform.GetChild(1).GetComponent<Image>().enabled = false;
        letter.transform.GetChild(2).GetComponent<Image>().enabled = true;
        
        if (GameManager.vibrateOn)
        {
            Handheld.Vibrate();
        }
    }

    public void SpawnLightning(GameObject letter)
    {
        // The bolt runs from the Player-tagged object to the typed letter and is destroyed after
        // 0.1 seconds.
        GameObject lightning = Instantiate(lightningPrefab);
        lightning.GetComponent<LightningBoltScript>().StartObject = GameObject.FindGameObjectWithTag("Player");
        lightning.GetComponent<LightningBoltScript>().EndObject = letter;

        Destroy(lightning, 0.1f);
    }
    /// <summary>
    /// RemoveWord and DeleteWord both destroy the whole row immediately, including all its letter
    /// children.
    /// </summary>
    public void RemoveWord()
    {
        Destroy(gameObject);
    }

    public void DeleteWord()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Stars are spawned with typed set to true and the sound plays at once, while the row itself
    /// is destroyed 0.2 seconds later by WaitDelay.
    /// </summary>
    public void WaitRemoveWord()
    {
        SpawnStar(true);
        StartCoroutine(WaitDelay());
        soundManager.CompleteSound();
    }

    public void SpawnStar(bool typed)
    {
        // Uses the first length children as the letters, with one particle placed at each.
        for(int i=0; i<length; ++i)
        {
            var particle = Instantiate(particlePrefab, transform.GetChild(i).transform.position, Quaternion.identity);
            particle.GetComponent<BubbleParticle>().typed = typed;
        }        
    }

    public IEnumerator WaitDelay()
    {
        yield return new WaitForSeconds(0.2f);

        RemoveWord();
    }
}
