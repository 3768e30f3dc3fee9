/*
 * Opens a reward chest. OpenChest copies the reward array into rewardList and may add the special
 * reward. Opening plays the shake and then replays the vomit animation, while Vomit pops the
 * list's first entry and spawns it as a child of the chest. The replay loop ends only once the
 * list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossChest : MonoBehaviour {
    public List<GameObject> rewardList;
    public GameObject[] reward;
    public GameObject specialReward;
    public Image background;
    public ParticleSystem glow;
    private Animator animator;

    private void Start() {
        animator = GetComponent<Animator>();
    }
    
    public void OpenChest() {
        rewardList = new List<GameObject>();
        rewardList.AddRange(reward);
        // Random.Range with ints returns 0 to 99, so 66 to 99 pass: a 34% chance.
        if (Random.Range(0, 100) > 65) rewardList.Add(specialReward);
        StartCoroutine(Opening());
    }

    IEnumerator Opening() {
        glow.gameObject.SetActive(true);
        glow.Play();
        animator.Play("ChestShake");
        yield return new WaitForSeconds(1);
        while (rewardList.Count > 0) {
            animator.Play("ChestVomit");
            yield return new WaitForSeconds(0.5f);
        }
        animator.Play("ChestClose");
        glow.gameObject.SetActive(false);
    }

    public void Vomit() {
        SoundManager.instance.RewardSound();
        Instantiate(rewardList[0], transform);
        rewardList.RemoveAt(0);
    }
}
