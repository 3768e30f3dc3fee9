using UnityEngine;

public class BubbleParticle : MonoBehaviour {
    public WordManager wordManager;
    public particleAttractorLinear attractor;
    public Animator animator;
    public bool typed;

    // Start is called before the first frame update
    void Start() {
        // Only typed bubbles animate and are drawn toward the Score object.
        animator.enabled = typed;
        attractor.enabled = typed;
        attractor.target = GameObject.FindGameObjectWithTag("Score").transform;
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
        // Lives for the particle duration plus one second.
        Destroy(gameObject, GetComponent<ParticleSystem>().main.duration + 1);
    }

    // Update is called once per frame
    void Update() {
        if (!typed) {
            // Untyped bubbles do not fly to the score and are removed about a second after
            // appearing.
            Destroy(gameObject, 1f);
        }
    }
}
