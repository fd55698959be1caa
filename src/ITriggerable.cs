/*
 * Receiver that a Switch calls with the switch's own byte id on each interaction.
 */
using UnityEngine;

public interface ITriggerable
{
    void Trigger(byte switchId);
}
