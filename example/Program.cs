// The example host: builds the scene in code (the tests build it too) and plays each job once.
using System;
using System.Numerics;
using System.Reflection;
using Invector;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static void Main()
    {
        // "DevelopmentMode" is set before the build so every step sees it; the tests expect
        // "false" to make enabling the ad panel ask for an interstitial and loading GamePlay stop
        // the menu music.
        PlayerPrefs.SetString("DevelopmentMode", "false");
        Scene scene = Scene.Build();
        GameObject walking = scene.Switch.TPSCharacter, flying = scene.Switch.FlyingCharacter, mine = scene.Mine.gameObject;
        // Calls Start on each active behaviour, then Update; Awake and OnEnable already ran inside
        // AddComponent.
        Engine.Frame();
        // No physics runs, so the host sends the trigger itself; SendMessage reaches private
        // methods too.
        scene.Pickup.gameObject.SendMessage("OnTriggerEnter", flying.GetComponent<Collider>());
        Console.WriteLine($"1 pickup: flying {flying.activeSelf}, walking {walking.activeSelf}, pickup gone {scene.Pickup == null}");
        // The tests expect Fly to move the body it shows to the place of the one it hides, so
        // walking should reappear here.
        flying.transform.position = new Vector3(4, 9, 4);
        // Only queued: the next Engine.Frame makes it the down button for that frame alone.
        Input.PressButton("Fly");
        Engine.Frame();
        Console.WriteLine($"2 Fly: walking {walking.activeSelf} at {walking.transform.position}, camera {scene.Switch.TpsCamera.activeSelf}, flying {flying.activeSelf}, map on walking {UnityEngine.Object.FindObjectOfType<MapCanvasController>().playerTransform == walking.transform}");
        // The tests expect each hit on an enemy to take 50, so health goes from 100 to 50.
        scene.Shot.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = scene.Enemy.gameObject });
        Console.WriteLine($"3 hit: enemy health {scene.Enemy.currentHealth}");
        Collider enemy = scene.Enemy.GetComponent<Collider>();
        mine.SendMessage("OnTriggerEnter", enemy);
        bool shown = scene.Mine.FrozenButton.activeSelf;
        mine.SendMessage("OnTriggerExit", enemy);
        Console.WriteLine($"5 mine: button on enter {shown}, on exit {scene.Mine.FrozenButton.activeSelf}");
        GameObject ice = scene.Enemy.transform.GetChild(0).gameObject;
        // Sent in again after the exit so the mine holds the enemy when the effect runs; the tests
        // expect the ice shown and detached, health 0 and one "Frozen" kill.
        mine.SendMessage("OnTriggerEnter", enemy);
        scene.Mine.EnableFrozenEffect();
        Console.WriteLine($"6 freeze: ice {ice.activeSelf}, detached {ice.transform.parent == null}, health {scene.Enemy.currentHealth}, kills {scene.Level.KillTypes.Count} {scene.Level.KillTypes[0]}");
        UnityEngine.Object.Destroy(scene.Markers[1].gameObject);
        Engine.Frame();
        // The arrow sits at the origin, so toward the marker at (3, 0, 0) the rotated +Z comes out
        // as (1, 0, 0).
        Vector3 facing = Vector3.Transform(Vector3.UnitZ, scene.Arrow.transform.rotation);
        UnityEngine.Object.Destroy(scene.Markers[0].gameObject);
        Engine.Frame();
        // Destroy only flags an object, so the marker's position still reads; == counts a
        // destroyed object as null.
        Console.WriteLine($"8 arrow: facing {facing:0.##} toward {scene.Markers[0].transform.position} after the last went; none left, gone {scene.Arrow == null}");
        PlayerPrefs.SetString("ActiveRewardedButton", "yes");
        Engine.Frame();
        Console.WriteLine($"9 more coins button {scene.Rewards.getMoreCoinsButton.activeSelf}");
        PlayerPrefs.SetString("RewardedVideoFinished", "yes");
        Engine.Frame();
        Console.WriteLine($"10 video finished: coins {scene.Rewards.coins.text}, button {scene.Rewards.getMoreCoinsButton.activeSelf}");
        PlayerPrefs.SetString("RewardedNotShown", "yes");
        Engine.Frame();
        bool dialog = scene.Rewards.rewardedNotAvailableDlg.activeSelf;
        scene.Rewards.onOk();
        Console.WriteLine($"11 not available dialog {dialog}, after OK {scene.Rewards.rewardedNotAvailableDlg.activeSelf}");
        // The panel was hidden, so this change sends OnEnable to its script.
        scene.AdPanel.SetActive(true);
        Console.WriteLine($"12 ad panel on: interstitials asked {AdsManager.Instance.interstitialsAsked}");
        // Printed late: seven frames have run by now, more than the five the tests give a fresh
        // build before GamePlay stops the music.
        Console.WriteLine($"7 loading: {scene.Loader.progresstext.text}, panel {scene.Loader.Loading.activeSelf}, menu music {SoundManager.Instance.MainMenuSound.isPlaying}");
        // At 0.25 s a frame, 20 frames cover 5 s; the tests expect the shot there after frame 20
        // and gone after 21, and here it is checked after 7 and 27.
        bool shotThere = scene.Shot != null;
        for (int frame = 0; frame < 20; frame++)
        {
            Engine.Frame();
        }
        Console.WriteLine($"4 shot: there before 5 s {shotThere}, gone after {scene.Shot == null}");
    }
}

