/*
 * Keeps this object turned every frame toward the object named LookAtMe.
 */
using System;
using UnityEngine;

[Serializable]
public class LookAt : MonoBehaviour {
    public Transform target;

    /// <summary>
    /// Find returns null when no active object has that name, so startup then throws.
    /// </summary>
    public virtual void Start() => target = GameObject.Find("LookAtMe").transform;

    public virtual void Update() => transform.LookAt(target);

    public virtual void Main() {
    }
}
