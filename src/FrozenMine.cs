/*
 * Shows a button when an Enemy-tagged collider enters the trigger and hides it when one leaves.
 * Pressing it calls EnableFrozenEffect, which frees the enemy's first child as a visible effect,
 * sets its health to zero and reports a "Frozen" kill to the level controller.
 */
using UnityEngine;
using Invector;
public class FrozenMine : MonoBehaviour
{

    GameObject FrozenEffect;
    public GameObject FrozenButton;
    v_AIController _v_AIController;
    MyLevelController _MyLevelController;

    /// <summary>
    /// Becomes 1 after the first freeze, so no later enemy shows the button again.
    /// </summary>
    int Counter;
    // Start is called before the first frame update
    void Start()
    {
        _MyLevelController = FindObjectOfType<MyLevelController>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy" && Counter == 0)
        {
            _v_AIController = col.GetComponent<v_AIController>();
            FrozenEffect = col.gameObject.transform.GetChild(0).gameObject;
            FrozenButton.SetActive(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            FrozenButton.SetActive(false);

        }
    }
    /// <summary>
    /// Uses the enemy stored by OnTriggerEnter, so it needs a prior entry.
    /// </summary>
    public void EnableFrozenEffect()
    {
       
        FrozenEffect.SetActive(true);
        FrozenEffect.transform.parent = null;


        _v_AIController.currentHealth = 0;
        FrozenButton.SetActive(false);
        _MyLevelController.Kill_Enemy("Frozen");
        Counter = 1;

    }
}
