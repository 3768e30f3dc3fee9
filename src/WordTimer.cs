using UnityEngine;

//The Timer that decides when a word should be spawned
public class WordTimer : MonoBehaviour
{
    /// These are the delay times for words depending on the grade the word is at (Noob, Easy, Medium, Hard)

    [System.Serializable]
    public class DelayTime
    {
        public string grade;
        public float delay;
    }

    public DelayTime[] wordDelay;

    private int lvl;

    private float nextWordTime;
    private float speed;

    public WordManager wordManager;
    public Spawner spawner;

    void Start()
    {
        //For how long before the first word
        if(GameManager.mode >= 2)
        {
            lvl = 17;
        }
        else
        {
            // Example: mode 1, grade 3 gives 8 + 3 = 11; modes 2 and up always use 17.
            lvl = (GameManager.mode * 8) + GameManager.grade;
        }
        // The first word comes three seconds after start, not after the regular delay.
        nextWordTime = Time.time + 3;

        //For the speed of the words
        if(GameManager.mode == 3)
        {
            // These values must match Restart, which resets speed the same way.
            speed = 4f;
        }
        else
        {
            speed = 4.5f;
        }
    }

    void Update()
    {
        //if not paused/the timer freeze isn't active/not in a boss stage/the game isn't over/this arc isn't cleared
        if(!wordManager.GetIsPaused() && !WordManager.freeze && !(WordManager.bossStage || wordManager.GetOver() || wordManager.cleared))
        {
            //if the current delay(necessary for things like the event stage) has passed for the next word
            if (Time.time >= nextWordTime)
            {
                //if this is at least the Balrog stage(4th)
                //and if the elite word enemy has been unlocked
                if (GameManager.stage > 4 && Tutorial.eliteUnlocked)
                {
                    // Exactly one word spawns per tick; an elite replaces the normal word only
                    // when the roll is under 0.2 and no elite is up.
                    float roll = Random.Range(0f, 1f);
                    //80% chance it won't be an elite word enemy
                    if (roll >= 0.2f)
                    {
                        wordManager.AddWord();
                    }
                    //20% chance it could be an elite word enemy but
                    //must wait on the previous one to be defeated first
                    else if (wordManager.eliteUp == false)
                    {
                        wordManager.AddElite();
                    }
                    else
                    {
                        wordManager.AddWord();
                    }
                }

                //otherwise it will always just spawn a word
                else
                {
                    wordManager.AddWord();
                }
                //updates the time for which it'll check against "Time.time"
                nextWordTime = Time.time + speed;

            }
        }

        //spawns the boss if at a boss stage
        else if (WordManager.bossStage && !WordManager.bossUp && WordManager.canSpawn)
        {
            if (!wordManager.GetOver())
            {
                // This repeats every frame while bossUp stays false and canSpawn stays true, and
                // nextWordTime is not pushed forward on these frames.
                wordManager.AddBoss();
            }
        }

        //in case it needs to reset time(final arc)
        else
        {
            // While paused, frozen, over, cleared or in a boss stage, the next word time moves
            // forward each frame so that time doesn't count toward the delay.
            nextWordTime += Time.deltaTime;
        }
    }

    /// for resetting the speed
    public void Restart()
    {
    //For the speed of the words
        if(GameManager.mode == 3)
        {
            speed = 4f;
        }
        else
        {
            speed = 4.5f;
        }
    }

    /// setter for speed
    public void SetSpeed(float amount)
    {
        // A new speed only takes effect after the next word spawns, because nextWordTime is
        // already set.
        speed = amount;
    }
}
