/*
 * Switches character and then destroys itself when an object tagged FlyPlayer enters this trigger,
 * so the switch fires once.
 */
using UnityEngine;

public class CheckCollision : MonoBehaviour
{

    SwitchCharacter _SwitchCharacter;

    void Start()
    {
        _SwitchCharacter = FindObjectOfType<SwitchCharacter>();
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "FlyPlayer")
        {
            _SwitchCharacter.SwitchCharacterNow();
            Destroy(this.gameObject);

        }
    }
}
