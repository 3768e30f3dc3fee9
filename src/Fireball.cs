/*
 * A projectile that homes on the Player-tagged object at half its speed, turned so its forward
 * axis points away from the target. It halts while the game is paused, frozen or over, or while
 * its WordDisplay is dead or frozen. Unless it is an arrow, it also flips through two texture
 * sequences on its materials, changing frame every five rendered frames.
 */
using UnityEngine;

public class Fireball : MonoBehaviour
{
    public float speed;
    public WordDisplay wordDisplay;

    public int num;
    public Texture[] texture1;
    public Texture[] texture2;
    public Material material1;
    public Material material2;
    public Transform ball;

    Transform target;
    WordManager wordManager;
    public bool isArrow;


    // Use this for initialization
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(target);
        // Facing is applied every frame, so a halted projectile still turns toward the player.
        transform.Rotate(new Vector3(0, 180, 0));

        if (!wordManager.GetIsPaused() && !WordManager.freeze && !wordDisplay.isDead && !wordManager.GetOver() && !wordDisplay.isFreezed)
        {
            transform.LookAt(target);
            transform.Rotate(new Vector3(0, 180, 0));
            float step = (speed * 0.5f) * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);
        }

        if (!isArrow)
        {
            // num counts frames. With 4 textures it wraps once it reaches 19, so num stays between
            // 0 and 18 and num / 5 stays between 0 and 3. texture2 must be at least as long as
            // texture1.
            num++;
            if (num >= (texture1.Length * 5) - 1)
            {
                num = 0;
            }

            material1.mainTexture = texture1[num / 5];
            material2.mainTexture = texture2[num / 5];
        }
    }
}
