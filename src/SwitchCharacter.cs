/*
 * Switches the player between a third-person walking character and a flying character, each with
 * its own camera and control panel, when the "Fly" button is pressed or another script calls
 * SwitchCharacterNow. Each switch turns on the incoming character and camera and moves them to the
 * outgoing pair's position and rotation. It then turns off the outgoing pair, swaps the control
 * panels and points the map at the new character.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class SwitchCharacter : MonoBehaviour
{
    public GameObject TPSCharacter;
    public GameObject FlyingCharacter;
    public GameObject TpsCamera;
    public GameObject FlyingCamera;
    public GameObject FlyingControls;
    public GameObject TPSControls;

    /// <summary>
    /// 0 means third-person is active and 1 means flying; fields start at 0, so the first switch
    /// goes to flying.
    /// </summary>
    int ToggleKey;

    ThirdPersonOrbitCamBasic _ThirdPersonOrbitCamBasic;

    MapCanvasController _MapCanvasController;

    // Use this for initialization
    void Start()
    {
        _ThirdPersonOrbitCamBasic = FlyingCamera.GetComponent<ThirdPersonOrbitCamBasic>();
        // Set in Start, so SwitchCharacterNow relies on a MapCanvasController being found here.
        _MapCanvasController = FindObjectOfType<MapCanvasController>();

    }

    public void SwitchCharacterNow()
    {
        if (ToggleKey == 0)
        {
            OnOff_FS("On");
            OnOff_TPS("Off");
            ToggleKey = 1;

            FlyingControls.SetActive(true);
            TPSControls.SetActive(false);

            _MapCanvasController.playerTransform = FlyingCharacter.transform;
        }
        else if (ToggleKey == 1)
        {
            OnOff_TPS("On");
            OnOff_FS("Off");
            ToggleKey = 0;

            FlyingControls.SetActive(false);
            TPSControls.SetActive(true);

            _MapCanvasController.playerTransform = TPSCharacter.transform;
        }
    }

    /// <summary>
    /// Only the exact string "Off" deactivates; any other value, including null, activates.
    /// </summary>
    void OnOff_TPS(string name)
    {
        if (name == "Off")
        {
            TPSCharacter.SetActive(false);
            TpsCamera.SetActive(false);
        }
        else
        {
            TPSCharacter.SetActive(true);
            TpsCamera.SetActive(true);

            // Copying the other mode's pose lets the view and character carry on from where the
            // previous mode left them.
            TpsCamera.transform.position = FlyingCamera.transform.position;
            TpsCamera.transform.rotation = FlyingCamera.transform.rotation;

            TPSCharacter.transform.position = FlyingCharacter.transform.position;
            TPSCharacter.transform.rotation = FlyingCharacter.transform.rotation;

            // Throws if the character has no child objects.
            TPSCharacter.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    void OnOff_FS(string name)
    {
        if (name == "Off")
        {
            FlyingCharacter.SetActive(false);
            FlyingCamera.SetActive(false);
        }
        else
        {
            FlyingCharacter.SetActive(true);
            FlyingCamera.SetActive(true);

            FlyingCamera.transform.position = TpsCamera.transform.position;
            FlyingCamera.transform.rotation = TpsCamera.transform.rotation;

            FlyingCharacter.transform.position = TPSCharacter.transform.position;
            FlyingCharacter.transform.rotation = TPSCharacter.transform.rotation;

            FlyingCharacter.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // True only on the frame the button goes down, so holding it switches once.
        if (Input.GetButtonDown("Fly"))
        {
            SwitchCharacterNow();
        }
    }
}
