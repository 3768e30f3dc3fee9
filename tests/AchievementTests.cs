using UnityEngine;
using Xunit;

public class AchievementTests
{
    [Fact]
    public void AnAchievementCompletesOnceAtItsGoal()
    {
        Engine.Reset();
        WordManager wordManager = null;
        AchievementController controller = null;
        GameObject banner = null, pop = null;
        Engine.RegisterScene("Achievements", () =>
        {
            // The controller shows a completed achievement through the WordManager it is given.
            banner = new GameObject("Banner");
            new GameObject("Frame").transform.SetParent(banner.transform);
            new GameObject("Icon", typeof(UnityEngine.UI.Image)).transform.SetParent(banner.transform);
            new GameObject("Name", typeof(UnityEngine.UI.Text)).transform.SetParent(banner.transform);
            banner.SetActive(false);
            pop = new GameObject("Pop", typeof(Animator));
            new GameObject("Label", typeof(UnityEngine.UI.Text)).transform.SetParent(pop.transform);
            // Left inactive: only its achievement display is used here.
            var holder = new GameObject("WordManager");
            holder.SetActive(false);
            wordManager = holder.AddComponent<WordManager>();
            wordManager.achievementBanner = banner;
            wordManager.achievementPop = pop.GetComponent<Animator>();
            controller = new GameObject("AchievementController").AddComponent<AchievementController>();
            controller.achievements = new[] { new Achievement { name = "Combo Wombo", goal = 100 } };
        });
        Engine.LoadScene("Achievements");
        controller.ResetData();
        Assert.Equal(0, Engine.Errors);

        controller.UpdateAchievements("Combo Wombo", 60, wordManager);
        Assert.False(controller.achievements[0].isCompleted);
        Assert.False(banner.activeSelf);

        controller.UpdateAchievements("Combo Wombo", 100, wordManager);
        Assert.True(controller.achievements[0].isCompleted);
        Assert.Equal("Combo Wombo", banner.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Expand", pop.GetComponent<Animator>().currentState);

        banner.SetActive(false);
        pop.GetComponent<Animator>().currentState = null;
        controller.UpdateAchievements("Combo Wombo", 500, wordManager);
        Assert.False(banner.activeSelf);
        Assert.Null(pop.GetComponent<Animator>().currentState);
        Assert.Equal(100, controller.achievements[0].value);
    }
}
