/*
 * Contract for holdable objects: PlayerController checks CanBeGrabbed, then calls OnGrab, and
 * calls OnLeave on release.
 */
using UnityEngine;

public interface IGrabbable
{
    bool CanBeGrabbed { get; }
    void OnGrab(IGrabber grabber);
    void OnLeave(IGrabber grabber);
}
