/*
 * Registers two scenes and loads Mainmenu, which holds an inactive LoadScreen. The test then sets
 * the target scene name and activates the screen. One short frame later, LVL 1 must be the active
 * scene with its object present, and the LoadScreen must be gone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadScreenTests : GameFolder
{
    [Fact]
    public void ActivatedLoadScreenLoadsItsScene()
    {
        LoadScreen ls = null;
        SceneManager.Register("Mainmenu", () =>
        {
            var go = new GameObject("LoadScreen");
            ls = go.AddComponent<LoadScreen>();
            go.SetActive(false);
        });
        SceneManager.Register("LVL 1", () => new GameObject("Level"));
        SceneManager.LoadScene("Mainmenu");
        SceneManager.RunPending();
        Frames(0.1f);
        Assert.Equal("Mainmenu", SceneManager.GetActiveScene().name);

        ls.LoadSceneName = "LVL 1";
        ls.gameObject.SetActive(true);
        Frames(0.04f);

        Assert.Equal("LVL 1", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Level"));
        Assert.True(ls == null);
    }
}
