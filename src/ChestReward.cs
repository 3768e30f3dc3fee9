/*
 * Applies the reward selected by id when GiveReward is called, then destroys this object so the
 * same instance cannot give it twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestReward : MonoBehaviour
{
    public int id;
   
    public void GiveReward()
    {
        switch (id)
        {
            case 0:
                GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>().GainHealth();
                break;
            case 1:
                // The gold total is changed in GameManager, so WordManager's UpdateGold is called
                // afterwards.
                GameManager.AddGold(1);
                GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>().UpdateGold();
                break;
            case 2:
                break;
            case 3:
                WordManager.specialPower = true;
                break;
        }

        Destroy(gameObject);
    }
}
