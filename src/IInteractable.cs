/*
 * Something that PlayerController.Interact finds in front of a player, and to which it hands that
 * player.
 */
using UnityEngine;

public interface IInteractable
{
    void Interact(PlayerController actor);
}