public class Scene
{
    public SwitchCharacter Switch;
    public CheckCollision Pickup;
    public v_AIController Enemy;
    public FrozenMine Mine;
    public DisableObject Shot;
    public LookAt Arrow;
    public MapMarker[] Markers;
    public RewardedVideoChecker Rewards;
    public GameObject AdPanel;
    public LevelLoader Loader;
    public MyLevelController Level;

    /// <summary>
    /// AddComponent runs Awake and OnEnable at once, so fields set after an Add reach a script only
    /// from Start, at the first frame.
    /// </summary>
    public static Scene Build(string sceneToLoad = "GamePlay")
    {
        // Drops earlier objects and coroutines; PlayerPrefs and static instances stay.
        Engine.Clear();
        MapCanvasController map = Add<MapCanvasController>();
        Add<Lifting>();
        // Each component gets its own active object; AdPanel starts hidden, so the script added to
        // it later gets no OnEnable until shown.
        Scene scene = new Scene { Switch = Add<SwitchCharacter>(), Pickup = Add<CheckCollision>(), Enemy = Add<v_AIController>(), Mine = Add<FrozenMine>(),
            Shot = Add<DisableObject>(), Arrow = Add<LookAt>(), Markers = new[] { Add<MapMarker>(), Add<MapMarker>() }, Rewards = Add<RewardedVideoChecker>(),
            AdPanel = Hidden(), Loader = Add<LevelLoader>(), Level = Add<MyLevelController>() };
        SwitchCharacter characters = scene.Switch;
        map.playerTransform = (characters.TPSCharacter = Body(new GameObject(), "Player")).transform;
        characters.FlyingCharacter = Body(Hidden(), "FlyPlayer");
        characters.TpsCamera = new GameObject();
        characters.FlyingCamera = Hidden();
        characters.FlyingCamera.AddComponent<ThirdPersonOrbitCamBasic>();
        characters.TPSControls = new GameObject();
        characters.FlyingControls = Hidden();
        Body(scene.Enemy.gameObject, "Enemy");
        scene.Enemy.currentHealth = 100;
        scene.Mine.FrozenButton = Hidden();
        scene.Markers[0].transform.position = new Vector3(3, 0, 0);
        scene.Markers[1].transform.position = new Vector3(0, 0, -3);
        scene.Rewards.getMoreCoinsButton = new GameObject();
        scene.Rewards.rewardedNotAvailableDlg = Hidden();
        scene.Rewards.coins = Add<Text>();
        scene.AdPanel.AddComponent<ShowInterstitial>();
        LevelLoader loader = scene.Loader;
        // SceneToLoad is private, so reflection sets it; the tests also build "Menu".
        typeof(LevelLoader).GetField("SceneToLoad", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(loader, sceneToLoad);
        loader.Loading = Hidden();
        loader.LoadingFillBar = Add<Image>();
        loader.progresstext = Add<Text>();
        Add<SoundManager>().MainMenuSound = Add<AudioSource>();
        return scene;
    }

    static T Add<T>() where T : Component, new() => new GameObject().AddComponent<T>();

    // A character or an enemy: tagged, with a collider and a hidden first child.
    static GameObject Body(GameObject body, string tag)
    {
        body.tag = tag;
        body.AddComponent<Collider>();
        // Only the parent link ties the child to the body; its pose does not follow, but GetChild
        // and Destroy use the link.
        Hidden().transform.parent = body.transform;
        return body;
    }

    static GameObject Hidden()
    {
        GameObject hidden = new GameObject();
        hidden.SetActive(false);
        return hidden;
    }
}
