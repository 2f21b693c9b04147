/*
 * Checks the scene's scripts one behaviour per test, driving them as the example host does:
 * messages sent by hand, buttons queued, PlayerPrefs keys set and Engine.Frame called a counted
 * number of times. xUnit makes a new instance for each test, so the constructor gives every test a
 * fresh scene, cleared PlayerPrefs and one frame already run. Statics such as the ad counter
 * outlive a test, so counts are compared with their value at its start.
 */
using System.Linq;
using System.Numerics;
using UnityEngine;
using Xunit;

// A test a job of ../shared/JOBS.md, with its branches.
public class JobTests
{
    readonly Scene scene;
    readonly SwitchCharacter characters;
    readonly RewardedVideoChecker rewards;

    public JobTests()
    {
        // Leaves DevelopmentMode unset, which the ad and loading tests expect to behave as
        // development mode.
        PlayerPrefs.DeleteAll();
        scene = Scene.Build();
        (characters, rewards) = (scene.Switch, scene.Rewards);
        // Runs Start on every active behaviour before any test step.
        Frames(1);
    }

    static void Frames(int count) => Enumerable.Range(0, count).ToList().ForEach(_ => Engine.Frame());

    static void Send(Component to, string message, GameObject from) => to.gameObject.SendMessage(message, from.GetComponent<Collider>());

    /// <summary>
    /// Passes when the arrow's rotated +Z lies within 1e-5 of the unit vector toward the target.
    /// </summary>
    void AssertArrowFacing(Component target) =>
        Assert.True(Vector3.Distance(Vector3.Transform(Vector3.UnitZ, scene.Arrow.transform.rotation), Vector3.Normalize(target.transform.position - scene.Arrow.transform.position)) < 1e-5f);

    [Fact]
    public void PickupSwitchesOnceForFlyPlayerOnly()
    {
        Send(scene.Pickup, "OnTriggerEnter", characters.TPSCharacter);
        Assert.True(characters.TPSCharacter.activeSelf);
        Send(scene.Pickup, "OnTriggerEnter", characters.FlyingCharacter);
        Assert.True(characters.FlyingCharacter.activeSelf && !characters.TPSCharacter.activeSelf && scene.Pickup == null);
    }

    [Fact]
    public void FlyTogglesThereAndBack()
    {
        GameObject[] walking = { characters.TPSCharacter, characters.TpsCamera, characters.TPSControls };
        GameObject[] flying = { characters.FlyingCharacter, characters.FlyingCamera, characters.FlyingControls };
        characters.TpsCamera.transform.parent = characters.TPSCharacter.transform;
        // Jump leaves the walking set on; the first Fly switches to the flying set and the second
        // switches back.
        foreach ((string button, GameObject[] on, GameObject[] off) in new[] { ("Jump", walking, flying), ("Fly", flying, walking), ("Fly", walking, flying) })
        {
            (on[0].transform.position, off[0].transform.position) = (Vector3.Zero, Vector3.One);
            Input.PressButton(button);
            Frames(1);
            Assert.True(on.All(o => o.activeSelf) && !off.Any(o => o.activeSelf));
            Assert.Equal(button == "Fly", on[0].transform.position == Vector3.One);
            Assert.Equal(characters.TpsCamera.transform.position, characters.FlyingCamera.transform.position);
            Assert.Same(on[0].transform, Object.FindObjectOfType<MapCanvasController>().playerTransform);
        }
    }

