/*
 * A MonoBehaviour whose Start and Update methods do nothing.
 */
using UnityEngine;

public class Hoge : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
    }
}
