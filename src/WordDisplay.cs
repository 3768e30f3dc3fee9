/*
 * Drives one on-screen enemy: it shows the word in upper case, reacts to each typed letter with
 * particles, sound and optional vibration, and plays the death sequence when the word is finished.
 * Start looks up the tagged scene objects it relies on and sets the shared static fallSpeed, which
 * every new instance overwrites. Word calls SetWord, RemoveLetter, Eraser, PushBack and
 * RemoveWord. RemoveWord starts the Dead coroutine, which ends by destroying the GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WordDisplay : MonoBehaviour
{
    /// <summary>
    /// Static, so all displays share one value, set by whichever one ran Start last.
    /// </summary>
    public static float fallSpeed = 1f;

    public Text text;
    public GameObject[] projectilePrefab;
    public GameObject[] body;
    public ParticleSystem deadParticle;
    public ParticleSystem deadParticle2;
    public ParticleSystem deadParticle3;
    public ParticleSystem hitParticle;
    public bool isDead;
    public bool isBoss;
    public bool isFire;
    public bool isFreezed;
    public string word;
    public AudioClip audio;
    
    
    WordManager wordManager;
    SoundManager soundManager;
    string castAnimation;
    Vector3 colliderPos;
    Vector3 oriScale;
    ParticleSystem finishParticle;
    Transform target;
    GameObject projectile;

    /// <summary>
    /// Cached yield instructions that the coroutines reuse, so a wait does not create a new object
    /// each time.
    /// </summary>
    WaitForSeconds wait01 = new WaitForSeconds(0.1f);
    WaitForSeconds wait02 = new WaitForSeconds(0.2f);
    WaitForSeconds wait05 = new WaitForSeconds(0.5f);
    WaitForSeconds wait1 = new WaitForSeconds(1f);
    WaitForSeconds wait00033 = new WaitForSeconds(0.033f);
    
	void Start ()
    {
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
        soundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
        finishParticle = GameObject.FindGameObjectWithTag("Finish").GetComponent<ParticleSystem>();
        target = GameObject.FindGameObjectWithTag("Target").transform;
        projectile = GameObject.FindGameObjectWithTag("Lightning");

        colliderPos = GetComponent<BoxCollider>().center;
        oriScale = transform.localScale;

        // Outside mode 3 the speed rises by 0.1 per stage, from 0.8 at stage 1 to 1.7 at stage 10;
        // any other stage, including those above 10, uses 1.8.
        if (GameManager.mode != 3)
        {
            switch (GameManager.stage)
            {
                case 1:
                    fallSpeed = 0.8f;
                    break;
                case 2:
                    fallSpeed = 0.9f;
                    break;
                case 3:
                    fallSpeed = 1.0f;
                    break;
                case 4:
                    fallSpeed = 1.1f;
                    break;
                case 5:
                    fallSpeed = 1.2f;
                    break;
                case 6:
                    fallSpeed = 1.3f;
                    break;
                case 7:
                    fallSpeed = 1.4f;
                    break;
                case 8:
                    fallSpeed = 1.5f;
                    break;
                case 9:
                    fallSpeed = 1.6f;
                    break;
                case 10:
                    fallSpeed = 1.7f;
                    break;
                default:
                    fallSpeed = 1.8f;
                    break;
            }
        }
        else
        {
            // Tutorial counts 1 to 6 map to 1.0 through 1.5; any other count leaves fallSpeed at
            // its previous value.
            switch (Tutorial.GetCount())
            {
                case 1:
                    fallSpeed = 1.0f;
                    break;
                case 2:
                    fallSpeed = 1.1f;
                    break;
                case 3:
                    fallSpeed = 1.2f;
                    break;
                case 4:
                    fallSpeed = 1.3f;
                    break;
                case 5:
                    fallSpeed = 1.4f;
                    break;
                case 6:
                    fallSpeed = 1.5f;
                    break;
            }
        }
    }

    // Visual Part
    public void SetWord(string word)
    {
        // 단어 생성 표시
        text.text = word.ToUpper();
        text.color = Color.black;
        // Forces the layout under the first child's first child to update at once, so its size
        // matches the new text in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetChild(0).GetChild(0).GetComponent<RectTransform>());
        
    }

    /// <summary>
    /// Swaps each position with a random one at or after it. Int Random.Range excludes its upper
    /// bound, so randomIndex lies between i and Length - 1; for i = 0 in "abc" it picks 0, 1 or 2.
    /// </summary>
    public string Shuffle(string alpha)
    {
        char[] array = alpha.ToCharArray();
        for (int i = 0; i < alpha.Length; i++)
        {
            char temp = array[i];
            int randomIndex = UnityEngine.Random.Range(i, alpha.Length);
            array[i] = array[randomIndex];
            array[randomIndex] = temp;
        }

        return new string(array);
    }

    public void RemoveLetter()
    {
        // Calling Stop before Play restarts the hit effect even when the previous one is still
        // running.
        hitParticle.Stop();
        hitParticle.Play();
        soundManager.TypeSound(0.4f);
        // The first displayed character, already upper case from SetWord, goes to the word manager
        // before it is cut from the text.
        wordManager.SpawnWordVisual(text.text[0]);
        text.text = text.text.Remove(0, 1);
        text.color = Color.red;
        if (GameManager.vibrateOn)
            Vibration.Vibrate(30);
    }

    public void DeleteWord()
    {
        Destroy(gameObject);
    }
   
    public void RemoveWord(bool kill)
    {
        // Only a kill awards gold, sound, vibration and lightning; the death coroutine runs either
        // way.
        if (kill)
        {
            GameManager.AddGold(1);
            wordManager.UpdateGold();
            soundManager.LastSound();
            if (GameManager.vibrateOn)
                Vibration.Vibrate(100);
            SpawnLightning();
        }
        StartCoroutine(Dead());
    }

    public IEnumerator Dead()
    {
        isDead = true;
        
        // isDead is set before any wait, and the first child is hidden at once, so the letters
        // vanish while the death animation plays.
        transform.GetChild(0).gameObject.SetActive(false);
        GetComponentInChildren<Animator>().Play("Death");
        yield return wait01;
        wordManager.ClearContainer(true);
        
        yield return wait02;

        // Only ordinary enemies that are not fire lower WordManager.enemyCount; fire enemies and
        // bosses leave it unchanged.
        if (!isBoss)
        {
            if (!isFire)
            {
                WordManager.enemyCount--;
                if (GetComponent<Dragon>() != null)
                {
                    GetComponent<Dragon>().isDead = true;
                }
                else if (GetComponent<Archer>() != null)
                {
                    GetComponent<Archer>().isDead = true;
                }
                soundManager.FireSound();
                deadParticle3.Play();

                // Int Range excludes 2, so x is 0 or 1 with equal chance. Counting the first 0.3
                // s, branch 0 takes about 2.5 s and branch 1 about 2.8 s before deletion.
                int x = UnityEngine.Random.Range(0, 2);
                if (x == 0)
                {
                    yield return wait02;
                    if (audio != null)
                        soundManager.PlayOne(audio);
                    yield return wait1;
                    soundManager.CompleteSound();
                    deadParticle.Play();
                    foreach (GameObject part in body)
                        part.SetActive(false);
                    yield return wait1;
                }
                else if (x == 1)
                {
                    deadParticle2.Play();
                    yield return wait05;
                    if (audio != null)
                        soundManager.PlayOne(audio);
                    yield return wait1;
                    soundManager.CompleteSound();
                    deadParticle.Play();
                    foreach (GameObject part in body)
                        part.SetActive(false);
                    deadParticle2.Stop();
                    yield return wait1;
                }
            }
            else
            {
                // Fire enemies skip the sound sequence and are deleted about 0.8 s after the death
                // starts.
                deadParticle.Play();
                foreach (GameObject part in body)
                    part.SetActive(false);
                yield return wait05;
            }
            // The box collider's center is set 1000 units above the current position, which moves
            // the box away from the body for the remaining frames.
            GetComponent<BoxCollider>().center = new Vector3(transform.position.x, transform.position.y + 1000, transform.position.z);
        }
        else
        {
            GetComponent<BoxCollider>().center = new Vector3(transform.position.x, transform.position.y + 1000, transform.position.z);
            GetComponent<Boss>().isDead = true;
            finishParticle.Play();
            deadParticle.Play();
            deadParticle2.Play();
            soundManager.DangerSound();
            
            // Each step subtracts i from every axis, so the 40 steps remove 0 + 1 + ... + 39 = 780
            // in total, or 62.4 with the 0.08 factor, over about 1.3 s.
            if (GameManager.style < 3)
            {
                for (int i = 0; i < 40; i++)
                {   
                    transform.localScale -= new Vector3(i * 1.0f, i * 1.0f, i * 1.0f);
                
                    yield return wait00033;
                }
            }
            else
            {
                for (int i = 0; i < 40; i++)
                {
                    transform.localScale -= new Vector3(i * 0.08f, i * 0.08f, i * 0.08f);

                    yield return wait00033;
                }
            }
        }
        DeleteWord();
    }

    /// <summary>
    /// Plays the finish effect three times, 0.2 s apart, restarting it with Stop and then Play.
    /// </summary>
    IEnumerator LastHit()
    {
        finishParticle.Play();
        yield return wait02;
        finishParticle.Stop();
        finishParticle.Play();
        yield return wait02;
        finishParticle.Stop();
        finishParticle.Play();
    }

    public void SpawnLightning()
    {
        // One shared Lightning-tagged object is repositioned for every kill: it starts at the
        // target, faces this enemy, and is turned 180 degrees around y.
        projectile.transform.position = target.transform.position;
        projectile.transform.LookAt(transform);
        projectile.transform.Rotate(new Vector3(0, 180, 0));
        projectile.transform.localScale = Vector3.one;
        float lightningDistance = Vector3.Distance(target.transform.position, transform.position);
        // The x scale follows the gap, so a distance of 50 gives 0.06 * 50 = 3.
        projectile.transform.localScale = new Vector3(0.06f * lightningDistance, 1, 1);
        projectile.transform.position += Vector3.up * 5f;
        projectile.GetComponent<ParticleSystem>().Play();
    }

    public void PushBack()
    {
        // Moves the enemy 20 units along world +z.
        transform.position += Vector3.forward * 20;
    }

    public void Eraser()
    {
        // Removes the last displayed character; Word.Eraser calls this only when two or more
        // letters are still untyped.
        text.text = text.text.Remove(text.text.Length - 1, 1);
    }
}
