/*
 * Test driver that, once started, shows a random normal damage number from -1000 to 999 at the
 * world origin every two seconds.
 */
using UnityEngine;
using System.Collections;

public class Demo : MonoBehaviour {

    void Start() {
        StartCoroutine(generator());
    }

    void Update () {

    }

    IEnumerator generator() {
        while (true) {
            DamageTextMgr.Inst.AddNormalDamageText(Random.Range(-1000, 1000), Vector3.zero, Color.white);
            yield return new WaitForSeconds(2);
        }
    }

}
