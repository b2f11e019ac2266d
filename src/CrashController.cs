/*
 * Turns each collision into a crash-sound strength and passes it to the SoundController that Awake
 * finds on the root object.
 */
using System;
using UnityEngine;
[Serializable]
public class CrashController : MonoBehaviour
{
    private SoundController soundController;
    private Car car;
    public void OnCollisionEnter(Collision collInfo)
    {
        if (this.enabled == true) {
            float strength = Mathf.Clamp01(collInfo.relativeVelocity.magnitude * 0.08f);
            if (collInfo.contacts.Length > 0)
                strength *= Mathf.Clamp01(0.3f + Mathf.Abs(Vector3.Dot(collInfo.relativeVelocity.normalized, collInfo.contacts[0].normal)));
            // Maps strength into 0.1 to 0.5; for example, speed 10 gives 0.8, a head-on hit keeps
            // 0.8, and the result is 0.42.
            strength = strength * 0.4f + 0.1f;
            soundController.Crash(strength);
        }
    }
    public void Awake() {
        soundController = (SoundController)transform.root.GetComponent(typeof(SoundController));
        car = (Car)transform.GetComponent(typeof(Car));
    }
}
