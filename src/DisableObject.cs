/*
 * Destroys its object five seconds after Start. Until then, each collision with an Enemy-tagged
 * object takes 50 from that enemy's currentHealth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisableObject : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(5);
        Destroy(this.gameObject);
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            col.gameObject.GetComponent<Invector.v_AIController>().currentHealth -=50;
        }
    }
}