    [Fact]
    public void EachHitOnAnEnemyTakesFifty()
    {
        // The pickup is no enemy and loses nothing; the two enemy hits take 100 to 50 to 0.
        foreach (GameObject hit in new[] { scene.Pickup.gameObject, scene.Enemy.gameObject, scene.Enemy.gameObject })
        {
            scene.Shot.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = hit });
        }
        Assert.Equal(0, scene.Enemy.currentHealth);
    }

    [Fact]
    public void ShotRemovesItselfAfterFiveSeconds()
    {
        // With the constructor's frame this makes 20 frames, 5 s at 0.25 s each; the test expects
        // it gone after the 21st.
        Frames(19);
        Assert.False(scene.Shot == null);
        Frames(1);
        Assert.True(scene.Shot == null);
    }

    [Fact]
    public void MineShowsTheButtonWhileAnEnemyIsInside()
    {
        foreach ((string message, GameObject from, bool shown) in new[] { ("OnTriggerEnter", characters.TPSCharacter, false), ("OnTriggerEnter", scene.Enemy.gameObject, true), ("OnTriggerExit", scene.Enemy.gameObject, false) })
        {
            Send(scene.Mine, message, from);
            Assert.Equal(shown, scene.Mine.FrozenButton.activeSelf);
        }
    }

    [Fact]
    public void FreezeKillsTheEnemyOnce()
    {
        // Taken before the freeze, while still the enemy's child.
        GameObject ice = scene.Enemy.transform.GetChild(0).gameObject;
        Send(scene.Mine, "OnTriggerEnter", scene.Enemy.gameObject);
        scene.Mine.EnableFrozenEffect();
        Assert.True(ice.activeSelf && ice.transform.parent == null && scene.Enemy.currentHealth == 0);
        Assert.Equal(new[] { "Frozen" }, scene.Level.KillTypes);
        // A second entry after the kill must leave the button hidden.
        Send(scene.Mine, "OnTriggerEnter", scene.Enemy.gameObject);
        Assert.False(scene.Mine.FrozenButton.activeSelf);
    }

    [Fact]
    public void LoadingStopsTheMenuMusicForGamePlayOutOfDevelopmentOnly()
    {
        Frames(1);
        Assert.True(scene.Loader.Loading.activeSelf);
        Assert.Equal("33%", scene.Loader.progresstext.text);
        // DevelopmentMode is still unset, so the music keeps playing.
        Frames(3);
        Assert.True(SoundManager.Instance.MainMenuSound.isPlaying);
        PlayerPrefs.SetString("DevelopmentMode", "false");
        foreach (string sceneToLoad in new[] { "Menu", "GamePlay" })
        {
            // Each build clears the engine and makes a new SoundManager whose music starts out
            // playing.
            Scene.Build(sceneToLoad);
            Frames(5);
            Assert.Equal(sceneToLoad == "Menu", SoundManager.Instance.MainMenuSound.isPlaying);
        }
    }

    [Fact]
    public void ArrowFollowsTheLastMarkerAndGoesWithTheLast()
    {
        Frames(1);
        AssertArrowFacing(scene.Markers[1]);
        // Turned by hand to the first marker, the arrow must keep facing it after the other marker
        // goes.
        scene.Arrow.UpdateTarget(scene.Markers[0].transform);
        AssertArrowFacing(scene.Markers[0]);
        Object.Destroy(scene.Markers[1].gameObject);
        Frames(1);
        AssertArrowFacing(scene.Markers[0]);
        Object.Destroy(scene.Markers[0].gameObject);
        Frames(1);
        Assert.True(scene.Arrow == null);
    }

    [Fact]
    public void MoreCoinsButtonShowsOnceActive()
    {
        Assert.False(rewards.getMoreCoinsButton.activeSelf);
        PlayerPrefs.SetString("ActiveRewardedButton", "yes");
        Frames(1);
        Assert.True(rewards.getMoreCoinsButton.activeSelf);
    }

    [Fact]
    public void FinishedVideoGivesThousandCoinsOnce()
    {
        PlayerPrefs.SetString("ActiveRewardedButton", "yes");
        PlayerPrefs.SetString("RewardedVideoFinished", "yes");
        // Both keys are set before the frames; after two, the coins read 1000 and the button is
        // hidden again.
        Frames(2);
        Assert.Equal("1000", rewards.coins.text);
        Assert.False(rewards.getMoreCoinsButton.activeSelf);
    }

    [Fact]
    public void VideoNotShownOpensTheDialogOnce()
    {
        PlayerPrefs.SetString("RewardedNotShown", "yes");
        Frames(1);
        Assert.True(rewards.rewardedNotAvailableDlg.activeSelf);
        rewards.onOk();
        // A frame after onOk the dialog stays hidden although the key is still set.
        Frames(1);
        Assert.False(rewards.rewardedNotAvailableDlg.activeSelf);
    }

    [Fact]
    public void EnablingThePanelAsksForAnAdOutOfDevelopmentOnly()
    {
        // The counter is static and outlives earlier tests, so only its change is checked.
        int asked = AdsManager.Instance.interstitialsAsked;
        scene.AdPanel.SetActive(true);
        Assert.Equal(asked, AdsManager.Instance.interstitialsAsked);
        PlayerPrefs.SetString("DevelopmentMode", "false");
        // OnEnable is sent only on a change from hidden to shown, so the panel is hidden first.
        scene.AdPanel.SetActive(false);
        scene.AdPanel.SetActive(true);
        Assert.Equal(asked + 1, AdsManager.Instance.interstitialsAsked);
    }
}
